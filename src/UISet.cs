/*
 * Base class for each screen's UI. Subclasses open, close and report their type, and Close
 * receives the next screen's open callback to run once its own close has finished.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 画面ごとのUIのまとまり。CommonUIManagerが開閉する
/// </summary>
public abstract class UISet : MonoBehaviour
{
	public abstract void Open();
	public abstract void Close(System.Action open);
	public abstract UIType GetUIType();

	// アニメーションなしですぐ閉じる
	public void SoonClose()
	{
		gameObject.SetActive(false);
	}

	protected void PlayTweenPosition(List<TweenPosition> tweenList,float duration)
	{
		foreach(var tween in tweenList) PlayTweenPosition(tween,duration);
	}

	protected void PlayTweenPosition(TweenPosition tween,float duration)
	{
		tween.duration = duration;
		tween.enabled = true;
		// The tween is reset first so that a replay starts from its beginning.
		tween.ResetToBeginning();
		tween.PlayForward();
	}
}
