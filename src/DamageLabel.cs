using UnityEngine;
using System.Collections.Generic;

public class DamageLabel : MonoBehaviour
{
	private List<DamageLabelTip> _labelTipList;
	// Use this for initialization
	public void Init(int damage){
		// There are more digit labels than needed; the extra ones on the left are destroyed.
		_labelTipList = new List<DamageLabelTip> (this.transform.GetChild (0).GetComponentsInChildren<DamageLabelTip> ());//並び順がInspectorと違う
		var damageText=damage.ToString();
		var numMargin=_labelTipList.Count-damageText.Length;//用意したラベルの中で今回使うダメージの桁数に合わせて余ったものを判別する
		for (var i=0;i<_labelTipList.Count;i++) {
			if(i<numMargin){
				DestroyImmediate(_labelTipList[i].gameObject);
			}else{
			// Indices start at 0 for the first digit kept, so the leftmost digit bounces highest.
			_labelTipList [i].Init (damageText[i-numMargin] , i-numMargin);
			}
		}

		StartCoroutine (MonoBehaviorExtentsion.DelayMethod (this, 1f, PlayFlyAnimation));//飛ぶアニメは時間運動が終わる時間までは待つ
	}
	
	private void PlayFlyAnimation(){
		this.transform.SetParent (this.transform.parent.parent);//キャラの子にならないよう、キャラと同じ親の子にする
		var animationTime = 1.5f;
		for (var i=0; i<_labelTipList.Count; i++) {
			// Slots whose objects were destroyed fail Unity's null check.
			if(_labelTipList[i] == null){
				continue;
			}
			_labelTipList[i].Fly (animationTime);
		}
		// The whole label is destroyed once the fly animation ends.
		Destroy(this.gameObject,animationTime);//アニメが終わったら削除。
	}
}
