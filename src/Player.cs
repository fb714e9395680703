/*
 * The player character. Init loads the selected player key, swaps in that model, fills status from
 * static data and plays an entry action that is added once and reused. SelectAction returns
 * Advance while IsAdvance is set, or Attack when a character stands in front, and Return
 * otherwise. Overrides add voice lines on death, attack and damage according to a cached flag, end
 * the game on death, and drop coins after a successful move for players with a coin ability.
 */
using UnityEngine;

public class Player : Character {
  private bool _isAdvance;

  private EntryAction _entryAction;

  public bool IsAdvance {
    set {
      _isAdvance = value;
    }
  }

  public override void Init() {
    base.Init();

    var key = SingletonMonoBehaviour<GameDataManager>.Instance.LoadSelectedPlayerKey();
    var detail = SingletonMonoBehaviour<StaticDataManager>.Instance.GetDetailData( StaticDataType.PlayerData, key );

    ChangeModel( "Prefabs/Character/Player/" + key );

    _status.Init( key, detail, true );

    // The component is added only on the first Init; later calls replay the same EntryAction.
    if( _entryAction == null ){
      _entryAction = gameObject.AddComponent<EntryAction>();
    }

    _entryAction.Play();
  }

  protected override void Die() {
    base.Die();

    _dieAction.Play( this );

    SingletonMonoBehaviour<GameManager>.Instance.GameOver( false );

    // ゲームオーバーボイス
    if( SingletonMonoBehaviour<CacheManager>.Instance.AddtionalVoiceFlag > 1 ){
      SingletonMonoBehaviour<SEManager>.Instance.PlaySE( "SE_DieVoice" );
    }
  }

  public override float PlayAttack() {
    float attackTime = base.PlayAttack();

    // 攻撃ボイス
    if( SingletonMonoBehaviour<CacheManager>.Instance.AddtionalVoiceFlag > 0 ){
      // Integer Random.Range(1, 4) gives 1, 2 or 3, choosing one of three attack voices.
      SingletonMonoBehaviour<SEManager>.Instance.PlaySE( "SE_AttackVoice" + Random.Range( 1, 4 ).ToString() );
    }

    return attackTime;
  }

  public override bool MoveIfNeeded(){
    var isMovedPos = base.MoveIfNeeded();

    if( isMovedPos ){
      // はみ出た分がアイテムとして現れる
      if( _status.AbilityKeyList.Contains( "MoveCoin" ) ){
        SingletonMonoBehaviour<MapManager>.Instance.MapObjectPool.CreateCoins( _status.Lv / 4, transform.position, true );
      } else if( _status.AbilityKeyList.Contains( "MoveBigCoin" ) ){
        SingletonMonoBehaviour<MapManager>.Instance.MapObjectPool.CreateCoins( _status.Lv, transform.position, true );
      }
    }

    return isMovedPos;
  }

  public override void ApplyDamage(int damage) {
    base.ApplyDamage( damage );

    // 死んだときは上でゲームオーバーボイス再生するのでスルー
    if( _status.IsDie ){
      return;
    }

    // プレイヤーダメージボイス
    if( SingletonMonoBehaviour<CacheManager>.Instance.AddtionalVoiceFlag > 0 ){
      // Integer Random.Range(1, 3) gives 1 or 2.
      SingletonMonoBehaviour<SEManager>.Instance.PlaySE( "SE_DamageVoice" + Random.Range( 1, 3 ).ToString() );
    }
  }

  private bool ShouldAttack() {
    if( _nextAction != CharacterAction.Advance ){
      return false;
    }

    // Looked up only when the next action is Advance; a null result leaves the action as Advance.
    _attackTarget = SingletonMonoBehaviour<CharacterManager>.Instance.GetFrontCharacter( this );

    return _attackTarget != null;
  }

  public override CharacterAction SelectAction() {
    // 次の行動
    base.SelectAction();

    // base.SelectAction's result is discarded; Return is the fallback when neither advancing nor
    // attacking.
    _nextAction = CharacterAction.Return;

    if( _isAdvance ){
      _nextAction = CharacterAction.Advance;
    }

    if( ShouldAttack() ){
      _nextAction = CharacterAction.Attack;
    }

    return _nextAction;
  }

  public void Rise() {
    _animator.SetTrigger( CharacterAnimeType.Rise.ToString() );
  }

  public override MapObjectType GetMapObjectType() {
    return MapObjectType.Player;
  }
}
