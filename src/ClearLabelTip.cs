/*
 * Shows one clear-label letter and scales it up from its TweenScale start value, after the given
 * delay.
 */
using UnityEngine;

public class ClearLabelTip : MonoBehaviour
{
	public void Play(float duration,float delay){
		this.gameObject.SetActive (true);
		var tween = GetComponent<TweenScale>();//一回Tweenさせてから、Tweenの開始と終わりの大きさを見ることで初期化
		tween.duration = duration;
		tween.delay = delay;
		// The scale is snapped to the start value before the delay runs, so the letter does not
		// appear at its old size while waiting.
		this.transform.localScale = tween.from;
		tween.enabled = true;
		tween.ResetToBeginning ();
		tween.PlayForward();
	}
}
