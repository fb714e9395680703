/*
 * Animates a rescue of the player. PlayRescue resets the child tweens, places this object 5 units
 * left of the player and tweens it onto the player. When it arrives, the player is parented to it
 * and lifted, the child tweens replay, and a delayed tween carries both 5 units further left.
 * Finally the map and characters are reset and this object is hidden. The player's coins are reset
 * when the player has NoClearCoinZero.
 */
using UnityEngine;

public class Rescue : MonoBehaviour {
  private const float MOVE_TIME = 0.4f;
  private GameObject _player;
  
  public void PlayRescue() {

    // Removes a TweenPosition left from an earlier run before TweenPosition.Begin adds a new one.
    DestroyImmediate(gameObject.GetComponent<TweenPosition>());

    if (SingletonMonoBehaviour<CharacterManager>.Instance.Player.Status.AbilityKeyList.Contains("NoClearCoinZero")) {
      SingletonMonoBehaviour<GameManager>.Instance.ResetCoin();
    }

    gameObject.SetActive(true);

    // Tweenを戻し途中ならキャンセルする
    foreach (TweenPosition t in transform.GetComponentsInChildren<TweenPosition>()) {
      // Each child is snapped to its tween's start value.
      t.gameObject.transform.localPosition = t.from;
    }

    foreach (TweenRotation t in transform.GetComponentsInChildren<TweenRotation>()) {
      t.gameObject.transform.localRotation = Quaternion.Euler(t.from);
    }
    
    _player = SingletonMonoBehaviour<CharacterManager>.Instance.Player.gameObject;
    
    transform.setPositionX(_player.transform.position.x - 5);
    
    // Targets the player's position at this moment; the tween does not follow later movement.
    TweenPosition tween1 = TweenPosition.Begin(gameObject, MOVE_TIME, _player.transform.position);
    EventDelegate.Set(tween1.onFinished, OnFinishMoveToPlayer);
    tween1.delay = 0f;
    tween1.ResetToBeginning();

    // The sound plays 0.2s before arrival, that is, at 0.2s.
    StartCoroutine(this.DelayMethod(tween1.delay + tween1.duration - 0.2f, () => SingletonMonoBehaviour<SEManager>.Instance.PlaySE("SE_Rescue")));
  }

  private void OnFinishMoveToPlayer() {
    DestroyImmediate(gameObject.GetComponent<TweenPosition>());

    float duration = 0.5f;

    // Parenting carries the player along with this object's exit tween.
    _player.transform.parent = transform;
    _player.GetComponent<Player>().DestoryAllTween();

    TweenPosition liftUp = _player.AddComponent<TweenPosition>();

    Vector3 to = _player.transform.localPosition;
    // Lifts the player 0.7 above its current local position.
    to.y += 0.7f;

    liftUp.to = to;
    liftUp.duration = duration;
    liftUp.ResetToBeginning();
    EventDelegate.Set(liftUp.onFinished, () => {
      Destroy(liftUp);
    });

    // The player is now a child, so its lift tween is in this set too and also runs for 0.5s.
    foreach (UITweener t in transform.GetComponentsInChildren<UITweener>()) {
      t.enabled = true;
      t.duration = duration;
      t.ResetToBeginning();
    }

    Vector3 endPos = transform.position;
    endPos.x -= 5;

    TweenPosition tween2 = TweenPosition.Begin(gameObject, MOVE_TIME, endPos);
    EventDelegate.Set(tween2.onFinished, OnFinishMoveToOutSide);
    // The exit starts 0.75s after arrival: the 0.5s lift, then a 0.25s pause.
    tween2.delay = duration + 0.25f;
    tween2.ResetToBeginning();
  }

  private void OnFinishMoveToOutSide() {
    // Both managers are reset before this object hides, which ends the rescue.
    SingletonMonoBehaviour<MapManager>.Instance.Reset();
    SingletonMonoBehaviour<CharacterManager>.Instance.Reset();

    gameObject.SetActive(false);
  }
}
