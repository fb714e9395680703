/*
 * Shows one promotion panel chosen by PromotionUtility.CurrentPromotionType: a rewarded movie ad,
 * a house ad, or a review request. Open picks and fills the panel, records that it was shown, and
 * slides it in, rising for rewards and falling otherwise. Update slows the wing flapping as the
 * rise nears its end. The Yes and No buttons send an analytics event, act on the choice and switch
 * to the result UI, and Close plays a rise or fall exit depending on the choice. The movie ad
 * callbacks set HasReward and, when the ad closes with a reward, move on to results.
 */
using UnityEngine;
using System.Collections.Generic;

public class PromotionUISet : UISet
{
	[SerializeField] private GameObject _rewardUI;
	[SerializeField] private GameObject _houseAdUI;
	[SerializeField] private GameObject _requestReviewUI;
	[SerializeField] private GameObject _effect;
	[SerializeField] private List<TweenRotation> _wingRotationList;
	[SerializeField] private TweenPosition _openRiseTween;
	[SerializeField] private TweenPosition _openFallTween;
	[SerializeField] private TweenPosition _fallTween;
	[SerializeField] private TweenPosition _riseTween;
	[SerializeField] private UILabel _rewardvalueLabel;
	[SerializeField] private UILabel _houseAdTitleLabel;
	[SerializeField] private UILabel _houseAdInfoLabel;

	bool _isPushedYes;
	bool _isPlayingMovieAd;

	private void Awake()
	{
		// All four tweens start disabled so none runs until Open or Close picks one.
		_openRiseTween.enabled = false;
		_openFallTween.enabled = false;
		_fallTween.enabled = false;
		_riseTween.enabled = false;
	}

	private void Start()
	{
		// These ad callbacks update HasReward and the playing flag that the Yes and No handlers
		// consult.
		SingletonMonoBehaviour<MovieAdManager>.Instance.OnAdClose += OnAdClose;
		SingletonMonoBehaviour<MovieAdManager>.Instance.OnFinishedPlaying += OnFinishedPlaying;
		SingletonMonoBehaviour<MovieAdManager>.Instance.OnFailedPlaying += OnFailedPlaying;
    }

	private void SetWingRotationDuration(float duration)
	{
		foreach(TweenRotation tween in _wingRotationList) tween.duration = duration;
	}

	private void Update()
	{
		if(_openRiseTween.enabled)
		{
			const float T = 0.9f;
			// rate is the fraction of the rise travelled on Y: 0 at the from position and 1 at the
			// to position.
			float rate = Mathf.InverseLerp(_openRiseTween.from.y , _openRiseTween.to.y , _openRiseTween.value.y);
			// The wing tweens run at 0.05 seconds for the first 90% of the rise, then ease toward
			// 0.5. For example, at rate 0.95 the duration is Lerp(0.05, 0.5, 0.5) = 0.275.
			if(rate < T) SetWingRotationDuration(0.05f);
			else 		 SetWingRotationDuration(Mathf.Lerp(0.05f , 0.5f , (rate - T) / (1 - T)));
        }
    }

	public override void Open()
	{
		// Resetting the flag makes the first button press of this showing send analytics.
		_isPlayingMovieAd = false;
		gameObject.SetActive(true);
		_effect.SetActive(false);

		if(PromotionUtility.CurrentPromotionType == PromotionUtility.PromotionType.RequestReview)
		{
			SingletonMonoBehaviour<SettingDataManager>.Instance.SaveShownRequestReview();
		}

		if(PromotionUtility.CurrentPromotionType == PromotionUtility.PromotionType.HouseAd)
		{
			// A house ad without target info falls back to the reward panel, so every check below
			// then sees Reward.
			if(PromotionUtility.TargetHouseAdInfo == null)
			{
				Debug.Log("自社広告のデータがないよ！！！");
				PromotionUtility.CurrentPromotionType = PromotionUtility.PromotionType.Reward;
			}else{
				_houseAdTitleLabel.text = PromotionUtility.TargetHouseAdInfo.GetTitle();
				_houseAdInfoLabel.text = PromotionUtility.TargetHouseAdInfo.GetInfo();
				SingletonMonoBehaviour<SettingDataManager>.Instance.SaveShownHouseAd(PromotionUtility.TargetHouseAdInfo.Key);
            }
		}

		_rewardUI.SetActive(PromotionUtility.CurrentPromotionType == PromotionUtility.PromotionType.Reward);
		_houseAdUI.SetActive(PromotionUtility.CurrentPromotionType == PromotionUtility.PromotionType.HouseAd);
		_requestReviewUI.SetActive(PromotionUtility.CurrentPromotionType == PromotionUtility.PromotionType.RequestReview);
		// The reward amount is written even when the reward panel is hidden.
		_rewardvalueLabel.text = PromotionUtility.GetRewardValue().ToString()+ "G" ;

		float tweenTime = 1f;
		if(PromotionUtility.CurrentPromotionType == PromotionUtility.PromotionType.Reward)
		{
			SingletonMonoBehaviour<SEManager>.Instance.PlaySE("SE_Reward");
			PlayTweenPosition(_openRiseTween,tweenTime);
        }else{
			PlayTweenPosition(_openFallTween,tweenTime);
        }

		_effect.SetActive(false);
		// Half a second before the 1-second open tween ends, rewards turn on the effect, and other
		// types restart the result BGM at normal pitch.
		StartCoroutine(this.DelayMethod(tweenTime - 0.5f,()=>{
			if(PromotionUtility.CurrentPromotionType == PromotionUtility.PromotionType.Reward)
			{
				_effect.SetActive(true);
			}else{
				SingletonMonoBehaviour<BGMManager>.Instance.ChangePitch(1.0f);
				SingletonMonoBehaviour<BGMManager>.Instance.PlayBGM("BGM_Result",0.9f);
            }
		}));
    }

