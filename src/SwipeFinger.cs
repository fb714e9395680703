/*
 * Plays a looping swipe tutorial in which a finger sprite tweens between points. Each time it
 * arrives, the character jumps to the matching position and the finger shows a pressed sprite
 * during the wait before it moves on. Awake starts the first move with no delay, and each move's
 * finish callback sets up the next one.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwipeFinger : MonoBehaviour
{
	private UISprite _finger;
	private TweenPosition _tweenPostion;
	[SerializeField]
	private GameObject _player;
	[SerializeField]
	private List<Vector3> _playerMovePoint;
	[SerializeField]
	private float _waitTime;
	[SerializeField]
	private float _moveTime;
	[SerializeField]
	private List<Vector3> _fingerMovePoint;

	int _movePointNo = 0;

	void Awake()
	{
		// fingerのスプライトを通常指に戻しておく
		_finger = GetComponent<UISprite>();
		_finger.spriteName = "button_icon80";
		// fingerを動かす処理
		_tweenPostion = GetComponent<TweenPosition>();
		EventDelegate.Set(_tweenPostion.onFinished, OnFinishedTweenPosition);

		_tweenPostion.delay = 0;
		_tweenPostion.duration = _moveTime;
		_tweenPostion.from = transform.localPosition;
		_tweenPostion.to = _fingerMovePoint[0];
		_tweenPostion.enabled = true;
		_tweenPostion.ResetToBeginning();
		_tweenPostion.PlayForward();
	}

	void OnFinishedTweenPosition()
	{
		// プレイヤーのアニメーション
		_player.transform.localPosition = _playerMovePoint[_movePointNo];
		_movePointNo++;
		// Wraps on the finger list's count, so _playerMovePoint needs at least that many entries.
		if (_movePointNo == _fingerMovePoint.Count)
		{
			_movePointNo = 0;
		}

		// fingerのアニメーション
		_tweenPostion.delay = _waitTime;
		_tweenPostion.from = transform.localPosition;
		_tweenPostion.to = _fingerMovePoint[_movePointNo];
		_tweenPostion.enabled = true;
		_tweenPostion.ResetToBeginning();
		_tweenPostion.PlayForward();
		// fingerのスプライトを指デに変更
		_finger.spriteName = "button_icon79";
		// _waitTime後に、fingerのスプライトを通常指に戻しておく
		StartCoroutine(this.DelayMethod(_tweenPostion.delay,
			() =>
			{
				_finger.spriteName = "button_icon80";
			}
		));
	}
}
