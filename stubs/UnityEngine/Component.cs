// Stand-in for the Unity 4 engine's Component, Behaviour and MonoBehaviour (coroutines, Invoke) and the
// life cycle and messages it sends to scripts by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awoken;
        internal bool _onEnabled;
        internal bool _started;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        internal virtual bool IsEnabled { get { return true; } }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _gameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName)
        {
            _gameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            _gameObject.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            _gameObject.SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            _gameObject.SendMessage(methodName, value, options);
        }

        public void SendMessageUpwards(string methodName, object value)
        {
            _gameObject.SendMessageUpwards(methodName, value);
        }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            _gameObject.SendMessageUpwards(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (_gameObject == null || !_gameObject.Live || !_awoken) return;
                if (value) Lifecycle.Enable(this);
                else Lifecycle.Disable(this);
            }
        }

        internal override bool IsEnabled { get { return m_Enabled; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!_gameObject.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            UnityHost.StartCoroutine(co);
            return co;
        }

        public void Invoke(string methodName, float time)
        {
            UnityHost.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            UnityHost.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName)
        {
            UnityHost.CancelInvoke(this, methodName);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always done, with progress 1, in this stub; in Unity both follow the operation as it
        /// runs. A coroutine that yields one here resumes on the next frame.
        /// </summary>
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }

    // A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal float WaitUntil;
        internal int Frame = -1;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Stack.Push(routine);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (Done) return false;
            if (Waiting is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Frame == Time.frameCount) return false;
            if (Waiting is WaitForSeconds) return Time.time >= WaitUntil;
            if (Waiting is WWW) return ((WWW)Waiting).isDone;
            if (Waiting is Coroutine) return ((Coroutine)Waiting).Done;
            if (Waiting is AsyncOperation) return ((AsyncOperation)Waiting).isDone;
            return true;
        }

        // Runs until the next yield; a yielded IEnumerator runs nested at once, its end resumes the parent.
        internal void Step()
        {
            while (Stack.Count > 0)
            {
                var top = Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Done = true;
                    return;
                }
                if (!moved)
                {
                    Stack.Pop();
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator)
                {
                    Stack.Push((IEnumerator)y);
                    continue;
                }
                Waiting = y;
                Frame = Time.frameCount;
                if (y is WaitForSeconds) WaitUntil = Time.time + ((WaitForSeconds)y).Seconds;
                return;
            }
            Done = true;
        }
    }

    // The life cycle: Awake, OnEnable, OnDisable, OnDestroy and messages, called by reflection on the most
    // derived method of that name (private ones too).
    internal static class Lifecycle
    {
        private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<(Type, string), MethodInfo[]> s_messages = new Dictionary<(Type, string), MethodInfo[]>();
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static MethodInfo Find(Type type, string name)
        {
            var key = (type, name);
            MethodInfo m;
            if (s_methods.TryGetValue(key, out m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                foreach (var mi in t.GetMethods(Flags))
                    if (mi.Name == name && mi.GetParameters().Length == 0 && !mi.IsGenericMethodDefinition)
                    {
                        m = mi;
                        break;
                    }
            s_methods[key] = m;
            return m;
        }

        public static bool Has(Component c, string name)
        {
            return Find(c.GetType(), name) != null;
        }

        public static void Call(Component c, string name)
        {
            var m = Find(c.GetType(), name);
            if (m != null) Invoke(m, c, null);
        }

        public static void Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
            }
        }

        public static void Wake(Component c)
        {
            if (!c._awoken)
            {
                c._awoken = true;
                Call(c, "Awake");
            }
            if (c._gameObject.Live && !c._destroyed && c.IsEnabled) Enable(c);
        }

        public static void Enable(Component c)
        {
            if (c._onEnabled) return;
            c._onEnabled = true;
            Call(c, "OnEnable");
        }

        public static void Disable(Component c)
        {
            if (!c._onEnabled) return;
            c._onEnabled = false;
            Call(c, "OnDisable");
        }

        public static void Changed(GameObject go, bool was)
        {
            bool now = go.Live;
            if (!was && now) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        public static void Activate(GameObject go)
        {
            foreach (var c in go._components.ToArray())
            {
                if (!go.Live) return;
                if (!c._destroyed && !(c is Transform)) Wake(c);
            }
            foreach (var child in go.transform._children.ToArray())
                if (go.Live && child.gameObject._activeSelf) Activate(child.gameObject);
        }

        public static void Deactivate(GameObject go)
        {
            foreach (var c in go._components.ToArray())
            {
                Disable(c);
                UnityHost.StopAll(c as MonoBehaviour, false);
            }
            foreach (var child in go.transform._children.ToArray())
                if (child.gameObject._activeSelf) Deactivate(child.gameObject);
        }

        public static void DestroyTree(GameObject go)
        {
            foreach (var c in go._components.ToArray())
            {
                // Only OnDestroy is called here, not OnDisable; in Unity, destroying an enabled
                // script on an active object calls OnDisable before OnDestroy.
                if (c._awoken) Call(c, "OnDestroy");
                c._destroyed = true;
                UnityHost.StopAll(c as MonoBehaviour, true);
            }
            foreach (var child in go.transform._children.ToArray()) DestroyTree(child.gameObject);
            go._destroyed = true;
        }

        // Calls the method on every component of go that has it; returns how many had it.
        public static int Send(GameObject go, string name, object value)
        {
            int n = 0;
            foreach (var c in go._components.ToArray())
            {
                if (c._destroyed) continue;
                var m = Pick(c.GetType(), name, value);
                if (m == null) continue;
                n++;
                var ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                    args = new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
                Invoke(m, c, args);
            }
            return n;
        }

        private static MethodInfo Pick(Type type, string name, object value)
        {
            var key = (type, name);
            MethodInfo[] candidates;
            if (!s_messages.TryGetValue(key, out candidates))
            {
                var list = new List<MethodInfo>();
                for (var t = type; t != null; t = t.BaseType)
                    foreach (var mi in t.GetMethods(Flags))
                        if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) list.Add(mi);
                s_messages[key] = candidates = list.ToArray();
            }
            MethodInfo none = null, one = null;
            foreach (var m in candidates)
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) none = none ?? m;
                else if (value == null || ps[0].ParameterType.IsInstanceOfType(value)) one = one ?? m;
            }
            return value != null ? one ?? none : none ?? one;
        }

        public static void NoReceiver(GameObject go, string name, SendMessageOptions options)
        {
            if (options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
        }
    }
}
