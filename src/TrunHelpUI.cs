/*
 * Loops a tutorial turn counter that runs 3, 2, 1, 0 and back to 3, playing a scale pop each time.
 * At zero a red warning shows, otherwise a blue safe message, in the set language. Each pop's
 * finish callback waits, steps the counter and starts the next pop.
 */
using UnityEngine;

public class TrunHelpUI : MonoBehaviour
{
	[SerializeField]
	private UILabel _infoLabel;		// ターンの数値表示用
	[SerializeField]
	private UILabel _turnNoLabel;		// ターンの数値表示用
	[SerializeField]
	private TweenScale _onceTween;
	[SerializeField]
	private TweenScale _loopTween;

	[SerializeField]
	Color _redColor;
	[SerializeField]
	Color _blueColor;

	int _turnNo = 3;

	void Awake()
	{
		EventDelegate.Set(_onceTween.onFinished, OnFinishedOnceTween);

		PlayOnceAnimation();
	}

	private void OnFinishedOnceTween()
	{
		float delayTime = 1;
		// Zero holds for 3 seconds with the looping tween on, and other turns hold for 1 second.
		if (_turnNo == 0)
		{
			delayTime = 3;
			_loopTween.enabled = true;
		}
		StartCoroutine(this.DelayMethod(delayTime, () =>
		{
			// ターン最大数更新
			_turnNo--;
			if (_turnNo == -1)
			{
				_turnNo = 3;
			}
			_turnNoLabel.text = _turnNo.ToString();
		
			if (_turnNo == 0)
			{
				_infoLabel.color = _redColor;
				_infoLabel.text = "動く！危険！";
				if(Config.GetLanguageType() == LanguageType.English)
				{
					_infoLabel.text = "Move! Danger!";
				}
			}
			else
			{
				_infoLabel.color = _blueColor;
				_infoLabel.text = "動かない、安全";
				if(Config.GetLanguageType() == LanguageType.English)
				{
					_infoLabel.text = "It does not work, safety";
				}
			}
			PlayOnceAnimation();
		}));
	}

	private void PlayOnceAnimation()
	{
		// Lower turns pop larger: turn 3 scales from 0.1 to 0.3 and turn 0 from 0.4 to 0.6.
		var from = 0.4f - 0.1f * _turnNo;
		var to = 0.6f - 0.1f * _turnNo;
		_onceTween.from = new Vector3(from, from, from);
		_onceTween.to = new Vector3(to, to, to);
		transform.localScale = _onceTween.from;
		_onceTween.enabled = true;
		_onceTween.ResetToBeginning();
		_onceTween.PlayForward();

		// Stops the loop that turn 0 started.
		_loopTween.enabled = false;
	}
}
