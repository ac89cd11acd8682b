// Stand-in for the Unity 4 engine's Transform: the hierarchy and local values, world values composed through the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        internal Transform()
        {
        }

        internal void SetLocal(Vector3 position, Quaternion rotation, Vector3 scale)
        {
            _localPosition = position;
            _localRotation = rotation;
            _localScale = scale;
        }

        // Re-parenting keeps the local values; it activates or deactivates the object as its new parent is.
        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (ReferenceEquals(value, _parent)) return;
                for (var t = value; t != null; t = t._parent)
                    if (ReferenceEquals(t, this)) throw new InvalidOperationException("Cannot make a transform its own descendant.");
                var go = gameObject;
                bool was = go.Live;
                if (_parent != null) _parent._children.RemoveAll(t => ReferenceEquals(t, this));
                else UnityHost.RemoveRoot(go);
                _parent = value;
                if (value != null) value._children.Add(this);
                else if (!go._isAsset) UnityHost.AddRoot(go);
                Lifecycle.Changed(go, was);
            }
        }

        public Transform root
        {
            get
            {
                var t = this;
                while (t._parent != null) t = t._parent;
                return t;
            }
        }

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            var r = _localRotation * Vector3.Scale(_localScale, p) + _localPosition;
            return _parent == null ? r : _parent.TransformPoint(r);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent != null) p = _parent.InverseTransformPoint(p);
            var q = Quaternion.Inverse(_localRotation) * (p - _localPosition);
            return new Vector3(Div(q.x, _localScale.x), Div(q.y, _localScale.y), Div(q.z, _localScale.z));
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public int childCount { get { return _children.Count; } }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToArray().GetEnumerator();
        }
    }
}
