/*
 * Holds a character's level, HP, attack and ability keys, all filled by Init from one data row.
 * Player rows and enemy rows are read with different column layouts. Both paths end with ATK set
 * to Lv × 10 and HP set to full. ApplyDamage lowers HP, and IsDie becomes true once HP reaches
 * zero.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CharacterStatus : MonoBehaviour {
  private string _key;
  private string _name;

  private int _lv = 1;
  private int _hp;
  private int _hpMax = 100;
  private int _atk = 100;
  private bool _isPlayer;

  private List<string> _abilityKeyList = new List<string>();

  public string Key { get { return _key; }}
  public string Name { get { return _name; }}
  public int Lv { get { return _lv; }}
  public int HP { get { return _hp; }}
  public int HPMax { get { return _hpMax; }}
  /// <summary>
  /// For example, 45 HP out of 90 gives 0.5.
  /// </summary>
  public float HPRate { get { return (float) _hp / _hpMax; }}
  public int ATK { get { return _atk; }}
  public bool IsDie { get { return (_hp <= 0); }}
  public bool IsPlayer { get { return _isPlayer; }}
  public List<string> AbilityKeyList { get { return _abilityKeyList; }}

  public void Init(string key, BasicData.Detail detail, bool isPlayer) {
    _isPlayer = isPlayer;
    _key = key;
    // The name defaults to the key; InitPlayer replaces it with column 1 only when the language is
    // Japanese.
    _name = _key;

    if (_isPlayer) {
      InitPlayer(detail);
    } else {
      InitEnemy(detail);
    }

    // Runs after the branch, so it uses the final level. For example, Lv 5 gives ATK 50, and HP
    // starts at its maximum.
    _atk = _lv * 10;
    _hp = _hpMax;
  }

  private void InitPlayer(BasicData.Detail detail) {
    if (Config.GetLanguageType() == LanguageType.Japanese) {
      _name = detail.List[1];
    }

    // The level is column 4 plus the saved growth count. For example, 3 + 2 gives Lv 5, and then
    // HPMax 150.
    _lv = int.Parse(detail.List[4]) + SingletonMonoBehaviour<GameDataManager>.Instance.LoadGrowthCount(_key);
    _hpMax = _lv * 10 * 3;

    _abilityKeyList = new List<string>();

    // Columns 2 and 3 are underscore-separated lists that are paired by index, so lvList needs at
    // least as many entries as keyList. For example, keys "A_B" with levels "1_5" at Lv 3 keep
    // only A.
    List<string> keyList = new List<string>(detail.List[2].Split("_"));
    List<string> lvList = new List<string>(detail.List[3].Split("_"));

    for (int i = 0; i < keyList.Count; i++) {
      if (_lv >= int.Parse(lvList[i])) {
        _abilityKeyList.Add(keyList[i]);
      }
    }
  }

  private void InitEnemy(BasicData.Detail detail) {
    _lv = int.Parse(detail.List[1]);
    _hpMax = _lv * 10;

    // The HP triple is keyed on the same column that Enemy reads as its boss flag. For example, Lv
    // 8 gives 80 HP, or 240 when flagged.
    if (detail.List[2] == "True") _hpMax *= 3; 
  }

  public void ApplyDamage(int damage) {
    // HP stops at zero, so overkill damage still leaves HP at 0.
    _hp = Math.Max(0, _hp - damage);
  }
}
