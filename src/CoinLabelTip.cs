/*
 * Animates one digit of a coin counter. SetValue changes the character and pulses the scale: up to
 * 1.4 for an increase or down to 0.6 for a decrease. Delete shrinks the digit to zero while fading
 * it to a transparent blue, then deactivates it. Update tints the digit according to how far the
 * pulse tween has gone.
 */
using UnityEngine;

public class CoinLabelTip : MonoBehaviour
{

	private UILabel _label;
	private TweenScale _updateTween;
	private TweenScale _deleteTween;
	private TweenColor _fadeOutTween;
	/// <summary>
	/// Set by SetValue and read in Update to choose the blue tint instead of the gold one.
	/// </summary>
	private bool _isDown;//減った時はtrue
	// Use this for initialization
	void Awake ()
	{
		_label = GetComponent<UILabel> ();
		// The pulse reuses the TweenScale already on the object. The delete and fade tweens are
		// added at runtime below.
		_updateTween = GetComponent<TweenScale> ();
		_updateTween.enabled = false;
		_updateTween.duration = 0.6f;
		_updateTween.from = Vector3.one;
		_deleteTween = this.gameObject.AddComponent<TweenScale> ();
		_deleteTween.enabled = false;
		_deleteTween.duration = 0.2f;
		_deleteTween.from = Vector3.one;
		_deleteTween.to = Vector3.zero;
		// The digit deactivates only when the shrink finishes, so Delete hides it after 0.2 s.
		EventDelegate.Set (_deleteTween.onFinished, () => {
			this.gameObject.SetActive(false);
		});
		_fadeOutTween = this.gameObject.AddComponent<TweenColor> ();
		_fadeOutTween.enabled = false;
		// The fade shares the shrink's 0.2 s, so colour and size reach zero together.
		_fadeOutTween.duration = _deleteTween.duration;
		_fadeOutTween.from = Color.white;
		_fadeOutTween.to = new Color (0.157f, 0.78f, 1f, 0f);//減った時は青系でフェードアウトさせる
	}
	
	public void SetValue (char numChar, bool needToAnimation,bool isDown)
	{
		this.transform.localScale = Vector3.one;
		// Resetting the digit to the same character does nothing, so the tween in progress keeps
		// running; a digit still being deleted is shown again.
		if (_label.text == numChar.ToString () && !_deleteTween.enabled) {
			return;
		}
		_isDown = isDown;
		this.gameObject.SetActive (true);
		_label.color= Color.white;
		// A delete that is still running is cancelled, so a digit reused during deletion comes
		// back fully visible.
		_deleteTween.enabled = false;
		_fadeOutTween.enabled = false;
		this.transform.localScale = _updateTween.from;
		if (needToAnimation) {//増える場合か減る場合かによってそれぞれTweenの目標値を決める
			if(isDown){
				_updateTween.to = new Vector3 (0.6f, 0.6f, 0.6f);
			}else{
				_updateTween.to = new Vector3 (1.4f, 1.4f, 1.4f);
			}
			_updateTween.enabled = true;
			_updateTween.ResetToBeginning ();
		} else {
			_updateTween.enabled = false;
			_label.color = Color.white;
		}
		_label.text = numChar.ToString ();
	}
	
	//Charが削除されたのを受け取ってLabelTipを削除する
	public void Delete (bool needToAnimation)
	{
		// This returns early when the digit is already hidden or already being deleted, so calling
		// it twice does not restart the shrink.
		if (!this.gameObject.activeSelf || _deleteTween.enabled) {
			return;
		}
		if (!needToAnimation) {
			this.gameObject.SetActive (false);
			return;
		}
		_updateTween.enabled = false;
		this.transform.localScale = _deleteTween.from;
		_deleteTween.enabled = true;
		_fadeOutTween.enabled = true;
		_deleteTween.ResetToBeginning ();
		_fadeOutTween.ResetToBeginning ();
		_deleteTween.PlayForward ();
		_fadeOutTween.PlayForward ();
	}
	void Update(){
		Color fadeInEndColor = Color.white;
		if (_updateTween.enabled) {
			// colorRate is 1 at the tween's start scale and 0 at its target. For an increase from
			// 1 to 1.4 at a current scale of 1.2, rate = 0.2 / 0.4 = 0.5, giving half white and
			// half gold.
			float tweenRange = _updateTween.to.x - _updateTween.from.x;
			float diffValue = _updateTween.to.x - this.transform.localScale.x;
			float colorRate = diffValue / tweenRange;
			Color destinationColor=new Color (1f, 0.78f, 0.157f);
			if(_isDown){
				destinationColor=new Color (0.157f, 0.78f, 1f);
			}
			fadeInEndColor = Color.white * colorRate + destinationColor * (1-colorRate);//粒「1」が大きくなって戻る時に色を補色に変えて戻る(減る場合は青色に)
		}
		// While no pulse is running, this writes white every frame.
		_label.color = fadeInEndColor;

	}
}
