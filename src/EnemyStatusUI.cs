/*
 * Keeps an enemy's status panel over the enemy and shows its remaining action count. A pop-in
 * scale tween plays whenever the count changes, and a looping tween follows when it reaches zero.
 * The last shown count is stored as the label's text and compared to the enemy's ActionLimit each
 * frame, so a change is noticed on the next LateUpdate.
 */
using UnityEngine;

public class EnemyStatusUI : StatusUI
{
	[SerializeField]
	GameObject _limitLabelBack;		// 攻撃回数
	UILabel _limitLabel;		// 攻撃回数

	[SerializeField]
	private TweenScale _onceTween;
	[SerializeField]
	private TweenScale _loopTween;

	Enemy _enemy { get { return (Enemy)_character; } }

	public override void Init(Character character)
	{
		// Fetched before base.Init, which activates the object, so the label is ready for the
		// LateUpdate call at the end of Init.
		_limitLabel = _limitLabelBack.GetComponentInChildren<UILabel>();
		base.Init(character);

		_onceTween.enabled = false;
		_loopTween.enabled = false;
		EventDelegate.Set(_onceTween.onFinished, OnFinishedOnceTween);

		// Seeds the comparison so the first LateUpdate plays the pop-in unless the limit is -1.
		_limitLabel.text = "-1";

		LateUpdate();
	}

	protected override void AdjustDamageLabel(GameObject damageLabel)
	{
		// Moves the damage label 58 units left of the panel and re-centres its digit grid.
		damageLabel.transform.addLocalPositionX(-58);

		UIGrid grid = damageLabel.transform.GetChild(0).GetComponent<UIGrid>();
		grid.pivot = UIWidget.Pivot.Center;
		grid.enabled = true;
		grid.Reposition();
	}

	protected override void OnDie()
	{
		base.OnDie();
		// Stops both tweens so the base shrink-to-zero is not fought by them.
		_onceTween.enabled = false;
		_loopTween.enabled = false;
	}

	void LateUpdate()
	{
		if (!gameObject.activeSelf)
		{
			return;
		}

		// Returns after death, which leaves the shrink from OnDie as the only change to scale.
		if (_enemy.Status.IsDie)
		{
			return;
		}

		int limitvalue = int.Parse(_limitLabel.text);
		if (limitvalue != _enemy.ActionLimit)
		{
			// Scale shrinks by 0.2 per remaining action up to four; e.g. limit 2 tweens from 0.6 to
			// 1.0, limit 0 from 1.0 to 1.4, and a limit of 4 or more from 0.2 to 0.6.
			var scaleLimit = Mathf.Min(_enemy.ActionLimit, 4);
			var from = 1.0f - 0.2f * scaleLimit;
			var to = 1.4f - 0.2f * scaleLimit;
			_onceTween.from = new Vector3(from, from, from);
			_onceTween.to = new Vector3(to, to, to);
			transform.localScale = _onceTween.from;

			_onceTween.enabled = true;
			_onceTween.ResetToBeginning();
			_onceTween.PlayForward();

			_loopTween.enabled = false;
		}

		_limitLabel.text = _enemy.ActionLimit.ToString();

		Vector3 hpTargetPos = _character.transform.position;
		// The panel follows a point one world unit above the enemy.
		hpTargetPos.y += 1f;
		AdjustPostion(hpTargetPos);

		// A limit of -1 hides the count background.
		_limitLabelBack.SetActive(_enemy.ActionLimit != -1);
	}

	private void OnFinishedOnceTween()
	{
		// The looping tween starts only once the pop-in for a limit of zero has ended.
		if (_enemy.ActionLimit == 0)
		{
			_loopTween.enabled = true;
			_loopTween.ResetToBeginning();
			_loopTween.PlayForward();
		}
	}
}
