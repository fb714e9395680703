/*
 * Drives the in-game HUD screen. Opening shows it, slides the panels in, resets the coin and limit
 * labels, initializes the map, characters and camera, and marks the first game as played. Closing
 * reads the final score and adds it to the coins and to the stage high score. It then caches the
 * stage key for the stage-select parts and slides the panels out. Only after the tween delay does
 * it run the caller's open callback and hide itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameUISet : UISet
{
	[SerializeField] private CoinLabel _coinLabel;
	[SerializeField] private LimitLabel _limitLabel;
	[SerializeField] private LoseLabel _loseLabel;
	[SerializeField] private TimeUpLabel _timeUpLabel;
	[SerializeField] private WarningLabel _warningLabel;
	[SerializeField] private ClearLabel _clearLabel;

	[SerializeField] private List<TweenPosition> _openTweenPositionList;
	[SerializeField] private List<TweenPosition> _closeTweenPositionList;

	public CoinLabel CoinLabel{ get{ return _coinLabel; } }
	public LimitLabel LimitLabel{ get{ return _limitLabel; } }
	public LoseLabel LoseLabel{ get{ return _loseLabel; } }
	public TimeUpLabel TimeUpLabel{ get{ return _timeUpLabel; } }
	public WarningLabel WarningLabel{ get{ return _warningLabel; } }
	public ClearLabel ClearLabel{ get{ return _clearLabel; } }

	private void Awake()
	{
		// The tweens are disabled here so they stay still until Open or Close hands them to
		// PlayTweenPosition.
		foreach(var tween in _openTweenPositionList) tween.enabled = false;
		foreach(var tween in _closeTweenPositionList) tween.enabled = false;
	}

	public override void Open()
	{
		gameObject.SetActive(true);
		PlayTweenPosition(_openTweenPositionList , 0.5f );
		_coinLabel.SetValue(0,false);
		_limitLabel.Init();
		SingletonMonoBehaviour<StatusUIManager>.Instance.ShowStatusUI();

		SingletonMonoBehaviour<MapManager>.Instance.Init();
		SingletonMonoBehaviour<CharacterManager>.Instance.Init();
		SingletonMonoBehaviour<CameraController>.Instance.Init();

		PromotionUtility.CalcRewardLimit();
		SingletonMonoBehaviour<SettingDataManager>.Instance.FinishFirstGame();
    }

	public override void Close(System.Action open)
	{
		int score = SingletonMonoBehaviour<GameManager>.Instance.Score;
		string key = SingletonMonoBehaviour<GameDataManager>.Instance.LoadSelectedStageKey();

		SingletonMonoBehaviour<GameDataManager>.Instance.AddHaveCoin(score);
		// If no stage key is saved, the score is still added to the coins, but no high score entry
		// is touched.
		if(!string.IsNullOrEmpty(key)){ SingletonMonoBehaviour<GameDataManager>.Instance.UpdateHighScore(key,score); }
		// StageSelectParts compares this cached key with its own key to decide whether to show the
		// just-played score or a new-record label.
		SingletonMonoBehaviour<CacheManager>.Instance.CurrentStageKey = key;

		float tweenTime = 0.2f;
		PlayTweenPosition(_closeTweenPositionList,tweenTime);
		// The callback and the deactivation wait the same 0.2 seconds as the close tween, so the
		// next UI opens only after the panels have slid out.
		StartCoroutine(this.DelayMethod(tweenTime,()=>{
			open();
			gameObject.SetActive(false);
		}));
	}

	public override UIType GetUIType()
	{
		return UIType.GameUI;
	}
}
