/*
 * Plays the lose banner: the letters slide and fade in one after another. The panel then slides
 * and fades out, and the rescue sequence starts when that hide movement ends. Play starts the
 * sequence, and Hide runs only after a delay that lets every letter appear first.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoseLabel : MonoBehaviour
{

	private List<LoseLabelTip> _labelTipList;
	private TweenPosition _hideTweenPos;
	private TweenAlpha _hideTweenAlpha;
	// Use this for initialization
	void Awake(){
		_labelTipList=new List<LoseLabelTip>();
		foreach (Transform child in this.transform) {
			_labelTipList.Add(child.GetComponent<LoseLabelTip>());
			child.gameObject.SetActive(false);
		}
		_hideTweenPos=this.GetComponent<TweenPosition>();
		_hideTweenAlpha=this.GetComponent<TweenAlpha>();
		// The hide tweens stay disabled until Hide, so the banner does not leave while it is being
		// shown.
		_hideTweenPos.enabled = false;
		_hideTweenAlpha.enabled = false;
	}

	private void Hide(){
		_hideTweenPos.enabled = true;
		_hideTweenAlpha.enabled = true;
		_hideTweenPos.ResetToBeginning ();
		_hideTweenAlpha.ResetToBeginning ();
		// PlayRescue runs after the hide tween's duration, which is when the slide ends.
		StartCoroutine(MonoBehaviorExtentsion.DelayMethod(this,_hideTweenPos.duration,SingletonMonoBehaviour<GameManager>.Instance.Rescue.PlayRescue));//一緒にTweenを再生してるので、固定で遅らせたい時間を入れる
	}

	public void Play(){
		// The banner is moved back to the hide tween's start and made opaque, so Play can run
		// again after an earlier hide.
		this.transform.localPosition = _hideTweenPos.from;
		this.GetComponent<UIPanel> ().alpha = 1;
		SingletonMonoBehaviour<SEManager>.Instance.PlaySE ("SE_Lose");
		var labelDuration=1.25f;
		var span=0.3f;
		for(var i=0;i<_labelTipList.Count;i++){
			_labelTipList[i].Play(labelDuration,span*i);
		}
		// With 4 tips this is 1.25 + 1.2 + 0.5 = 2.95 s. The last letter finishes at 1.25 + 0.3 ×
		// 3 = 2.15 s, which leaves 0.8 s before the banner hides.
		var delayTime = labelDuration + span*_labelTipList.Count +0.5f;//暗転させる前にLoseラベルの文字を全部見せてあげるためのディレイ
		StartCoroutine(MonoBehaviorExtentsion.DelayMethod(this,delayTime,Hide));
	}

}
