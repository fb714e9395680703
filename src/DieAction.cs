/*
 * Knocks a defeated character 1.5 units backward and 1 unit up in local space over 0.3 s, using an
 * NGUI position tween.
 */
using UnityEngine;

public class DieAction : MonoBehaviour {
  /// <summary>
  /// やられたキャラを後ろ上に吹き飛ばす（ポーズはAnimatorのDieトリガー）
  /// </summary>
  public void Play(Character character) {
    // プレイヤーは左、敵は右が後ろ
    Vector3 toPoint = character.transform.localPosition;
    toPoint.x += character.Status.IsPlayer ? -1.5f : 1.5f;
    toPoint.y += 1f;

    TweenPosition.Begin(character.gameObject, 0.3f, toPoint);
  }
}
