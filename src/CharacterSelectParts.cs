/*
 * Builds one entry of the character select list and handles buying it, which either unlocks a
 * locked character or raises an unlocked one's level. Init runs the base setup, creates the
 * CharacterStatus that every other method reads, turns the model and refreshes the UI. The labels,
 * the button state and the price all depend on whether GameDataManager reports the character as
 * selectable. Buy spends coins, updates saved data, plays effects and asks ResultManager to
 * refresh every entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CharacterSelectParts : SelectParts
{
	[SerializeField]
	private GameObject _buyButton;		// 購入ボタン

	[SerializeField]
	private UILabel _buyButtonLabel;	// 購入ボタンに記載されてる文字
	[SerializeField]
	private UILabel _nameLabel;			// キャラの名前
	[SerializeField]
	private UILabel _lvTitleLabel;		// キャラのLv Title
	[SerializeField]
	private UILabel _lvLabel;			// キャラのLv
	[SerializeField]
	private UILabel _statusLabel;		// キャラのステータス
	[SerializeField]
	private UILabel _abilityLabel;		// キャラの特殊能力

	// ステータスはここで取得
	CharacterStatus _status;

	/// <summary>
	/// Prefab path is built from the key in column 0 of the detail row.
	/// </summary>
	protected override string GetTargetCharacterPath()
	{
		return "Prefabs/Character/Player/" + GetKey();
	}

	public override void Init(int no, BasicData.Detail detail)
	{
		base.Init(no, detail);

		// Created here, so Init must run before UpdateLabel, UpdateUI, GetPrice or Buy, since each
		// of them reads _status.
		_status = gameObject.AddComponent<CharacterStatus>();
		_status.Init(GetKey(), _detail, true);

		_targetCharacter.transform.localRotation = Quaternion.Euler(4, 130, -4.78f);

		UpdateUI();
	}

	protected override void UpdateLabel()
	{
		base.UpdateLabel();

		// Re-read on every refresh so the shown name, level and stats follow saved data that Buy
		// has just changed.
		_status.Init(GetKey(), _detail, true);

		_nameLabel.text = CanSelectTarget()? _status.Name : "？？？";
		_lvLabel.text = CanSelectTarget() ? _status.Lv.ToString() : "？？？";
		// Lvラベルはキャラの名前に合わせて表示する。
		_lvTitleLabel.transform.setLocalPositionX(_nameLabel.transform.localPosition.x + _nameLabel.width + _lvTitleLabel.width * 0.5f + 10);
		_lvLabel.transform.setLocalPositionX(_lvTitleLabel.transform.localPosition.x - 70);// [-70]はハードコーディングです。

		// The language picks the template, and the slots are then filled with real stats or with
		// question marks for a locked character.
		_statusLabel.text = "HP{0} 攻撃力{1} ";
		if(Config.GetLanguageType() == LanguageType.English)
		{
			_statusLabel.text = "HP{0} ATK{1} ";
		}
		if (CanSelectTarget())
		{
			_statusLabel.text = string.Format(_statusLabel.text, _status.HP, _status.ATK);
		}
		else
		{
			_statusLabel.text = string.Format(_statusLabel.text, "？？？", "？？？");
		}

		// Column 2 holds ability names and column 3 their values, both joined by underscores and
		// paired by index, so "A_B" with "3_5" gives two lines, A with 3 and B with 5.
		List<string> abilities = new List<string>(_detail.List[2].Split('_'));
		List<string> values = new List<string>(_detail.List[3].Split('_'));

		_abilityLabel.text = string.Empty;
		for (int i = 0; i < abilities.Count; i++)
		{
			if (!string.IsNullOrEmpty(_abilityLabel.text))
			{
				_abilityLabel.text += "\n";
			}

			// A locked character keeps this placeholder. Values are parsed only for unlocked
			// characters.
			string info = "[2222557B]？？？[-]";
			if (CanSelectTarget())
			{
				// GetInfo fills info with the text; its bool picks the FF colour variant when true
				// and the 7B one when false.
				if (AbilityUtility.GetInfo(ref info, abilities[i], _status.Lv, int.Parse(values[i])))
				{
					info = "[222255FF]" + info + "[-]";
				}
				else
				{
					info = "[2222557B]" + info + "[-]";
				}
			}
			_abilityLabel.text += info;
		}

		// Japanese text is the default and is replaced by English when that language is set. Both
		// read "unlock" for a locked character and "level up" otherwise.
		_buyButtonLabel.text = "解放する";
		if (CanSelectTarget())
		{
			_buyButtonLabel.text = "Lvを上げる";
		}
		if(Config.GetLanguageType() == LanguageType.English)
		{
			_buyButtonLabel.text = "Get";
			if (CanSelectTarget())
			{
				_buyButtonLabel.text = "Lv Up";
			}
		}
	
		// A level of 99999 is treated as the cap. The price is left off the button in that case,
		// and the font size is set only here.
		if (_status.Lv == 99999)
		{
			_buyButtonLabel.text = "Lv最大";
			if(Config.GetLanguageType() == LanguageType.English)
			{
				_buyButtonLabel.text = "Lv Max";
			}
			_buyButtonLabel.fontSize = 60;
		}
		else
		{
			_buyButtonLabel.text += "\n" + GetPrice() + "G";
		}
	}

	public override void UpdateUI()
	{
		base.UpdateUI();

		// The button is enabled only when the held coins cover the current price.
		var enable = SingletonMonoBehaviour<GameDataManager>.Instance.LoadHaveCoin() >= GetPrice();
		// Duration drops to 0 so the colour change shows at once, and it is restored to 0.05 after
		// 0.02 seconds.
		_buyButton.GetComponent<UIButton>().duration = 0;
		_buyButton.GetComponent<UIButton>().disabledColor =  enable ? Color.white : Color.gray;
		_buyButton.GetComponent<UIButton>().isEnabled = enable;
		_buyButton.GetComponent<UISprite>().color = enable ? Color.white : Color.gray;
		_buyButton.GetComponent<UIButtonAssistant>().UpdateColor();
		_buyButton.GetComponent<UIButtonAssistant>().enabled = enable;
		StartCoroutine(this.DelayMethod(0.02f,
		() =>
		{
			_buyButton.GetComponent<UIButton>().duration = 0.05f;
		}));
		// Runs after the coin check and overrides it, so a capped character stays disabled however
		// many coins are held.
		if(_status.Lv == 99999)
		{	// LVMAXの時は購入不可にしとく
			_buyButton.GetComponent<UIButton>().duration = 0;
			_buyButton.GetComponent<UIButton>().disabledColor = Color.gray;
			_buyButton.GetComponent<UIButton>().isEnabled = false;
			_buyButton.GetComponent<UISprite>().color = Color.gray;
			_buyButton.GetComponent<UIButtonAssistant>().UpdateColor();
			_buyButton.GetComponent<UIButtonAssistant>().enabled = false;
			StartCoroutine(this.DelayMethod(0.02f,
			() =>
			{
				_buyButton.GetComponent<UIButton>().duration = 0.05f;
			}));
		}
	}

	protected override bool CanSelectTarget()
	{
		return SingletonMonoBehaviour<GameDataManager>.Instance.LoadCanSelectPlayer(GetKey());
	}

	public override string GetKey()
	{
		return _detail.List[0];
	}

	public int GetPrice()
	{
		// Column 5 is the unlock price. Once unlocked, the price becomes 50 per level, so Lv 3
		// costs 150G.
		int price = int.Parse(_detail.List[5]);

		if (CanSelectTarget())
		{
			price = 50 * _status.Lv;
		}

		return price;
	}

	public void Buy()
	{
		// Checked again here because Buy can be reached without the button state being current.
		if (GetPrice() > SingletonMonoBehaviour<GameDataManager>.Instance.LoadHaveCoin())
		{
			return;
		}
		// Price is taken before saving, so it is the price at the current level or the unlock
		// price.
		SingletonMonoBehaviour<ResultManager>.Instance.UseCoin(GetPrice());
		SingletonMonoBehaviour<SEManager>.Instance.PlaySE("SE_Grow", 0, 1);

		GameObject effect = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Effect/GrowEffect"));
		effect.transform.position = _targetCharacter.transform.position;
		effect.transform.addPositionY(0.1f);
		effect.transform.addPositionZ(-0.12f);
		Destroy(effect, 2);

		// Still reflects the state from before this purchase, so a character that was just
		// unlocked does not also level up.
		if (CanSelectTarget())
		{
			SingletonMonoBehaviour<GameDataManager>.Instance.SaveGrowthCount(_status.Key,
					SingletonMonoBehaviour<GameDataManager>.Instance.LoadGrowthCount(_status.Key) + 1);
			_lvLabel.GetComponent<TweenScale>().enabled = true;
			_lvLabel.GetComponent<TweenScale>().ResetToBeginning();
			_lvLabel.GetComponent<TweenScale>().PlayForward();
			// A copy of the Lv label is pushed by 2D physics and removed after 0.5 seconds, while
			// the original label plays its scale tween.
			GameObject flyingLvLable = GameObject.Instantiate(_lvLabel.gameObject);
			flyingLvLable.transform.SetParent(_lvLabel.transform.parent);
			flyingLvLable.transform.position = _lvLabel.transform.position;
			Rigidbody2D rigidbody = flyingLvLable.AddComponent<Rigidbody2D>();
			rigidbody.AddForce(new Vector2(40, 130));
			StartCoroutine(this.DelayMethod(0.5f,() =>
				{
						Destroy(flyingLvLable);
				}));
		}
		else
		{
			SingletonMonoBehaviour<GameDataManager>.Instance.SetCanSelectPlayer(_status.Key);
		}
		// タッチ不能を解除
		SingletonMonoBehaviour<ResultManager>.Instance.UpdateAllUI();
	}
}
