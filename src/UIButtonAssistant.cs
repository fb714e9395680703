/*
 * Gives an NGUI button set state colours, a click sound, tinted children and a press bounce. Awake
 * records each child label and sprite colour and the button's scale. Update turns the button on
 * only while the current UI screen matches its own type. LateUpdate then applies that state and
 * multiplies every recorded colour by the button's current colour. On release, the button springs
 * back to its size with an overshoot.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIButton))]
public class UIButtonAssistant : MonoBehaviour
{
	struct ChildLabel
	{
		/// <summary>
		/// The colours recorded in Awake are kept so that each tint starts from the original colour
		/// and not from an already tinted one.
		/// </summary>
		public UILabel Label;
		public Color InitialLabelColor;
		public Color InitialLabelEffectColor;
	}
	struct ChildSprite
	{
		public UISprite Sprete;
		public Color InitialSpriteColor;
	}
	
	List<ChildLabel> _childLabelList = new List<ChildLabel> ();
	List<ChildSprite> _childSpriteList = new List<ChildSprite> ();
	[SerializeField]
	private UIType _uiType;//ボタンごとに表示される画面の種類を指定。

	protected bool _isEnabled=true;
	protected Color _normalColor=new Color(1f,1f,1f);
	protected Color _hoverColor = new Color (0.8f, 0.8f, 0.8f);
	protected Color _pressedColor = new Color (0.6f, 0.6f, 0.6f);
	protected Color _disabledColor = new Color (1f, 1f, 1f);
	protected string _seName = "SE_Button";
	protected float _transitionTime = 0.05f;
	
	private Vector3 _initialScale;
	
	
	protected virtual void Awake(){
		GetComponent<UIButton> ().defaultColor=_normalColor;
		GetComponent<UIButton> ().hover = _hoverColor;
		GetComponent<UIButton> ().pressed = _pressedColor;
		GetComponent<UIButton> ().disabledColor = _disabledColor;
		GetComponent<UIButton> ().duration = _transitionTime;
		
		EventDelegate.Add (GetComponent<UIButton> ().onClick, PlaySE);
		
		// GetComponentsInChildren also returns components on this object itself, so its own label
		// and sprite are recorded too.
		var labels = GetComponentsInChildren<UILabel> ();
		foreach (UILabel label in labels) {
			ChildLabel children;
			children.Label = label;
			children.InitialLabelColor = label.color;
			children.InitialLabelEffectColor = label.effectColor;
			_childLabelList.Add (children);
		}
		var sprites = GetComponentsInChildren<UISprite> ();
		foreach (UISprite sprite in sprites) {
			ChildSprite children;
			children.Sprete = sprite;
			children.InitialSpriteColor = sprite.color;
			_childSpriteList.Add (children);
		}
		_initialScale = this.transform.localScale;
	}
	
	protected virtual void Update(){
		// The button is enabled only while the CommonUIManager shows this button's UI type.
		_isEnabled=SingletonMonoBehaviour<CommonUIManager>.Instance.CurrentUIType==_uiType;
	}
	
	protected virtual void LateUpdate(){
		// This runs in LateUpdate, after subclasses have combined their own conditions into
		// _isEnabled.
		GetComponent<UIButton> ().isEnabled = _isEnabled;
		UpdateColor ();
	}
	
	public virtual void UpdateColor(){//ボタンの状態遷移で選択不可になった時に子要素も自動で不可にする
		Color targetColor = GetComponent<UIButton> ().tweenTarget.GetComponent<UISprite> ().color;
		foreach (ChildLabel child in _childLabelList) {
			// For example, with a pressed colour of 0.6 grey, a white label becomes 0.6 grey. The
			// children follow the button's state colour.
			child.Label.color = child.InitialLabelColor * targetColor;
			child.Label.effectColor = child.InitialLabelEffectColor * targetColor;
		}
		foreach (ChildSprite child in _childSpriteList) {
			child.Sprete.color = child.InitialSpriteColor * targetColor;
		}
	}
	
	
	
	void OnPress(bool pressed)
	{
		if (pressed) {
			// Pressing snaps the button to 90 % of the scale recorded in Awake.
			this.transform.localScale = _initialScale * 0.9f;
		} else {
			var duration=0.4f;
			// Each release adds a new tween component. It is destroyed when it finishes, so the
			// tweens do not build up.
			TweenScale tween=this.gameObject.AddComponent<TweenScale>();
			tween.from=this.transform.localScale;
			tween.to=_initialScale;
			tween.duration=duration;
			tween.ResetToBeginning ();
			tween.PlayForward ();
			float overWatchAmplitude = 1.25f;//ボタンの滑らかアニメに使うAnimationCurveの波の最大値
			var keys=new List<Keyframe>();
			keys.Add(new Keyframe(0,0));
			// Curve values above 1 push the scale past its target. From 0.9 to 1.0 of the original
			// scale, the value 1.502 × 1.25 = 1.88 gives about 1.09 times the original size.
			keys.Add(new Keyframe(0.406f,1.502f*overWatchAmplitude));
			keys.Add(new Keyframe(0.702f,0.815f/overWatchAmplitude));
			keys.Add(new Keyframe(0.885f,1.067f*overWatchAmplitude));
			keys.Add(new Keyframe(0.956f,0.961f/overWatchAmplitude));
			keys.Add(new Keyframe(1,1));
			tween.animationCurve.keys=keys.ToArray();
			EventDelegate.Set (tween.onFinished, () => {
				Destroy (tween);
			});
		}
	}
	
	
	
	protected virtual void PlaySE(){
		// A disabled button stays silent even though the click event is registered.
		if (_isEnabled) {
			SingletonMonoBehaviour<SEManager>.Instance.PlaySE (_seName);
		}
	}
}