	public override void Close(System.Action open)
	{
		float tweenTime = 0.4f;
		// The button and ad handlers set _isPushedYes before changing the UI, so Close sees the
		// final choice.
		if(_isPushedYes){
			PlayTweenPosition(_riseTween,tweenTime);
        }else{
			// With a duration of ten million seconds, the wings hardly move during the fall.
			SetWingRotationDuration(10000000f);
			SingletonMonoBehaviour<SEManager>.Instance.PlaySE("SE_Fall");
			PlayTweenPosition(_fallTween,tweenTime);
		}

		// The callback, the hiding and the effect reset all wait for the 0.4-second exit tween.
		StartCoroutine(this.DelayMethod(tweenTime,()=>{
		open();
            gameObject.SetActive(false);
			_effect.SetActive(false);
        }));
	}

	public override UIType GetUIType()
	{
		return UIType.PromotionUI;
	}

	/// <summary>
	/// OnAdClose reads the HasReward value set here to decide whether to leave for results.
	/// </summary>
	void OnFinishedPlaying()
	{
		PromotionUtility.HasReward = true;
		_isPlayingMovieAd = false;
	}

	void OnFailedPlaying()
	{
		PromotionUtility.HasReward = false;
		_isPlayingMovieAd = false;
	}

	/// <summary>
	/// Without a reward, nothing changes, so the panel stays open and the player can choose again.
	/// </summary>
	private void OnAdClose()
	{
		if(PromotionUtility.HasReward)
		{
			_isPushedYes = true;
			SingletonMonoBehaviour<CommonUIManager>.Instance.ChangeUI(UIType.ResultUI);
		}
	}

	public void OnPushYesButton()
	{
		// _isPlayingMovieAd also gates analytics: the event is sent on the first press after Open,
		// or after an ad has finished or failed.
		if(!_isPlayingMovieAd)
			AnalyticsUtility.SendPromotionEvent(PromotionUtility.CurrentPromotionType.ToString(),true);

		// Reward always plays the movie ad and returns, leaving results to OnAdClose. The other
		// types act once, guarded by the flag set below.
		if(PromotionUtility.CurrentPromotionType == PromotionUtility.PromotionType.Reward)
		{
	        _isPlayingMovieAd = true;
		    SingletonMonoBehaviour<MovieAdManager>.Instance.Play();
			return;
        }else if(_isPlayingMovieAd)
			return;

		_isPlayingMovieAd = true;

		// The review and house ad types open their page through Application.OpenURL before
		// leaving.
		if(PromotionUtility.CurrentPromotionType == PromotionUtility.PromotionType.RequestReview)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
		}

		if(PromotionUtility.CurrentPromotionType == PromotionUtility.PromotionType.HouseAd)
		{
			Application.OpenURL(PromotionUtility.TargetHouseAdInfo.GetURL());
		}

		_isPushedYes = true;
		SingletonMonoBehaviour<CommonUIManager>.Instance.ChangeUI(UIType.ResultUI);
    }

	public void OnPushNoButton()
	{
		if(!_isPlayingMovieAd)
			AnalyticsUtility.SendPromotionEvent(PromotionUtility.CurrentPromotionType.ToString(),false);

		// Setting the flag here stops a later Yes press on a review or house ad from acting or
		// sending analytics.
		_isPlayingMovieAd = true;
		_isPushedYes = false;
		SingletonMonoBehaviour<CommonUIManager>.Instance.ChangeUI(UIType.ResultUI);
	}
}
