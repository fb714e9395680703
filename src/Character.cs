/*
 * Represents a character on the map that holds one pending action at a time, plus components for
 * jumping, dying and status. SelectAction picks that action. MoveIfNeeded or PlayAttack then
 * carries it out, and both add to the action count. ApplyDamage passes each hit to the status,
 * then plays death or the damage animation. Init must run first, because it adds the JumpAction,
 * DieAction and CharacterStatus components. ChangeModel must run before any animation call,
 * because it is what sets _animator.
 */
using UnityEngine;
using System;

public class Character : MapObject {
  protected CharacterAction _nextAction;
  protected Animator _animator;
  protected JumpAction _jumpAction;
  protected DieAction _dieAction;
  protected int _actionCount;
  protected Character _attackTarget;
  protected CharacterStatus _status;
  protected GameObject _model;

  public event Action<int, bool> OnDamage = (a, b) => {};
  public event Action OnRelase = () => {};

  public float CurrentPosition { get { return transform.position.x; }}

  /// <summary>
  /// Steps one unit along x. For example, at x 3 this returns 4 for Advance, 2 for Return and 3 for
  /// any other action.
  /// </summary>
  public float NextPosition { get { 
    float nextPosition = CurrentPosition;

    if (_nextAction == CharacterAction.Advance) nextPosition += 1;
    if (_nextAction == CharacterAction.Return) nextPosition -= 1;

    return nextPosition;
  }}

  public CharacterAction NextAction { get { return _nextAction; }}  
  public int ActionCount { get { return _actionCount; }}
  public CharacterStatus Status { get { return _status; }}  
  
  // フィールドに出現したタイミングで呼ばれる
  public override void Init() {
    base.Init();

    // The three components are only added on the first Init, so running Init again on the same
    // object reuses them.
    if (_jumpAction == null) {
      _jumpAction = gameObject.AddComponent<JumpAction>();
      _dieAction = gameObject.AddComponent<DieAction>();
      _status = gameObject.AddComponent<CharacterStatus>();
    }

    _actionCount = 0;

    // Clears every handler attached before this Init, so a reinitialised character starts with no
    // listeners.
    OnDamage = (a, b) => {};
    OnRelase = () => {};

    DestoryAllTween();
  }

  public void ChangeModel(string modelPath) {

    // Walks backwards because DestroyImmediate removes the child at once and shifts the indices of
    // the ones after it.
    for (int i = transform.childCount - 1; i >= 0; i--) {
      DestroyImmediate(transform.GetChild(i).gameObject);
    }

    if (_model != null) DestroyImmediate(_model);

    // プレハブ読み込み
    _model = Instantiate(Resources.Load<GameObject>(modelPath));
    _model.transform.SetParent(this.transform);
    _model.transform.localRotation = Quaternion.identity;
    _model.transform.localPosition = Vector3.zero;

    // Looked up again after the swap, because the previous Animator went away with the destroyed
    // children.
    _animator = GetComponentInChildren<Animator>();
  }

  // 表示領域から消えたときに呼ばれる
  public override void Relase() {
    base.Relase();
    OnRelase();
  }

  public void DestoryAllTween() {
    // DestroyImmediate removes the tweens within this frame, so a tween added right afterwards
    // cannot overlap a stale one.
    foreach (UITweener t in transform.GetComponentsInChildren<UITweener>()) {
      DestroyImmediate(t);
    }
  }

  void Update () {
    if (_model == null) return;

    // Pins the model to this object's origin every frame, undoing any local offset the model picks
    // up.
    _model.transform.localPosition = Vector3.zero;
  }

  protected virtual void Die() {
    _animator.SetTrigger(CharacterAnimeType.Die.ToString());
  }

  // 待機時の行動を決める
  public virtual CharacterAction SelectAction() {
    // The base choice is always Return; subclasses override this to decide for themselves.
    _nextAction = CharacterAction.Return;
    return _nextAction;
  }

  // 攻撃演出
  public virtual float PlayAttack() {
    _animator.SetTrigger(CharacterAnimeType.Attack.ToString());

    // The float from BattleManager is handed back to the caller unchanged.
    var result = SingletonMonoBehaviour<BattleManager>.Instance.PlayBattle(this, _attackTarget);
    _actionCount++;

    return result;
  }

  // ダメージ演出
  public virtual void ApplyDamage(int damage) {
    SingletonMonoBehaviour<SEManager>.Instance.PlaySE("SE_Damage");

    // The status is updated before OnDamage fires, so listeners get the death flag after this hit.
    _status.ApplyDamage(damage);
    OnDamage(damage, _status.IsDie);

    if (_status.IsDie) {
      Die();
    } else {
      _animator.SetTrigger(CharacterAnimeType.Damage.ToString());

      // A character that survives a hit drops Lv × 50 coins, so Lv 4 gives 200.
      if (_status.AbilityKeyList.Contains("DamageCoin")) {
        SingletonMonoBehaviour<MapManager>.Instance.MapObjectPool.CreateCoins(_status.Lv * 50, transform.position);
      }
    }
  }
  
  // 必要であれば移動する
  public virtual bool MoveIfNeeded() {
    if (_nextAction == CharacterAction.Idel) return false;
    // Any other action, such as Attack, leaves the character in place and returns false.
    if (_nextAction != CharacterAction.Advance && _nextAction != CharacterAction.Return) return false;

    Vector3 toPoint = Vector3.zero;
    // Only x matters here, because JumpAction interpolates x and builds y from its own arc.
    toPoint.x = NextPosition;

    _animator.SetTrigger(CharacterAnimeType.Jump.ToString());

    // Clears the Jump trigger 0.02s later so that an unconsumed trigger cannot fire another jump
    // afterwards.
    StartCoroutine(this.DelayMethod(0.02f, () => {
      _animator.ResetTrigger(CharacterAnimeType.Jump.ToString());
    }));

    _jumpAction.Play(toPoint, true);
    _actionCount++;

    return true;
  }

  /// <summary>
  /// Hops +1 in x and calls itself again 0.3s later with isFirst false, until x passes the home
  /// point. For example, starting at x 2 sets home to 12, and the hops continue until x reaches 13.
  /// </summary>
  public void GoOutSide(bool isFirst) {
    if (isFirst) _homePoint = transform.localPosition.x + 10;

    if (transform.localPosition.x > _homePoint) {
      return;
    }

    _animator.SetTrigger(CharacterAnimeType.Jump.ToString());
    
    Vector3 toPoint = transform.localPosition;
    toPoint.x += 1f;

    _jumpAction.Play(toPoint, false);

    StartCoroutine(this.DelayMethod(0.3f, GoOutSide, false));
  }

  /// <summary>
  /// Only meaningful between calls of GoOutSide, which set it on the first call.
  /// </summary>
  private float _homePoint;
}
