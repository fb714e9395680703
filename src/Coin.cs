/*
 * Base for pooled collectible coins. Init scales a coin by the digit count of its value and gives
 * it a random spin. Delete, called by subclasses on pickup, credits the value through the
 * overridable AddCoin, plays a coin sound whose pitch rises with the count, shows a one-second
 * effect and releases the coin to the map pool.
 */
using UnityEngine;

public class Coin : MapObject {
  protected int _value;

  protected Rigidbody _rigidbody;

  public int Value {
    get {
      return _value;
    }
  }

  public virtual void Init( int value, int no, Vector3 position ){
    _rigidbody = GetComponent<Rigidbody>();

    _value = value;

    // Each extra digit adds half the base size: value 1 gives scale 1, 10 gives 1.5 and 100 gives
    // 2.
    var scale = 1 + 0.5f * ( value.ToString().Length - 1 );
    transform.localScale = new Vector3( scale, scale, scale );
    
    // The integer overload excludes the maximum, so the spin about Y is a whole number from -200
    // to 199.
    _rigidbody.angularVelocity = new Vector3( 0, Random.Range( -200, 200 ), 0 );
  }

  protected virtual void Delete( string effectPath, Vector3 effectPostion,Transform parent ){
    AddCoin();

    int coinCount = SingletonMonoBehaviour<CacheManager>.Instance.CoinCount;

    // 最大で1.3倍
    float pitch = Mathf.Min( 1 + coinCount * 0.01f, 1.3f );

    SingletonMonoBehaviour<SEManager>.Instance.PlaySE( "SE_Coin", 0, pitch );

    // エフェクト
    GameObject effect = Instantiate( Resources.Load<GameObject>( effectPath ) );
    effect.transform.position = effectPostion;
    if( parent != null ){
      effect.transform.SetParent( parent );
    }
    
    Destroy( effect, 1.0f );

    SingletonMonoBehaviour<MapManager>.Instance.MapObjectPool.Relase( gameObject );
  }

  protected virtual void AddCoin(){
    // GameCoinとRewardCoin継承先でそれぞれ実装
  }

  public override MapObjectType GetMapObjectType() {
    return MapObjectType.Coin;
  }
}
