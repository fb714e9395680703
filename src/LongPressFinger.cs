/*
 * Plays a looping long-press tutorial in which a finger sprite tweens through a list of points.
 * Every time a move ends, a character is stepped through a list of positions during the wait
 * before the next move. Awake starts the first move with no delay, and each move's finish callback
 * schedules the next one.
 */
using UnityEngine;
using System.Collections.Generic;

public class LongPressFinger : MonoBehaviour
{
	private TweenPosition _tweenPostion;
	[SerializeField]
	private GameObject _player;
	[SerializeField]
	private List<Vector3> _advanceMovePoint;
	[SerializeField]
	private List<Vector3> _returnMovePoint;
	[SerializeField]
	private float _waitTime;
	[SerializeField]
	private float _moveTime;
	[SerializeField]
	private List<Vector3> _fingerMovePoint;

	int _movePointNo = 0;

	void Awake()
	{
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
		_movePointNo++;
		// Wraps the index so the finger cycles through its points for as long as the object lives.
		if (_movePointNo == _fingerMovePoint.Count)
		{
			_movePointNo = 0;
		}
		_tweenPostion.delay = _waitTime;
		_tweenPostion.from = transform.localPosition;
		_tweenPostion.to = _fingerMovePoint[_movePointNo];
		_tweenPostion.enabled = true;
		_tweenPostion.ResetToBeginning();
		_tweenPostion.PlayForward();

		// プレイヤーのアニメーション
		List<Vector3> posList = _advanceMovePoint;
		// An odd index plays the advance points and an even one plays the return points.
		if(_movePointNo % 2 == 0)
		{
			posList = _returnMovePoint;
		}

		// Spreads the positions across the wait: a wait of 1.2 seconds with 4 points sets them at
		// 0, 0.3, 0.6 and 0.9 seconds.
		float waitTime = _tweenPostion.delay / posList.Count;
		for (int i = 0; i < posList.Count; i++ )
		{
			StartCoroutine(this.DelayMethod(waitTime * i, (pos) =>
				{
					_player.transform.localPosition = pos;
				}
				, posList[i]));
		}
	}
}
