/*
 * A pooled floor tile. Each Init places one random decoration from the map's decoration pool at
 * one of a few local offsets, and Relase hands every decoration back. SetMaterial gives the main
 * mesh and the center child separate shared materials. Move tweens the floor over half a second
 * and releases it to the pool after a fall.
 */
using System.Collections.Generic;
using UnityEngine;

public class Floor : MapObject {
  [SerializeField]
  private GameObject _center;

  private List<GameObject> _decorationList = new List<GameObject>();

  /// <summary>
  /// Two entries are identical, so (0, -1, -2) is picked with chance 2 in 4 and each other offset
  /// with 1 in 4.
  /// </summary>
  private static readonly List<Vector3> DECORATION_POSITION_LIST = new List<Vector3>{
    new Vector3( 0f, -1f, 2f ),
    new Vector3( 0f, -1f, -2f ),
    new Vector3( 0f, -1f, -2f ),
    new Vector3( 0f, -2f, -3f ),
  };

  public override void Init() {
    base.Init();

    // デコレーション
    CreateDecoration( DECORATION_POSITION_LIST[ Random.Range( 0, DECORATION_POSITION_LIST.Count ) ] );
  }

  private void CreateDecoration( Vector3 pos ){
    var decoration = SingletonMonoBehaviour<MapManager>.Instance.DecorationPool.GetRandom();

    _decorationList.Add( decoration );
    decoration.transform.SetParent( transform );
    decoration.transform.localPosition = pos;
  }

  public override void Relase() {
    base.Relase();

    // Init adds one decoration per use, and clearing after the release keeps a reused floor from
    // handing the same decoration back twice.
    foreach( var decoration in _decorationList ){
      SingletonMonoBehaviour<MapManager>.Instance.DecorationPool.Relase( decoration );
    }

    _decorationList.Clear();
  }

  public void SetMaterial(Material material1, Material material2) {
    // メッシュの範囲が違うので、section毎にマテリアル変える
    gameObject.SetSharedMaterial( material1, true );
    _center.GetComponent<MeshRenderer>().sharedMaterial = material2;
  }

  public void Move( bool isFall ) {
    // 移動
    var position = transform.localPosition;
    // When falling, the tween target is 30 below the start; otherwise the target stays at the
    // start while addLocalPositionY(-30) shifts the floor first.
    if( isFall ){
      position.y -= 30;
    } else {
      transform.addLocalPositionY( -30 );
    }

    var time = 0.5f;
    var tween = TweenPosition.Begin(gameObject, time, position);
    tween.delay = 0;
    tween.ResetToBeginning();
    // The finished tween component is destroyed, and a fallen floor is released to the pool only
    // after its motion ends.
    EventDelegate.Set( tween.onFinished, () =>{
      Destroy( tween );
      if( isFall ){
        SingletonMonoBehaviour<MapManager>.Instance.MapObjectPool.Relase( gameObject );
      }
    });
  }

  public virtual MapObjectType GetMapObjectType() {
    return MapObjectType.Floor;
  }
}
