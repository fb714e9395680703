/*
 * Drops one time-up letter: it shows the letter, plays its fall tween after a delay, plays a sound
 * as the fall begins and hides the letter once the fall ends.
 */
using UnityEngine;

public class TimeUpLabelTip : MonoBehaviour
{
    TweenPosition _fallTweenPos;

    public void Play(float duration, float delay)
    {
        // A drop still under way is cut short, so its hide doesn't end the new one.
        StopAllCoroutines();
        gameObject.SetActive(true);
        if (_fallTweenPos == null)
        {
            _fallTweenPos = GetComponent<TweenPosition>();
        }
        // Moves to the start point at once, so the letter waits there during the delay.
        transform.localPosition = _fallTweenPos.from;
        _fallTweenPos.duration = duration;
        _fallTweenPos.delay = delay;
        _fallTweenPos.enabled = true;
        _fallTweenPos.ResetToBeginning();
        StartCoroutine(this.DelayMethod(delay, () =>
        {
            SingletonMonoBehaviour<SEManager>.Instance.PlaySE("SE_Fall", 0, 1);
        }));
        StartCoroutine(this.DelayMethod(delay + duration, () =>
        {
            gameObject.SetActive(false);
        }));
    }
}
