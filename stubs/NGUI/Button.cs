// Stands in for NGUI's UIButton and EventDelegate: click lists run by delegate or by method name.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback _callback;
    readonly MonoBehaviour _target;
    readonly string _methodName;

    public EventDelegate(Callback callback) { _callback = callback; }
    public EventDelegate(MonoBehaviour target, string methodName) { _target = target; _methodName = methodName; }

    public void Execute()
    {
        if (_callback != null) { _callback(); return; }
        if (_target == null) return;
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        MethodInfo method = null;
        for (var type = _target.GetType(); method == null && type != null; type = type.BaseType)
            method = type.GetMethod(_methodName, flags, null, System.Type.EmptyTypes, null);
        if (method == null) Debug.LogError("EventDelegate: no method " + _methodName + " on " + _target.name);
        else method.Invoke(_target, null);
    }

    public static void Set(List<EventDelegate> list, Callback callback) { list.Clear(); Add(list, callback); }
    public static void Add(List<EventDelegate> list, Callback callback) => list.Add(new EventDelegate(callback));

    // A copy is walked, so a callback may change the list.
    public static void Execute(List<EventDelegate> list)
    {
        foreach (var d in list.ToArray()) d.Execute();
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public GameObject tweenTarget;
    public Color defaultColor = Color.white;
    /// <summary>
    /// Nothing reads hover here, since no OnHover is handled; NGUI's UIButton tints to this colour
    /// while the pointer is over it.
    /// </summary>
    public Color hover = new Color(0.88f, 0.88f, 0.88f);
    public Color pressed = new Color(0.72f, 0.72f, 0.72f);
    public Color disabledColor = Color.gray;
    public float duration = 0.2f;
    bool _isEnabled = true;

    public bool isEnabled
    {
        get => _isEnabled;
        // Here the flag is a plain field; NGUI's UIButton reads and switches the object's collider
        // instead.
        set
        {
            if (_isEnabled == value) return;
            _isEnabled = value;
            TintTarget(value ? defaultColor : disabledColor);
        }
    }

    void Awake()
    {
        if (tweenTarget == null) tweenTarget = gameObject;
    }

    // The host sends OnPress and OnClick by name, as NGUI's camera would.
    void OnPress(bool isPressed)
    {
        if (_isEnabled) TintTarget(isPressed ? pressed : defaultColor);
    }

    void OnClick()
    {
        if (_isEnabled) EventDelegate.Execute(onClick);
    }

    void TintTarget(Color color)
    {
        if (tweenTarget != null && tweenTarget.GetComponent<UIWidget>() != null)
            TweenColor.Begin(tweenTarget, duration, color);
    }
}
