// Stands in for UnityEngine.Transform: the hierarchy, and world and local position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        // Setting it keeps the world position.
        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
        /// throws a UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index) => children[index];
        // Live and by index, as in Unity: a child destroyed on the way shifts the next one into its place.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < childCount; i++) yield return GetChild(i);
        }

        public Vector3 position
        {
            get => _parent ? _parent.TransformPoint(localPosition) : localPosition;
            set => localPosition = _parent ? _parent.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => _parent ? _parent.rotation * localRotation : localRotation;
            set => localRotation = _parent ? Quaternion.Inverse(_parent.rotation) * value : value;
        }

        public Vector3 lossyScale => _parent ? Vector3.Scale(_parent.lossyScale, localScale) : localScale;

        public Vector3 TransformPoint(Vector3 point)
        {
            var p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return _parent ? _parent.TransformPoint(p) : p;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var p = _parent ? _parent.InverseTransformPoint(point) : point;
            return Vector3.Scale(Quaternion.Inverse(localRotation) * (p - localPosition), Reciprocal(localScale));
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            var rot = rotation;
            Attach(parent);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = _parent ? Vector3.Scale(scale, Reciprocal(_parent.lossyScale)) : scale;
            }
            Engine.Refresh(gameObject);
        }

        internal void Attach(Transform parent)
        {
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
        }

        // A zero scale maps to zero rather than infinity.
        static Vector3 Reciprocal(Vector3 v) => new Vector3(v.x == 0 ? 0 : 1 / v.x, v.y == 0 ? 0 : 1 / v.y, v.z == 0 ? 0 : 1 / v.z);
    }
}
