// Stands in for NGUI's UICamera: the fall-through receiver and the touches, which the host sets.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    public static GameObject fallThrough;
    public static int touchCount;
    static readonly Dictionary<int, MouseOrTouch> _touches = new Dictionary<int, MouseOrTouch>();

    public static MouseOrTouch GetTouch(int id, bool createIfMissing)
    {
        if (!_touches.TryGetValue(id, out var touch) && createIfMissing) _touches[id] = touch = new MouseOrTouch();
        return touch;
    }
}
