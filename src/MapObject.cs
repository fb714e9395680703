/*
 * Base for pooled map objects: no-op hooks, and a type the pool files them under.
 */
using UnityEngine;

public class MapObject : MonoBehaviour {
  public virtual void Init() {
    // 子クラスでオーバーライド
  }
  
  public virtual void Relase() {
    // 子クラスでオーバーライド
  }

  public virtual MapObjectType GetMapObjectType() {
    return MapObjectType.Floor;
  }
}
