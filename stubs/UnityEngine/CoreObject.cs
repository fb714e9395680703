// Stands in for UnityEngine.Object (Unity's null, Instantiate, Destroy, Find), ScriptableObject and the script attributes.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        internal Object Copy() => (Object)MemberwiseClone();

        /// <summary>
        /// A null original throws NullReferenceException from Engine.Clone in this stub, where
        /// Unity throws ArgumentException.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);
        public static Object Instantiate(Object original) => Engine.Clone(original);

        // At the end of the frame, or t seconds later.
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj) Engine.destroyQueue.Add((obj, Engine.Now + t));
        }

        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        /// <summary>
        /// An Object that is neither GameObject nor Component throws InvalidCastException here, and
        /// a child GameObject is marked too, unlike Unity.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) =>
            (target as GameObject ?? ((Component)target).gameObject).keep = true;

        public static Object FindObjectOfType(Type type) => Engine.Live(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live(typeof(T)).Cast<T>().ToArray();
    }

    public class ScriptableObject : Object { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute
    {
        public Type type { get; }
        public RequireComponent(Type type) { this.type = type; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MultilineAttribute : Attribute { }
}
