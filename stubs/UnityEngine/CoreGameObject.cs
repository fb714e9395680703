// Stands in for UnityEngine.GameObject, Component, Behaviour and MonoBehaviour (coroutines, Invoke, SendMessage).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        // asset: a loaded prefab, which never wakes; asleep: still being built; keep: DontDestroyOnLoad.
        internal bool active = true, asset, asleep, keep;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (!asset) Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b && !asset)
            {
                Engine.behaviours.Add(b);
                Engine.Refresh(b);
            }
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();

        // This object and those below it, depth first; inactive ones and their children left out unless all.
        internal IEnumerable<GameObject> Tree(bool all) => !all && !active ? Enumerable.Empty<GameObject>()
            : transform.children.SelectMany(t => t.gameObject.Tree(all)).Prepend(this);

        /// <summary>
        /// An undefined tag gives an empty array here; Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        // Calls the method on every script of this object that has it.
        public void SendMessage(string methodName, object value = null)
        {
            // A message nobody handles passes silently here, whereas Unity's default options log
            // an error that it has no receiver.
            foreach (var c in components.OfType<Behaviour>().ToArray())
                if (value == null) Engine.Call(c, methodName); else Engine.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        // awoken: Awake ran; started: Start ran; onEnabled: between OnEnable and OnDisable.
        internal bool awoken, started, onEnabled;

        public bool enabled
        {
            get => _enabled;
            set { _enabled = value; Engine.Refresh(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs to the first yield now, then on after each Update.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Engine.coroutines) if (ReferenceEquals(c.owner, this)) c.done = true;
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.Now + time));
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => ReferenceEquals(i.target, this));
        public void CancelInvoke(string methodName) =>
            Engine.invokes.RemoveAll(i => ReferenceEquals(i.target, this) && i.method == methodName);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // A running coroutine: a stack of iterators, the nested ones on top.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        int _frame;
        double _until;
        Coroutine _waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            _stack.Push(routine);
        }

        // Not in the frame it yielded, and not before its wait is over.
        internal bool Ready => Engine.frame > _frame && Engine.Now >= _until - 1e-6 && (_waitFor == null || _waitFor.done);

        internal void Advance()
        {
            while (!done)
            {
                var top = _stack.Peek();
                if (!top.MoveNext())
                {
                    _stack.Pop();
                    if (_stack.Count == 0) done = true;
                    continue;
                }
                _frame = Engine.frame;
                _until = 0;
                _waitFor = null;
                switch (top.Current)
                {
                    case IEnumerator nested: _stack.Push(nested); continue;
                    case WaitForSeconds wait: _until = Engine.Now + wait.seconds; break;
                    case Coroutine other: _waitFor = other; break;
                }
                return;
            }
        }
    }
}
