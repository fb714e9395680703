/*
 * Shows the player's HP above the character, counting up from zero to the real value when the
 * panel is set up.
 */
using UnityEngine;

public class PlayerStatusUI : StatusUI
{
	[SerializeField]
	UILabel _hpLabel;

	 // カウントアップ用
	private bool _isCountUp;
	private float _countUpHP;
	private float _countUpValue;

	public override void Init(Character character)
	{
		base.Init(character);

		_isCountUp = true;
		_countUpHP = 0;
		// Rate per second that reaches the full HP in 0.6 seconds: HP 300 counts at 500 per
		// second.
		_countUpValue = _character.Status.HP / 0.6f;	// HP to 0.6f

		LateUpdate();
	}

	void LateUpdate()
	{
		if (!gameObject.activeSelf)
		{
			return;
		}

		var hp = _character.Status.HP;
		if (_isCountUp)
		{
			// Min clamps the count at the real HP, so the equality check below can end the
			// count-up exactly.
			_countUpHP = Mathf.Min(_character.Status.HP, _countUpHP += _countUpValue * Time.deltaTime);
			_isCountUp = _countUpHP != _character.Status.HP;
			hp = (int)_countUpHP;
		}
		_hpLabel.text = hp.ToString();

		AdjustPostion(_character.transform.position);
		// Fixed offset from the mapped character position, applied after AdjustPostion each frame.
		transform.addLocalPositionX(-8);
		transform.addLocalPositionY(170);
	}
}
