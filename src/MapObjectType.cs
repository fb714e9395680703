/// <summary>
/// MapObjectPoolで管理する種類（Prefabs/MapObject/以下のプレハブ名）
/// </summary>
public enum MapObjectType {
  Floor,
  Player,
  Enemy,
  Coin,
}
