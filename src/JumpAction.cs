/*
 * Moves the object along a 0.2s hop from its current position to a target. Play records both
 * endpoints and starts the timer. Each frame, Update interpolates x and builds the arc for y, and
 * it snaps to the target when time runs out.
 */
using UnityEngine;

public class JumpAction : MonoBehaviour {
  private const float HEIGHT = 1f;
  private Vector3 _fromPoint;
  private Vector3 _toPoint;
  private float _moveLimit;
  private bool _isMoving;

  void Update() {
    if (!_isMoving) return;

    _moveLimit -= Time.deltaTime;

    if (_moveLimit <= 0) {
      transform.position = _toPoint;
      _isMoving = false;
      return;
    } else {
      // The ratio falls from 1 to 0. y is 0 at both ends and peaks at 1 when the ratio is 0.5. The
      // power of 0.4 rounds the arc, so a ratio of 0.75 gives about 0.76.
      float ratio = _moveLimit / 0.2f;
      Vector3 point = Vector3.zero;

      if (ratio >= 0.5f) {
        point.y = Mathf.Abs(ratio - 1.0f) * 2;
      } else {
        point.y = ratio * 2;
      }

      point.y = Mathf.Pow(point.y, 0.4f) * HEIGHT;
      point.x = _fromPoint.x * ratio + _toPoint.x * (1 - ratio);

      // During flight z is 0 and y starts from 0, whatever the start height.
      transform.position = point;      
    }
  }

  public void Play(Vector3 movePoint, bool needToPlaySE) {
    _isMoving = true;
    _fromPoint = transform.position;
    _toPoint = movePoint;
    // Calling Play again mid-hop restarts the hop from the current point.
    _moveLimit = 0.2f;

    if (needToPlaySE) SingletonMonoBehaviour<SEManager>.Instance.PlaySE("SE_Jump");
  }
}
