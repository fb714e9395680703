/*
 * Singleton set as NGUI's UICamera.fallThrough object, whose private On... methods carry
 * UICamera's event message names and forward each event to a delegate that other code subscribes
 * to through the matching public event. Beyond plain forwarding, it tracks press, drag and pinch
 * state. A drag with two or more touches becomes a pinch, reported as the current finger distance
 * divided by the starting distance. The pinch ends on a release that leaves fewer than two
 * touches. The Is... properties expose that state to code that polls instead of subscribing.
 */
using System;
using UnityEngine;

/// <summary>
/// シーン内の描画Widgetの入力をまるっとキャッチして、登録されている関数に流し込む
/// </summary>
public class FallThroughCatcher : SingletonMonoBehaviour<FallThroughCatcher>
{

    /// <summary>
    /// Set by the first OnPinch call of a pinch and cleared only in OnPress, on a release that
    /// leaves fewer than two touches.
    /// </summary>
    private bool _isRunningPinch;
    /// <summary>
    /// Set by the first OnDrag call of a drag and cleared in OnDragEnd.
    /// </summary>
    private bool _isRunningDrag;
    private bool _isPressing;

    /// <summary>
    /// Finger distance when the current pinch started, used as the divisor for every pinch ratio.
    /// </summary>
    private float _initialDistanceOfPinch;

    /// <summary>
    /// Each delegate starts as an empty lambda that outside code cannot remove, so invoking it
    /// needs no null check and does nothing when no one subscribes.
    /// </summary>
    private Action<bool> _pressAction = (a) => { };
    private Action _pressStartAction = () => { };
    private Action _pressEndAction = () => { };
    private Action<bool> _selectAction = (a) => { };
    private Action _clickAction = () => { };
    private Action _doubleClickAction = () => { };
    private Action _dragStartAction = () => { };
    private Action _dragEndAction = () => { };
    private Action<Vector2> _dragAction = (a) => { };
    private Action<GameObject> _dragOverAction = (a) => { };
    private Action<GameObject> _dragOutAction = (a) => { };
    private Action<float> _pinchAction = (a) => { };
    private Action _pinchStartAction = () => { };
    private Action _pinchEndAction = () => { };
    private Action<bool> _hoverAction = (a) => { };
    private Action<float> _scrollAction = (a) => { };
    private Action<KeyCode> _keyAction = (a) => { };
    private Action<GameObject> _dropAction = (a) => { };
    private Action<string> _inputAction = (a) => { };
    private Action<bool> _tooltipAction = (a) => { };
    private Action _submitAction = () => { };

    // プロパティ

    public event Action<bool> onPress
    {
        // These accessors let each event add to and remove from its pre-filled private delegate
        // instead of the default event storage.
        add { _pressAction += value; }
        remove { _pressAction -= value; }
    }

    public event Action onPressStart
    {
        add { _pressStartAction += value; }
        remove { _pressStartAction -= value; }
    }

    public event Action onPressEnd
    {
        add { _pressEndAction += value; }
        remove { _pressEndAction -= value; }
    }

    public event Action<bool> onSelect
    {
        add { _selectAction += value; }
        remove { _selectAction -= value; }
    }

    public event Action onClick
    {
        add { _clickAction += value; }
        remove { _clickAction -= value; }
    }

    public event Action onDoubleClick
    {
        add { _doubleClickAction += value; }
        remove { _doubleClickAction -= value; }
    }

    public event Action onDragStart
    {
        add { _dragStartAction += value; }
        remove { _dragStartAction -= value; }
    }

    public event Action onDragEnd
    {
        add { _dragEndAction += value; }
        remove { _dragEndAction -= value; }
    }

    public event Action<Vector2> onDrag
    {
        add { _dragAction += value; }
        remove { _dragAction -= value; }
    }

    public event Action<GameObject> onDragOver
    {
        add { _dragOverAction += value; }
        remove { _dragOverAction -= value; }
    }

    public event Action<GameObject> onDragOut
    {
        add { _dragOutAction += value; }
        remove { _dragOutAction -= value; }
    }

    public event Action<float> onPinch
    {
        add { _pinchAction += value; }
        remove { _pinchAction -= value; }
    }

    public event Action onPinchStart
    {
        add { _pinchStartAction += value; }
        remove { _pinchStartAction -= value; }
    }

    public event Action onPinchEnd
    {
        add { _pinchEndAction += value; }
        remove { _pinchEndAction -= value; }
    }

    public event Action<bool> onHover
    {
        add { _hoverAction += value; }
        remove { _hoverAction -= value; }
    }

