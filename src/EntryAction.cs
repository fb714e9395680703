/*
 * Plays the player's opening drop. The object is placed 10 units up with a fixed idle pose and
 * tweened down to the origin. The fall sound, landing smoke, camera shake and the rise are all
 * timed from that tween's delay and duration. Rise switches to the rise pose and notifies the
 * Player, and after 0.8s it turns the object to face 90° with a jump in place. When the turn
 * finishes, FinishedRote removes both tweens and starts the game. The object needs Player and
 * JumpAction components.
 */
using UnityEngine;

public class EntryAction : MonoBehaviour {
  private TweenPosition _fallTween;
  private TweenRotation _rotateTween;

  private static readonly Vector3 IDLE_ROTATION = new Vector3(-18f, -161f, 7);
  private static readonly Vector3 RISE_ROTATION = new Vector3(-13f, 224f, 1.3f);

  private void Rise() {
    transform.rotation = Quaternion.Euler(RISE_ROTATION);
    gameObject.GetComponent<Player>().Rise();

    StartCoroutine(this.DelayMethod(0.8f, () => {
      _rotateTween = gameObject.AddComponent<TweenRotation>();
      _rotateTween.from = RISE_ROTATION;
      _rotateTween.to = new Vector3(0f, 90f, 0f);
      _rotateTween.duration = 0.2f;
      // Jumps in place, to the current position, with its sound effect.
      gameObject.GetComponent<JumpAction>().Play(gameObject.transform.position, true);

      // The voice plays only when the flag is above 1.
      if (SingletonMonoBehaviour<CacheManager>.Instance.AddtionalVoiceFlag > 1) {
        SingletonMonoBehaviour<SEManager>.Instance.PlaySE("SE_JumpVoice");
      }
      
      // EventDelegate.Set replaces any earlier onFinished handlers with this one.
      EventDelegate.Set(_rotateTween.onFinished, FinishedRote);
    }));
  }

  private void FinishedRote() {
    Destroy(_fallTween);
    Destroy(_rotateTween);

    // The game starts only once the entry turn has finished.
    SingletonMonoBehaviour<GameManager>.Instance.StartGame();
    SingletonMonoBehaviour<StatusUIManager>.Instance.SetCharacter(gameObject.GetComponent<Player>());
  }

  public void Play() {
    transform.position = new Vector3(0f, 10f, 0f);
    transform.rotation = Quaternion.Euler(IDLE_ROTATION);
    
    _fallTween = gameObject.AddComponent<TweenPosition>();
    _fallTween.from = transform.position;
    _fallTween.to = Vector3.zero;
    _fallTween.duration = 0.5f;
    _fallTween.delay = 0.5f;
    _fallTween.ResetToBeginning();

    // With a 0.5s delay and a 0.5s duration, the fall runs from 0.5s to 1.0s. Rise starts at
    // 0.96s, just before landing, while the fall sound plays at 0.5s and the landing effects at
    // 1.0s.
    StartCoroutine(this.DelayMethod(_fallTween.delay + _fallTween.duration - 0.04f, this.Rise));
    StartCoroutine(this.DelayMethod(_fallTween.delay, () => SingletonMonoBehaviour<SEManager>.Instance.PlaySE("SE_Fall")));
    StartCoroutine(this.DelayMethod(_fallTween.delay + _fallTween.duration, () => {
      SingletonMonoBehaviour<SEManager>.Instance.PlaySE("SE_Landing");

      GameObject effect = Instantiate(Resources.Load<GameObject>("Prefabs/Effect/SmokeEffect"));
      effect.transform.position = transform.position;
      // The smoke instance removes itself after 2s.
      Destroy(effect, 2.0f);           
      SingletonMonoBehaviour<CameraController>.Instance.Shake(0.3f, new Vector2(0.01f, 0.2f));      
    }));    
  }  
}
