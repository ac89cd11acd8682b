// Stand-in for the Unity 4 engine's GameObject: components, activation, messages and Find over the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _isAsset;
        internal bool _dontDestroyOnLoad;
        private readonly Transform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        // A new object is a scene root unless the engine builds an asset (a prefab) or a copy.
        internal GameObject(string name, bool sceneRoot)
        {
            this.name = name;
            _isAsset = UnityHost.BuildingAssets > 0;
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            if (sceneRoot && !_isAsset) UnityHost.AddRoot(this);
        }

        public Transform transform { get { return _transform; } }
        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); }
        }

        // Active in the scene: scripts run (an asset never is).
        internal bool Live { get { return !_isAsset && !_destroyed && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = Live;
            _activeSelf = value;
            Lifecycle.Changed(this, was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c._gameObject = this;
            Serialization.Normalize(c);
            _components.Add(c);
            if (Live) Lifecycle.Wake(c);
            return c;
        }

        /// <summary>
        /// Unity 4 requires T to be a Component here, but this stub takes any T, so an interface
        /// type can be asked for and gives the first live component that implements it.
        /// </summary>
        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in _components)
                if (type.IsInstanceOfType(c) && !c._destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in _components)
                if (c is T && !c._destroyed) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        public Component GetComponentInChildren(Type type)
        {
            if (!activeInHierarchy) return null;
            var c = GetComponent(type);
            if (c != null) return c;
            foreach (var child in _transform._children)
            {
                c = child.gameObject.GetComponentInChildren(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (var child in go._transform._children) Collect(child.gameObject, includeInactive, list);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (Lifecycle.Send(this, methodName, value) == 0) Lifecycle.NoReceiver(this, methodName, options);
        }

        public void SendMessageUpwards(string methodName, object value)
        {
            SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            int n = 0;
            for (var t = _transform; t != null; t = t._parent)
                if (t.gameObject.activeInHierarchy) n += Lifecycle.Send(t.gameObject, methodName, value);
            if (n == 0) Lifecycle.NoReceiver(this, methodName, options);
        }

        // Active scene objects by name, or by a path "a/b/c" (a leading '/' starts at a root).
        public static GameObject Find(string name)
        {
            var parts = name.TrimStart('/').Split('/');
            foreach (var root in UnityHost.Roots)
            {
                var found = name.StartsWith("/") ? Match(root, parts, 0) : Search(root, parts);
                if (found != null) return found;
            }
            return null;
        }

        private static GameObject Search(GameObject go, string[] parts)
        {
            if (!go.activeInHierarchy) return null;
            var found = Match(go, parts, 0);
            if (found != null) return found;
            foreach (var child in go._transform._children)
            {
                found = Search(child.gameObject, parts);
                if (found != null) return found;
            }
            return null;
        }

        private static GameObject Match(GameObject go, string[] parts, int i)
        {
            if (!go.activeInHierarchy || go.name != parts[i]) return null;
            if (i == parts.Length - 1) return go;
            foreach (var child in go._transform._children)
            {
                var found = Match(child.gameObject, parts, i + 1);
                if (found != null) return found;
            }
            return null;
        }
    }
}
