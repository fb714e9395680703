/*
 * Drives the result screen, where the player picks a stage and a character. Open slides the panels
 * in, plays the result BGM at normal pitch, refreshes through ResultManager and pays any pending
 * ad reward as coins. Close slides the panels out and runs the next screen's open callback only
 * after that. StartGame saves the picks and switches to the game UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResultUISet : UISet
{
	[SerializeField] private StageSelectUI _stageSelectUI;
	[SerializeField] private CharacterSelectUI _characterSelectUI;
	[SerializeField] private CoinLabel _coinLabel;
	[SerializeField] private UILabel _powerLabel;
	[SerializeField] private Transform _rewardCoinGoal;

	[SerializeField] private List<TweenPosition> _openTweenPositionList;
	[SerializeField] private List<TweenPosition> _closeTweenPositionList;

	public CoinLabel CoinLabel{ get{ return _coinLabel; } }
	// 報酬コインが飛んでいく先のワールド座標
	public Vector3 RewardCoinGoal{ get{ return _rewardCoinGoal.position; } }

	private void Awake()
	{
		// The tweens start disabled so they do not play before Open or Close starts them.
		foreach(var tween in _openTweenPositionList) tween.enabled = false;
		foreach(var tween in _closeTweenPositionList) tween.enabled = false;
	}

	public void UpdateAllUI()
	{
		_stageSelectUI.UpdateAllUI();
		_characterSelectUI.UpdateAllUI();
		_coinLabel.SetValue(SingletonMonoBehaviour<GameDataManager>.Instance.LoadHaveCoin(),true);
		_powerLabel.text = SingletonMonoBehaviour<GameDataManager>.Instance.LoadTotalHighScore().ToString();
	}

	public override void Open()
	{
		gameObject.SetActive(true);
		PlayTweenPosition(_openTweenPositionList,0.5f);
		SingletonMonoBehaviour<BGMManager>.Instance.ChangePitch(1.0f);
		SingletonMonoBehaviour<BGMManager>.Instance.PlayBGM("BGM_Result",0.9f);
		SingletonMonoBehaviour<ResultManager>.Instance.UpdateAllUI();

		// 動画広告の報酬をコインで受け取る
		if(PromotionUtility.HasReward)
		{
			// The flag is cleared before the coins are made, so a later Open does not pay the same
			// reward again.
			PromotionUtility.HasReward = false;
			SingletonMonoBehaviour<MapManager>.Instance.MapObjectPool.CreateCoins(PromotionUtility.GetRewardValue(),Vector3.zero,false);
		}
	}

	public override void Close(System.Action open)
	{
		_stageSelectUI.HideAllTarget();
		_characterSelectUI.HideAllTarget();
		float tweenTime = 0.2f;
		PlayTweenPosition(_closeTweenPositionList,tweenTime);
		// open runs after the 0.2 s slide, and then this object is hidden. Deactivating it earlier
		// would stop this coroutine.
		StartCoroutine(this.DelayMethod(tweenTime,()=>{
			open();
			gameObject.SetActive(false);
		}));
	}

	public override UIType GetUIType()
	{
		return UIType.ResultUI;
	}

	public void StartGame()
	{
		string stageKey = _stageSelectUI.GetSelectedPartsKey();
		string playerKey = _characterSelectUI.GetSelectedPartsKey();
		// 未解放のステージやキャラでは始めない
		if(!SingletonMonoBehaviour<GameDataManager>.Instance.LoadCanSelectStage(stageKey) || !SingletonMonoBehaviour<GameDataManager>.Instance.LoadCanSelectPlayer(playerKey)) return;

		// Both keys are saved only after both checks pass, so an unlocked stage is never stored
		// together with a locked character.
		SingletonMonoBehaviour<GameDataManager>.Instance.SaveSelectedStageKey(stageKey);
		SingletonMonoBehaviour<GameDataManager>.Instance.SaveSelectedPlayerKey(playerKey);
		SingletonMonoBehaviour<BGMManager>.Instance.FadeOutBGM(0.4f);
		SingletonMonoBehaviour<CommonUIManager>.Instance.ChangeUI(UIType.GameUI);
	}

	public void OpenHelp()
	{
		SingletonMonoBehaviour<CommonUIManager>.Instance.ChangeUI(UIType.HelpUI);
	}
}
