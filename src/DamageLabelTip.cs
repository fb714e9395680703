using UnityEngine;

public class DamageLabelTip : MonoBehaviour
{
	private float _bottomLine;
	private float _velocityY;
	private bool _isBouding;
	// Use this for initialization
	public void Init(char numChar,int labelNo){
		this.gameObject.GetComponent<UILabel> ().text = numChar.ToString ();
		// The floor is 32 units above where the digit starts.
		_bottomLine = this.transform.localPosition.y + 32f;//ダメージ摘みの出始めを0と仮定した場合の地面までの距離
		_isBouding = true;
		// Labels left to right start at 27, 25, 23 and so on, so each one further right bounces
		// lower.
		_velocityY = 27f - labelNo * 2f;//ダメージ摘みを使う枚数に応じて最初に向かって右になるにつれて減らした大きさで浮かせる。(右のダメージ摘みから順に跳ねる)
	}
	// Update is called once per frame
	void Update ()
	{
		if (_isBouding) {
			Bound ();//飛んできて着地した時にYアクシスで跳ねる
		}
	}
	private void Bound(){
		transform.addLocalPositionY (_velocityY);
		_velocityY -= 3.5f;//落下速度の線形加速
		if (_velocityY < 0) {
			if (this.transform.localPosition.y < _bottomLine) {
				this.transform.setLocalPositionY(_bottomLine);
				// A landing at speed -10 rebounds at 3.5, which is under 4 and stops the bouncing.
				_velocityY *= -0.35f;//バウンド後の上昇速度は落下速度の35%
				if(Mathf.Abs(_velocityY) < 4f){//バウンド後の上昇速度が一定以下になったら跳ねるのを止める
					_velocityY = 0;
					_isBouding = false;
				}
			}
		}

	}

	public void Fly(float animationTime){
		_isBouding = false;
		var pos = this.transform.localPosition;
		pos.x += Random.Range (-500, 500);//ダメージ摘みが始めにいた位置から左右と上の方向に散らばって飛んで行く
		pos.y += 1000 + Random.Range (0, 500);
		TweenPosition.Begin (this.gameObject, animationTime, pos);
		// The fade lasts 30% of the flight, so the digit is gone well before the move ends.
		TweenAlpha.Begin (this.gameObject, animationTime*0.3f, 0f);//アニメの途中でフェードアウト開始
	}

}
