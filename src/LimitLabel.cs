/*
 * Shows a time limit with two decimals. It can count up to a value through iTween or show the
 * value straight away. When the value is shown straight away, it turns a warning colour at 10 s or
 * below. From 5 s down it shows a large countdown number with a rising-pitch sound. Init resets
 * the countdown so it can run again.
 */
using UnityEngine;

public class LimitLabel : MonoBehaviour
{

	private UILabel _label;
	[SerializeField]
	private UILabel _bigLabel;//1秒ごとに真ん中に出てくるカウント

	/// <summary>
	/// This is the next whole number the countdown is waiting for. It goes down by one each time it
	/// is shown, so each number from 5 to 1 appears once.
	/// </summary>
	private int _animationStartTime=5;

	// Use this for initialization
	void Awake ()
	{
		_label = GetComponent<UILabel> ();
		_bigLabel.gameObject.SetActive (false);
	}
	public void Init(){
		_label.text = "0.00";
		_label.color=Color.white;
		_animationStartTime = 5;
	}

	/// <summary>
	/// iTween calls this by name on each update, so renaming it would stop the count-up display.
	/// </summary>
	private void CoutUpLabel(float value){
		_label.text = value.ToString ("F2");
	}

	public void SetValue(float value,float countUpTime){
		if (countUpTime > 0) {
			iTween.ValueTo(this.gameObject, iTween.Hash("from",0f, "to", value, "time", countUpTime, "onUpdate", "CoutUpLabel"));
		} else {
			_label.text = value.ToString ("F2");
			_label.color = value>10? Color.white:new Color (0.9843137254901961f, 0.43137254901960786f, 0.48627450980392156f);//カウントが10秒以下になったら警告色
			if (value == 0) {
				_bigLabel.gameObject.SetActive (false);
			} else if (value <= _animationStartTime && _animationStartTime > 0) {
				_bigLabel.gameObject.SetActive (true);
				_bigLabel.text = _animationStartTime.ToString ();
				_bigLabel.GetComponent<TweenScale> ().enabled = true;
				_bigLabel.GetComponent<TweenScale> ().ResetToBeginning ();
				// The pitch is 1.0 for "5" and rises by 0.2 per step to 1.8 for "1".
				SingletonMonoBehaviour<SEManager>.Instance.PlaySE ("SE_CountDown",0,1f+0.2f*(5-_animationStartTime));//音程を5秒までのカウント毎に半音あげてく
				_animationStartTime--;
			}
		}
	}
	public void StopCountDown(){
		_bigLabel.gameObject.SetActive (false);
	}

}
