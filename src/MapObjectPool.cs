/*
 * Keeps one list of inactive GameObjects per MapObjectType so that map objects are reused. Get
 * takes the first pooled object of a type, or instantiates the prefab from Prefabs/MapObject/ plus
 * the type name, then activates it and calls its Init. Relase calls the object's own Relase, then
 * deactivates it and files it under the type it reports; enemies are destroyed instead.
 * CreateCoins splits a total into coins by place value. Awake also instantiates every character
 * prefab once.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapObjectPool : MonoBehaviour {
  private Dictionary<MapObjectType, List<GameObject>> _pool = new Dictionary<MapObjectType, List<GameObject>>();
  
  private Material _floor1Material;

  private Material _floor2Material;

  public void SetFloorMaterial(Material floor1Material, Material floor2Material) {
    _floor1Material = floor1Material;
    _floor2Material = floor2Material;
  }
  
  private void Awake() {
    // Each enum value gets a list up front, so Get and Relase can index _pool without a key check.
    foreach( var type in System.Enum.GetValues( typeof( MapObjectType ) ) ) {
      _pool[(MapObjectType)type] = new List<GameObject>();
    }
    
    // 一番最初に生成すると遅いので
    {
      // These instances sit at the origin, are never pooled and are destroyed after 0.15 seconds.
      var models = new List<GameObject>( Resources.LoadAll<GameObject>( "Prefabs/Character" ) );
      
      for( int i = 0; i < models.Count; i++ ) {
        GameObject model = Instantiate( models[i] );
        
        model.transform.position = Vector3.zero;
        
        // とりあえず延々と残るのは嫌なので0.15秒で削除  実際は生成のタイミングで同時には生成されないのでこれで充分だと思う
        StartCoroutine( this.DelayMethod( 0.15f, () => {
          Destroy( model );
        } ) );
      }
    }
  }

  public GameObject Get( MapObjectType mapObjectType ) {
    GameObject gameObject = null;

    if( _pool[mapObjectType].Count > 0 ){
      gameObject = _pool[mapObjectType][0];
      _pool[mapObjectType].Remove( gameObject );
    } else {
      gameObject = Instantiate( Resources.Load( "Prefabs/MapObject/" + mapObjectType) as GameObject );
      // New instances go under the pool's transform, the same parent Relase gives returned
      // objects.
      gameObject.transform.parent = transform;
    }

    // 床はスタンバイする
    if( mapObjectType == MapObjectType.Floor ){
      // Floor materials are reapplied on every Get, so SetFloorMaterial should run before any
      // floor is taken; until then both materials are null.
      gameObject.GetComponent<Floor>().SetMaterial( _floor1Material, _floor2Material );
    }

    gameObject.SetActive( true );
    // Init runs after activation and again on every reuse, so MapObject subclasses reset their own
    // state there.
    gameObject.GetComponent<MapObject>().Init();

    return gameObject;
  }

  public void Relase( GameObject target ){
    target.GetComponent<MapObject>().Relase();

    // 敵はプールせずにここで破棄する
    if ( target.GetComponent<MapObject>().GetMapObjectType() == MapObjectType.Enemy ) {
      Destroy( target );
      return;
    }
    
    target.SetActive( false );
    target.transform.parent = transform;

    _pool[target.GetComponent<MapObject>().GetMapObjectType()].Add( target );
  }

  /// <param name="totalValue">
  /// コインの合計の価値
  /// 例： totalValue = 120 の場合 Coin100 x 1枚 Coin10 x 2枚 が生成される
  /// </param>
  /// <param name="position">生成位置</param>
  /// <param name="isGameCoin">falseの場合リザルトコイン</param>
  public void CreateCoins( int totalValue, Vector3 position, bool isGameCoin = true) {
    int no = 0;

    // 1枚の価値
    var value = 0;

    // Each pass takes the largest power of ten not above the rest: 120 gives 100, 10, 10. A total
    // of zero or less creates no coins.
    while( totalValue > 0 ){
      var valueStr = totalValue.ToString();
      
      // Coin100, Coin10, Coin1 ... と生成する価値を下げていく
      value = (int)Mathf.Pow( 10, valueStr.Length - 1 );
      totalValue -= value;
      CreateCoin( value, no, position, isGameCoin );

      // no is the coin's index within this call; both coin kinds use it to stagger their motion.
      no ++;
    }
  }

  private GameObject CreateCoin( int value, int no, Vector3 position, bool isGameCoin) {
    var gameObject = Get( MapObjectType.Coin );
    
    // Each pooled coin carries both components; only the chosen one stays enabled, so only its
    // Update runs.
    gameObject.GetComponent<GameCoin>().enabled = isGameCoin;
    gameObject.GetComponent<RewardCoin>().enabled = !isGameCoin;

    if( isGameCoin ){
      gameObject.GetComponent<GameCoin>().Init( value, no, position );
    } else {
      gameObject.GetComponent<RewardCoin>().Init( value, no, position );
    }

    return gameObject;
  }
}
