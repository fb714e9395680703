/*
 * Shows one character of the limit display and keeps a pool of copies for a rise-and-fade
 * animation. A copy is reused when it is inactive, and a new one is cloned from this object when
 * none is free. A copy deactivates when its move tween finishes, which returns it to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class LimitLabelTip : MonoBehaviour
{
	private UILabel _label;
	private List<GameObject> _animationLabelList = new List<GameObject>();
	// Use this for initialization
	void Awake ()
	{
		_label = GetComponent<UILabel> ();
	}

	public void Init(char numChar){
		// Setting the same character again is skipped, so the label text is only written on a real
		// change.
		if (_label.text == numChar.ToString ()) {
			return;
		}
		_label.text = numChar.ToString ();

	}

	private void PlayAnimationLabel(string text){
		var animationLabel=GetAnimationLabel();
		// The copy is placed at this label's world position before the tween, so it rises from
		// where this character sits.
		animationLabel.transform.position=this.transform.position;
		animationLabel.SetActive (true);
		animationLabel.GetComponent<UILabel>().text = text;
		animationLabel.GetComponent<UILabel>().alpha = 1f;
		var duration = 0.5f;
		var pos = animationLabel.transform.localPosition;
		pos.y += 300f;
		var tween=TweenPosition.Begin (animationLabel, duration, pos);
		// The fade takes half the rise time, so the copy becomes invisible halfway up.
		TweenAlpha.Begin (animationLabel, duration * 0.5f, 0);
		EventDelegate.Set (tween.onFinished, () => {
			animationLabel.SetActive(false);
		});
	}

	private GameObject GetAnimationLabel(){
		foreach (GameObject animationLabel in _animationLabelList) {
			if (!animationLabel.activeSelf) {
				return animationLabel;
			}
		}
		return CreateAnimationLabel ();
	}

	private GameObject CreateAnimationLabel(){
		// The clone starts as a full copy of this object, including this script.
		var animationLabel = GameObject.Instantiate (this.gameObject);
		// Its depth is one lower than this label's.
		animationLabel.GetComponent<UILabel> ().depth -= 1;
		// The copy does not need this script, so it is removed from it.
		Destroy (animationLabel.GetComponent<LimitLabelTip> ());
		// SetParent with false keeps the local transform, so the copy sits beside the original
		// under the same parent.
		animationLabel.transform.SetParent (this.gameObject.transform.parent,false);
		_animationLabelList.Add (animationLabel);
		return animationLabel;
	}
}
