/*
 * A result-screen coin parented to a camera drawn before the UI. Init places it 3 units from a
 * goal point and Update accelerates it toward that point. On arrival, or when the result UI is no
 * longer current, Coin.Delete credits the result manager and releases the coin to the map pool.
 */
using UnityEngine;

public class RewardCoin : Coin {
  private Vector3 _goalPoint;

  private float _speed;

  private float _acceleration;

  public override void Init( int value, int no, Vector3 position) {
    base.Init( value, no, position );

    // リザルト用カメラの画面に表示する
    transform.SetParent( SingletonMonoBehaviour<CommonUIManager>.Instance.PriorToUICamera.transform );

    // 初期位置
    transform.position = SingletonMonoBehaviour<ResultManager>.Instance.RewardCoinGoal;
    // Placing the coin at the world goal and reading back its local position stores the goal in
    // camera-local coordinates.
    _goalPoint = transform.localPosition;

    gameObject.SetLayer( 12, true );
    gameObject.GetComponent<Collider>().enabled = false;

    var initialPosition = new Vector2( 0, 0 );
    initialPosition.x = Random.Range( -2f, 2f );
    initialPosition.y = -6;

    // Moving the start away from the goal by 3 minus its distance leaves each coin 3 units from
    // the goal in X and Y. It lies toward a random point with x from -2 to 2 at y -6, and a
    // farther point gets pulled in.
    var vector = (Vector2)_goalPoint - initialPosition;
    var scale = ( 3 - Vector2.Distance( initialPosition, _goalPoint) );
    vector *= scale / vector.magnitude;

    initialPosition -= vector;

    transform.localPosition = new Vector3( initialPosition.x, initialPosition.y, 5 );

    // 初期回転
    transform.localRotation = Quaternion.Euler( 0, 90, 0 );

    // 初期サイズ
    transform.localScale = transform.localScale * 0.35f;

    // 初期移動方向
    _rigidbody.velocity = Vector3.zero;

    // 初期速度
    _speed = 1;

    // 加速値
    _acceleration = 1 + no * 0.1f;
  }

  private void Update() {
    // リザルト中に消えてしまった場合
    if( SingletonMonoBehaviour<CommonUIManager>.Instance.CurrentUIType != UIType.ResultUI ) {
      Delete( "Prefabs/Effect/RewardCoinEffect", transform.position, null );
      return;
    }

    var vector = _goalPoint - transform.localPosition;
    vector = vector.normalized * _speed;

    _speed += _acceleration * Time.deltaTime;
    
    transform.localPosition = transform.localPosition + vector * Time.deltaTime;

    if( Vector3.Distance( transform.localPosition, _goalPoint ) < 0.1f ){
      // The effect appears at the world goal rather than at the coin's current position.
      Delete( "Prefabs/Effect/RewardCoinEffect", SingletonMonoBehaviour<ResultManager>.Instance.RewardCoinGoal, null );
    }
  }

  protected override void AddCoin() {
    SingletonMonoBehaviour<ResultManager>.Instance.AddCoin( _value );
  }
}
