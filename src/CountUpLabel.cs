/*
 * Shows an integer on a UILabel and counts it toward each new value over a fixed number of frames.
 * Call Init first to bind the label and format. The first UpdateValue acts like SetValue and jumps
 * straight to the value. Later calls start a count from the previous target, and Update moves the
 * count forward each frame until it reaches the new target.
 */
using UnityEngine;

public class CountUpLabel : MonoBehaviour {

	/// <summary>
	/// A count always takes about 40 Update calls, whatever its size. Because the step is per
	/// frame, the real time depends on the frame rate.
	/// </summary>
	protected const double COUNT_UP_NUM = 40f;
	
	protected UILabel _label;
	protected double _countUpValue;
	protected int _viewValue;
	protected int _value;
	protected double _countValue;
	protected string _textFormat = string.Empty;
	/// <summary>
	/// This stays true until the first SetValue, so a first UpdateValue does not count up from 0.
	/// </summary>
	protected bool _needInitialized = true;
	
	
	public virtual void Init(string textFromat = "{0:#,#}"){
		_label = GetComponent<UILabel> ();
		_textFormat = textFromat;
		SetText ();
	}
	public virtual void SetValue(int value){
		_needInitialized = false;
		_value = value;
		_viewValue = _value;
		_countValue = _value;
		SetText ();
	}
	
	public virtual void UpdateValue(int value){
		if (_needInitialized) {
			SetValue (value);
			return;
		}
		_viewValue = _value;
		// The count restarts from the previous target, not from the number on screen. A count that
		// was interrupted therefore jumps ahead before it continues.
		_countValue = _viewValue;
		// For example, going from 100 to 200 gives a step of 2.5 per frame.
		_countUpValue = (value - _value) / COUNT_UP_NUM;
		_value = value;
		if (_viewValue == _value) {
			_viewValue = _value;
			SetText ();
		}
	}
	
	void Update(){
		if (_viewValue == _value) {
			return;
		}
		_countValue += _countUpValue;
		_viewValue=(int)_countValue;
		// Once the count passes the target in the direction it is moving, it is clamped to the
		// target. This also ends the count, because _viewValue then equals _value.
		if (_countUpValue > 0 && _countValue > _value || _countUpValue < 0 && _countValue < _value) {
			_viewValue = _value;
			_countValue = _viewValue;
		}
		SetText ();
	}
	
	protected virtual void SetText(){
		// Zero is written without formatting because the default "#,#" pattern prints an empty
		// string for 0.
		if (_viewValue == 0) {
			_label.text = _viewValue.ToString();
			return;
		}
		_label.text = string.Format (_textFormat, _viewValue);
	}
}
