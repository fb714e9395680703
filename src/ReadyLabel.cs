/*
 * Plays the "ready" sequence: the child labels pop in one after another, then fall away under 2D
 * physics, and the caller's callback runs. Awake wraps each child as a LabelTip that records its
 * start position and index. Play runs ShowLabel for each label in order and schedules PlayGo once
 * all of them have appeared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ReadyLabel : MonoBehaviour
{
    float _showTime;
    System.Action _callBack;
    List<LabelTip> _labelList = new List<LabelTip>();

    private struct LabelTip
    {
        public GameObject Label;
        public Vector3 InitialPosition;
        public Rigidbody2D RigidBody2D;
        /// <summary>
        /// Child order, which sets the horizontal push when the label falls.
        /// </summary>
        public int No;

        public LabelTip(GameObject target, int no)
        {
            Label = target;
            Label.SetActive(false);
            No = no;
            InitialPosition = target.transform.position;
            RigidBody2D = target.GetComponent<Rigidbody2D>();
            // Zero gravity keeps the label in place until FallLabel releases it.
            RigidBody2D.gravityScale = 0;
        }
    }

    void Awake()
    {
        foreach (Transform labelObject in transform)
        {
            LabelTip tip = new LabelTip(labelObject.gameObject, _labelList.Count);
            _labelList.Add(tip);
        }
    }

    void ShowLabel(LabelTip tip)
    {
        tip.Label.SetActive(true);
        // Gravity and position are reset so Play can run more than once.
        tip.RigidBody2D.gravityScale = 0;
        tip.Label.transform.position = tip.InitialPosition;
        float duration = 0.35f;
        // Each label starts 0.28 seconds before the previous one ends, which spaces them 0.07
        // seconds apart: delays 0, 0.07, 0.14.
        float delay = Math.Max(0, _showTime - duration * 0.8f);
        tip.Label.transform.localScale = Vector3.zero;
        TweenScale tweenScale = TweenScale.Begin(tip.Label, duration, Vector3.one);
        tweenScale.delay = delay;
        tweenScale.ResetToBeginning();
        tip.Label.GetComponent<UILabel>().alpha = 0;
        TweenAlpha tweenAlpha = TweenAlpha.Begin(tip.Label, duration, 1);
        tweenAlpha.delay = delay;
        tweenAlpha.ResetToBeginning();
        // Carried into the next ShowLabel call, and read by Play as the end time of the last
        // label.
        _showTime = duration + delay;
    }

    void FallLabel(LabelTip tip)
    {
        tip.RigidBody2D.gravityScale = 2;
        // The sideways force grows with index (-75, -45, -15 and so on), and the upward force is a
        // random integer from 200 up to but not including 300.
        tip.RigidBody2D.AddForce(new Vector2(-75 + tip.No * 30, UnityEngine.Random.Range(200, 300)));
        StartCoroutine(this.DelayMethod(1, () =>
        {
            tip.Label.SetActive(false);
        }));
    }

    void PlayGo()
    {
        SingletonMonoBehaviour<SEManager>.Instance.PlaySE("SE_Fire", 0, 1);
        foreach (LabelTip tip in _labelList)
        {
            FallLabel(tip);
        }
        // The callback runs as the labels start falling, not after they are hidden.
        _callBack();
    }

    public void Play(System.Action callBack)
    {
        _callBack = callBack;
        SingletonMonoBehaviour<SEManager>.Instance.PlaySE("SE_Ready", 0, 1);
        _showTime = 0;
        foreach (LabelTip tip in _labelList)
        {
            ShowLabel(tip);
        }
        // Waits until the last label has fully appeared, plus half a second.
        StartCoroutine(this.DelayMethod(_showTime + 0.5f, PlayGo));
    }
}
