/*
 * Plays the time-up banner: it scales in, then each child tip drops in turn, and the game's rescue
 * sequence starts after the last one. Awake collects the TimeUpLabelTip children and hides them.
 * Play derives every tip's delay and the rescue delay from the same constants.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeUpLabel : MonoBehaviour
{
    List<TimeUpLabelTip> _labelTipList;
    TweenScale _tweenScale;

    void Awake()
    {
        _labelTipList = new List<TimeUpLabelTip>();
        foreach (Transform child in transform)
        {
            _labelTipList.Add(child.GetComponent<TimeUpLabelTip>());
            child.gameObject.SetActive(false);
        }
        _tweenScale = GetComponent<TweenScale>();
        _tweenScale.enabled = false;
        _tweenScale.duration = 0.3f;
    }

    public void Play()
    {
        SingletonMonoBehaviour<SEManager>.Instance.PlaySE("SE_TimeUp", 0, 1);
        // The voice clip plays only when the flag is above 2.
        if (SingletonMonoBehaviour<CacheManager>.Instance.AddtionalVoiceFlag > 2)
        {
            SingletonMonoBehaviour<SEManager>.Instance.PlaySE("SE_TimeUpVoice", 0, 1);
        }
        transform.localScale = _tweenScale.from;
        _tweenScale.enabled = true;
        _tweenScale.ResetToBeginning();
        float tipDuration = 0.3f;
        float tipDelay = 1.0f;
        float tipOffsetDelay = 0.1f;
        for (int index = 0; index < _labelTipList.Count; index++)
        {
            TimeUpLabelTip tip = _labelTipList[index];
            // Delays step by 0.1 seconds after the scale tween and a one-second hold: index 2
            // starts at 0.3 + 1.0 + 0.2 = 1.5 seconds.
            tip.Play(tipDuration, _tweenScale.duration + tipDelay + index * tipOffsetDelay);
        }
        // With 4 tips this is 0.3 + 0.3 + 1.0 + 0.4 = 2.0 seconds, 0.1 seconds after the last tip,
        // which ends at 1.9.
        float totalTime = _tweenScale.duration + tipDuration + tipDelay + _labelTipList.Count * tipOffsetDelay;
        // GameManager's Rescue is read when Play runs, not when the delay ends.
        StartCoroutine(this.DelayMethod(totalTime, SingletonMonoBehaviour<GameManager>.Instance.Rescue.PlayRescue));
    }
}
