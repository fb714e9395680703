/*
 * Shows a boss warning that scales in, pulses and then scales and fades out while the music
 * switches to the boss track. Play fades the current music and schedules PlayBossBGM 1.6 seconds
 * later, which starts the exit and the new track. Both entry and exit use the same scale tween,
 * and its finish callback tells them apart by target scale.
 */
using UnityEngine;

public class WarningLabel : MonoBehaviour
{
	[SerializeField]
	private TweenScale _scaleUpTween;

	[SerializeField]
	private TweenScale _loopScaleTween;

	[SerializeField]
	private TweenAlpha _fadeTween;

	void Awake()
	{
		gameObject.SetActive(false);
		_scaleUpTween.enabled = false;
		_loopScaleTween.enabled = false;
		_fadeTween.enabled = false;

		_scaleUpTween.duration = 0.1f;
		_fadeTween.duration = _scaleUpTween.duration;
		_loopScaleTween.duration = 0.28f;

		EventDelegate.Set(_scaleUpTween.onFinished, onFinishedScaleUp);
	}

	public void Play()
	{
		gameObject.SetActive(true);

		_scaleUpTween.enabled = false;
		_loopScaleTween.enabled = false;
		_fadeTween.enabled = false;

		SingletonMonoBehaviour<BGMManager>.Instance.FadeOutBGM(0.6f);
		// The second argument is the scale-up duration.
		SingletonMonoBehaviour<SEManager>.Instance.PlaySE("SE_Warning", _scaleUpTween.duration, 1);
		StartCoroutine(this.DelayMethod(1.6f, PlayBossBGM));

		PlayScaleUp();
	}

	private void PlayScaleUp(bool isFadeOut = false)
	{
		_scaleUpTween.from = isFadeOut ? Vector3.one : Vector3.zero;
		_scaleUpTween.to = isFadeOut ? Vector3.zero : Vector3.one;
		transform.localScale = _scaleUpTween.from;
		// Alpha is reset because the fade out leaves the panel transparent.
		GetComponent<UIPanel>().alpha = 1;

		_scaleUpTween.enabled = true;
		_scaleUpTween.ResetToBeginning();
		_scaleUpTween.PlayForward();

		if (isFadeOut)
		{
			_fadeTween.enabled = true;
			_fadeTween.ResetToBeginning();
			_fadeTween.PlayForward();
		}
	}

	private void PlayBossBGM()
	{
		_loopScaleTween.enabled = false;

		PlayScaleUp(true);

		// With no game state, the label still exits but the music is not changed.
		if (SingletonMonoBehaviour<GameManager>.Instance.State == GameState.None)
		{
			return;
		}
		SingletonMonoBehaviour<BGMManager>.Instance.StopBGM();
		SingletonMonoBehaviour<BGMManager>.Instance.PlayBGM("BGM_Boss", 0.9f);
	}

	void onFinishedScaleUp()
	{
		// A target of one means the entry finished, so the pulse starts; otherwise it was the
		// exit, so the label hides.
		if (Vector3.Distance(_scaleUpTween.to, Vector3.one) == 0)
		{
			_loopScaleTween.enabled = true;
			_loopScaleTween.ResetToBeginning();
			_loopScaleTween.PlayForward();
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
