/*
 * Plays the stage-clear sequence: it fades the BGM, then after a wait plays clear sounds and an
 * effect and sends the player out. It then pops each child letter in turn, scales the whole label,
 * and fades it out. When the fade ends, the map and characters are reset. Each step starts from
 * the onFinished callback of the step before it, so the tweens must stay disabled until that
 * point.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClearLabel : MonoBehaviour
{
	private List<ClearLabelTip> _labelTipList;

	private TweenScale _tweenScale;
	private TweenAlpha _tweenAlpha;

	void Awake(){
		// Child tips are collected in hierarchy order and hidden, so each letter stays invisible
		// until Play reaches it.
		_labelTipList=new List<ClearLabelTip>();
		foreach (Transform child in this.transform) {
			_labelTipList.Add(child.GetComponent<ClearLabelTip>());
			child.gameObject.SetActive(false);
		}
		_tweenScale=this.GetComponent<TweenScale>();
		_tweenAlpha=this.GetComponent<TweenAlpha>();
		// NGUI tweens run as soon as they are enabled, so both stay off until OnStopBGM and
		// OnFinishedTweenScale start them.
		_tweenScale.enabled = false;
		_tweenAlpha.enabled = false;
		_tweenScale.duration=0.5f;
		_tweenAlpha.duration=0.5f;
		// The alpha tween waits 1 s after it starts, so the finished label stays on screen before
		// it fades.
		_tweenAlpha.delay=1f;
		// EventDelegate.Set replaces any delegates already assigned, so these callbacks are the
		// only ones that run.
		EventDelegate.Set (_tweenScale.onFinished, OnFinishedTweenScale);
		EventDelegate.Set (_tweenAlpha.onFinished, OnFinishedTweenAlpha);
	}

	public void Play(){
		var fadeOutTime=0.5f;
		SingletonMonoBehaviour<BGMManager>.Instance.FadeOutBGM (fadeOutTime);	//BGMのfadeoutをBGMManagerにまかせる
		// The wait is 1 / fadeOutTime seconds, which is 2 s for a fade of 0.5 s.
		StartCoroutine (MonoBehaviorExtentsion.DelayMethod (this, 1 / fadeOutTime, OnStopBGM));//BGMがfadeoutして無くなるのを待ってから、非同期で次の処理を行う

	}

	private void OnStopBGM(){
		SingletonMonoBehaviour<SEManager>.Instance.PlaySE ("SE_Clear");
		//追加ボイスを集めている時は誉め言葉SEを鳴らす
		if (SingletonMonoBehaviour<CacheManager>.Instance.AddtionalVoiceFlag > 2) {
			SingletonMonoBehaviour<SEManager>.Instance.PlaySE ("SE_WinVoice");
		}
		var effect=Instantiate(Resources.Load<GameObject>("Prefabs/Effect/ClearEffect"));
		// The spawned effect is destroyed 2 seconds later.
		Destroy (effect,2);
		SingletonMonoBehaviour<CharacterManager>.Instance.Player.GoOutSide (true);
		this.GetComponent<UIPanel> ().alpha = 1;
		var labelDelay=0.3f;
		var span=0.08f;
		// Each tip gets a duration of 0.3 s and a delay of 0.08 s × its index, so the letters pop
		// one after another from first to last.
		for(var i=0;i<_labelTipList.Count;i++){
			_labelTipList[i].Play(labelDelay,span*i);
		}
		// The delay is set to the moment the last tip finishes. With 5 tips, the last starts at
		// 0.32 s and ends at 0.62 s, so the whole-label scale starts at 0.62 s.
		_tweenScale.delay = labelDelay + span * (_labelTipList.Count - 1);
		_tweenScale.enabled=true;
		_tweenScale.ResetToBeginning();
		_tweenScale.PlayForward ();
	}

	/// <summary>
	/// This is the second step of the chain: the fade begins only after the scale finishes.
	/// </summary>
	private void OnFinishedTweenScale(){
		_tweenAlpha.enabled=true;
		_tweenAlpha.ResetToBeginning();
		_tweenAlpha.PlayForward ();
	}

	/// <summary>
	/// This is the last step: the game state is reset once the label has fully faded out.
	/// </summary>
	private void OnFinishedTweenAlpha(){
		SingletonMonoBehaviour<MapManager>.Instance.Reset ();
		SingletonMonoBehaviour<CharacterManager>.Instance.Reset ();
	}
}