    public event Action<float> onScroll
    {
        add { _scrollAction += value; }
        remove { _scrollAction -= value; }
    }

    public event Action<KeyCode> onKey
    {
        add { _keyAction += value; }
        remove { _keyAction -= value; }
    }

    public event Action<GameObject> onDrop
    {
        add { _dropAction += value; }
        remove { _dropAction -= value; }
    }

    public event Action<string> onInput
    {
        add { _inputAction += value; }
        remove { _inputAction -= value; }
    }

    public event Action<bool> onTooltip
    {
        add { _tooltipAction += value; }
        remove { _tooltipAction -= value; }
    }

    public event Action onSubmit
    {
        add { _submitAction += value; }
        remove { _submitAction -= value; }
    }

    /// <summary>
    /// スケールされているか
    /// </summary>
    public bool IsRunningPinch { get { return _isRunningPinch; } }

    /// <summary>
    /// ドラッグしているか
    /// </summary>
    public bool IsRunningDrag { get { return _isRunningDrag; } }

    /// <summary>
    /// 押しているか
    /// </summary>
    public bool IsPressing { get { return _isPressing; } }

    private void Awake()
    {
        // Any instance other than the one SingletonMonoBehaviour reports as Instance destroys its
        // whole GameObject and returns before registering itself.
        if (this != SingletonMonoBehaviour<FallThroughCatcher>.Instance)
        {
            Destroy(gameObject);
            return;
        }
        UICamera.fallThrough = this.gameObject;
    }

    private void OnPress(bool pressed)
    {
        // The flag is set before the handlers run, so they can read the new IsPressing value.
        _isPressing = pressed;
        // onPress fires on both press and release, then exactly one of onPressStart or onPressEnd
        // follows.
        _pressAction(pressed);
        if (pressed)
        {
            _pressStartAction();
        }
        else
        {
            _pressEndAction();
            // Lifting one of two fingers ends the pinch here. Without this, _isRunningPinch would
            // stay set and the next two-finger drag would keep the old starting distance.
            if (_isRunningPinch && UICamera.touchCount < 2)
            {
                _isRunningPinch = false;
                _pinchEndAction();
            }
        }
    }

    private void OnSelect(bool selected)
    {
        _selectAction(selected);
    }

    private void OnClick()
    {
        _clickAction();
    }

    private void OnDoubleClick()
    {
        _doubleClickAction();
    }

    private void OnDragStart()
    {
        _dragStartAction();
    }

    private void OnDragEnd()
    {
        // Only the drag flag is reset here, because the pinch flag is cleared in OnPress.
        _isRunningDrag = false;
        _dragEndAction();
    }

    private void OnDragOver(GameObject draggedObject)
    {
        _dragOverAction(draggedObject);
    }

    private void OnDragOut(GameObject draggedObject)
    {
        _dragOutAction(draggedObject);
    }

    private void OnDrag(Vector2 delta)
    {
        // The first drag event of a gesture only sets the flag and its delta is dropped, so onDrag
        // and onPinch start from the second event.
        if (!_isRunningDrag)
        {
            _isRunningDrag = true;
            return;
        }
        // With two or more touches the delta is not forwarded, and the pinch ratio is reported
        // instead.
        if (UICamera.touchCount >= 2)
        {
            OnPinch();
        }
        else
        {
            _dragAction(delta);
        }
    }

    private void OnPinch()
    {
        var touch1 = UICamera.GetTouch(0, false);
        var touch2 = UICamera.GetTouch(1, false);
        if (!_isRunningPinch)
        {
            _isRunningPinch = true;
            // Taken once per pinch, and every later ratio is measured against it.
            _initialDistanceOfPinch = Vector2.Distance(touch1.pos, touch2.pos);
            _pinchStartAction();
        }
        var currentDistanceOfPinch = Vector2.Distance(touch1.pos, touch2.pos);
        // Example: fingers 200 px apart at the start and 300 px apart now give 1.5, while 100 px
        // now gives 0.5.
        var scaleRate = currentDistanceOfPinch / _initialDistanceOfPinch;
        _pinchAction(scaleRate);
    }

    private void OnHover(bool isOver)
    {
        _hoverAction(isOver);
    }

    private void OnScroll(float delta)
    {
        _scrollAction(delta);
    }

    private void OnKey(KeyCode key)
    {
        _keyAction(key);
    }

    private void OnDrop(GameObject go)
    {
        _dropAction(go);
    }

    private void OnInput(string text)
    {
        _inputAction(text);
    }

    private void OnSubmit()
    {
        _submitAction();
    }

    private void OnTooltip(bool show)
    {
        _tooltipAction(show);
    }
}
