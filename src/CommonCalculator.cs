/*
 * Gives the vector from one point to another, without normalizing it.
 */
using UnityEngine;

public static class CommonCalculator {
  /// <summary>
  /// fromからtoへ向かうベクトル
  /// </summary>
  public static Vector3 GetDirection( Vector3 from, Vector3 to ) {
    return to - from;
  }
}
