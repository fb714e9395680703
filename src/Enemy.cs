/*
 * Represents an opponent character that is set up from an enemy data row by its key. Init chooses
 * a boss model or a normal model, targets the player, initialises the status and sets the base
 * coin reward. Each turn, SelectAction takes the selecter's action, but overrides it when a
 * character stands in front. Each hit clears the one-hit flag and sets a counter flag, which
 * DecreaseActionCount consumes. Die scales the reward by the player's abilities, spawns coins,
 * plays the death, removes this enemy and clears the game when it is a boss.
 */
using UnityEngine;
using System;

public class Enemy : Character {
  private bool _isBoss;
  /// <summary>
  /// Stays true from Init until the first ApplyDamage completes.
  /// </summary>
  private bool _oneHitDie;

  private int _coinValue = 2547;

  private EnemyActionSelecter _actionSelecter;
  /// <summary>
  /// Set by each hit and cleared by DecreaseActionCount, so it tells whether the enemy was hit
  /// since the last count.
  /// </summary>
  private bool _counterFlag;

  public int ActionLimit { get { return _actionSelecter.ActionLimit; }}

  // フィールドに出現したタイミングで呼ばれる
  public void Init(string key) {
    base.Init();

    if (_actionSelecter == null) {
      _actionSelecter = gameObject.AddComponent<EnemyActionSelecter>();
    }

    _actionSelecter.Init(key);

    var enemyData = SingletonMonoBehaviour<StaticDataManager>.Instance.GetDetailData(StaticDataType.EnemyData, key);
    _isBoss = (enemyData.List[2] == "True");

    // プレハブ読み込み
    if (_isBoss) {
      ChangeModel("Prefabs/Character/Enemy/Boss/"+ key);
    } else {
      // The normal-enemy path drops every "2" from the key, so "Bat2" loads the same prefab as
      // "Bat".
      ChangeModel("Prefabs/Character/Enemy/Zako/"+ key.Replace("2", string.Empty));
    }

    _attackTarget = SingletonMonoBehaviour<CharacterManager>.Instance.Player;

    // The status component exists here because base.Init added it.
    _status.Init(key, enemyData, false);

    // 撃破獲得コインをステータス値に変更
    _coinValue = _status.Lv * 20;
    if (_isBoss) _coinValue *= 3;

    _oneHitDie = true;
  }

  // 表示領域から消えたときに呼ばれる
  public override void Relase() {
    base.Relase();

    Destroy(GetComponent<Rigidbody>());
    
  }

  protected override void Die() {
    base.Die();

    var originCoin = _coinValue;

    // CoinUp and CoinBigUp are exclusive: when the player has both, only ×1.25 applies. Each
    // multiplier below truncates to int in turn; for example, 100 becomes 125 with CoinUp, then
    // 375 with HitCoin.
    if (SingletonMonoBehaviour<CharacterManager>.Instance.Player.Status.AbilityKeyList.Contains("CoinUp")) {
      _coinValue = (int) (_coinValue * 1.25f);

    } else if (SingletonMonoBehaviour<CharacterManager>.Instance.Player.Status.AbilityKeyList.Contains("CoinBigUp")) {
      _coinValue = (int) (_coinValue * 1.5f);
    }

    if (SingletonMonoBehaviour<CharacterManager>.Instance.Player.Status.AbilityKeyList.Contains("ClearCountCoinUp")) {
      var count = SingletonMonoBehaviour<GameDataManager>.Instance.LoadBoxManClearCount();
      // Each recorded clear adds 1%, so 20 clears give ×1.2.
      _coinValue = (int) (_coinValue * (1 + count * 0.01f));
    }

    if (_oneHitDie && SingletonMonoBehaviour<CharacterManager>.Instance.Player.Status.AbilityKeyList.Contains("HitCoin")) {
      _coinValue = (int) (_coinValue * 3f);
    }

    if (SingletonMonoBehaviour<CharacterManager>.Instance.Player.Status.AbilityKeyList.Contains("ManyLimitCoinUp")) {
      _coinValue = (int) (_coinValue * SingletonMonoBehaviour<GameManager>.Instance.LimitRate * 2f);
    }

    if (SingletonMonoBehaviour<CharacterManager>.Instance.Player.Status.AbilityKeyList.Contains("FewActionCoinUp")) {
      // Scales by 2 × 30/(n + 30) for n player actions: 0 actions give ×2, 30 give ×1 and 90 give
      // ×0.5.
      float fewActionRate = 30 / (float) (SingletonMonoBehaviour<CharacterManager>.Instance.Player.ActionCount + 30);

      _coinValue = (int) (_coinValue * fewActionRate * 2f);
    }
    
    if (SingletonMonoBehaviour<CharacterManager>.Instance.Player.Status.AbilityKeyList.Contains("ManyHPCoinUp")) {
      // Full HP gives ×2 and half HP gives ×1.
      _coinValue = (int) (_coinValue * SingletonMonoBehaviour<CharacterManager>.Instance.Player.Status.HPRate * 2f);
    }

    if (_coinValue != originCoin) {
      Debug.Log("コイン変動　" + originCoin + " → " + _coinValue);
    }

    SingletonMonoBehaviour<MapManager>.Instance.MapObjectPool.CreateCoins(_coinValue, transform.position);

    _dieAction.Play(this);
    SingletonMonoBehaviour<CharacterManager>.Instance.RemoveEnemy(this);

    // ゲームクリア
    if (_isBoss) {
      SingletonMonoBehaviour<GameManager>.Instance.GameClear();
    }
  }

  public override void ApplyDamage(int damage) {
    base.ApplyDamage(damage);

    // Runs after base.ApplyDamage, which may already have called Die, so a kill on the first hit
    // still counts as a one-hit kill for HitCoin.
    _oneHitDie = false;
    _counterFlag = true;

    if (_isBoss) Debug.Log(_status.HP);
  }

  public override MapObjectType GetMapObjectType() { return MapObjectType.Enemy; }

  public void ResetNextAction() {
    _nextAction = CharacterAction.Idel;
  }

  // 待機時の行動を決める
  public override CharacterAction SelectAction() {
    base.SelectAction();
    _nextAction = _actionSelecter.GetNextActon();

    // A non-null result means a character is directly ahead. Waiting behind another enemy and
    // attacking anything else overrides the selecter's choice.
    var nextCharacter = SingletonMonoBehaviour<CharacterManager>.Instance.GetFrontCharacter(this);

    if (nextCharacter != null) {
      if (nextCharacter.GetComponent<Enemy>() != null) {
        _nextAction = CharacterAction.Idel;
      } else {
        _nextAction = CharacterAction.Attack;
      }
    }

    return _nextAction;
  }

  public void DecreaseActionCount() {
    _actionSelecter.DecreaseActionLimit(_counterFlag);
    _counterFlag = false;
  }
}
