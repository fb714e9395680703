/*
 * An in-game coin that bursts out in a random upward direction, then curves toward the player and
 * is collected on trigger contact. Init resets everything a pooled coin carries over. Update
 * blends the launch direction into the direction to the player by a rate that grows every frame.
 * The growth step rises with the coin's index, so later coins in a batch home in sooner.
 */
using UnityEngine;

public class GameCoin: Coin {
  private const float INITIAL_POS_Y = 0.3f;

  private Vector3 _initialSpeed;

  private float _speed;

  private float _velocityAdjustRate;

  private float _velocityAdjustRateAddValue;

  private Collider _collider;

  public override void Init( int value, int no, Vector3 position){
    base.Init( value, no, position );

    // CreateCoin reuses one pooled object for both coin kinds, and RewardCoin changes the layer
    // and disables the collider, so both are reset here.
    gameObject.SetLayer( 9, true );

    if( _collider == null ){
        _collider = GetComponent<Collider>();
    }

    // The collider stays off for the first 0.5 seconds of flight, so no pickup can trigger during
    // that time.
    _collider.enabled = false;

    StartCoroutine( this.DelayMethod( 0.5f, ()=>{
      _collider.enabled = true;
    } ) );

    // 初期位置・回転
    transform.position = position;
    transform.setPositionY( INITIAL_POS_Y );
    transform.localRotation = Quaternion.Euler( 0, 0, 0 );

    // ランダム上方向に飛んでいく
    var initialSpeed = 7f;
    // X and Y are drawn from 0 to 10.5 and Z from -7 to 7; rescaling to length 7 leaves only the
    // direction random.
    _initialSpeed = new Vector3( Random.Range( 0, initialSpeed * 1.5f ), Random.Range( 0, initialSpeed * 1.5f ), Random.Range( -initialSpeed, initialSpeed ) );
    _initialSpeed *= initialSpeed / _initialSpeed.magnitude; // magnitudeは大きさ 合成することで大きさがずれないように調整

    // ゲーム内コインはプレイヤーに摺り寄ってくる
    _speed = _initialSpeed.magnitude;

    _rigidbody.velocity = Vector3.zero;

    // 調整値初期化
    _velocityAdjustRate = 0;

    // 遅延値
    _velocityAdjustRateAddValue = 0.02f + no * 0.001f;
  }

  private void Update() {
    // プレイヤーに向いていく
    var playerPosition = SingletonMonoBehaviour<CharacterManager>.Instance.Player.transform.position;
    var goalVector = CommonCalculator.GetDirection( transform.position, playerPosition );

    // The blend moves from pure launch direction at rate 0 to pure homing at rate 1; with a step
    // of 0.02, coin 0 gets there in 50 frames.
    var velocity = _initialSpeed.normalized * ( 1 - _velocityAdjustRate ) + goalVector.normalized * _velocityAdjustRate;
    
    // 端数値
    var power = Mathf.Abs( 0.5f - _velocityAdjustRate ) * 2; // 最大1.0
    // Speed factor is the square root of twice the rate's distance from 0.5: full speed at 0 and
    // 1, zero at 0.5, about 0.71 at 0.25.
    power = Mathf.Pow( power, 0.5f );
    
    velocity = velocity.normalized * _speed * power;
    _rigidbody.velocity = velocity;

    _velocityAdjustRate = Mathf.Min( 1, _velocityAdjustRate + _velocityAdjustRateAddValue );

    // それでも下に落ちない
    transform.setPositionY( Mathf.Max( INITIAL_POS_Y, transform.position.y) );
  }

  private void OnTriggerEnter( Collider other ){
    // エフェクトはプレイヤーの少し奥に表示
    var effectPosition = other.transform.position;
    // The effect is parented to whatever was hit, so it follows that object, 0.7 toward negative
    // X.
    effectPosition.x -= 0.7f;

    Delete( "Prefabs/Effect/GameCoinEffect", effectPosition, other.transform );
  }

  protected override void AddCoin() {
    SingletonMonoBehaviour<GameManager>.Instance.AddCoin( _value );
  }
}
