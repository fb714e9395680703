/*
 * Fades and slides one lose-banner letter in, using tweens assigned in the inspector. It is driven
 * by LoseLabel.Play.
 */
using UnityEngine;

public class LoseLabelTip : MonoBehaviour
{
	[SerializeField]
	private TweenPosition _showTweenPos;
	[SerializeField]
	private TweenAlpha _showTweenAlpha;
	public void Play(float duration,float delay){
		this.gameObject.SetActive (true);
		// The letter starts at the position tween's start point and at zero alpha, so it stays
		// hidden during its delay.
		this.transform.localPosition = _showTweenPos.from;
		this.GetComponent<UILabel> ().alpha = 0;
		_showTweenPos.duration = duration;
		_showTweenPos.delay = delay;
		// The fade uses the same timing as the slide, so the letter fades in while it moves.
		_showTweenAlpha.duration = _showTweenPos.duration;
		_showTweenAlpha.delay = _showTweenPos.delay;
		_showTweenPos.enabled = true;
		_showTweenAlpha.enabled = true;
		_showTweenPos.ResetToBeginning ();
		_showTweenAlpha.ResetToBeginning();
	}
}
