// Not Unity's API: the host side of the Unity 4 engine stand-in. The host (or a test) runs frames with Tick,
// sets the input of the next frame, points Resources at a folder and reads Application.Quit's flag.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class UnityHost
    {
        private sealed class Invocation
        {
            public MonoBehaviour Owner;
            public string Name;
            public float Time;
            public float Rate;
            public bool Cancelled;
        }

        private static readonly List<GameObject> s_roots = new List<GameObject>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<Invocation> s_invokes = new List<Invocation>();
        private static readonly List<Object> s_destroys = new List<Object>();
        internal static int BuildingAssets;

        static UnityHost()
        {
            DataRoot = Path.Combine(Path.GetTempPath(), "unity-standin");
            Platform = RuntimePlatform.Android;
            Errors = new List<string>();
        }

        // The folder Resources.Load reads (Unity's Assets/Resources).
        public static string ResourcesRoot { get; set; }
        // The folder under which Application.persistentDataPath and temporaryCachePath lie.
        public static string DataRoot { get; set; }
        public static RuntimePlatform Platform { get; set; }
        // Raised by Application.Quit.
        public static bool QuitRequested { get; set; }
        // Every Debug.LogError and script exception since the last Reset.
        public static List<string> Errors { get; private set; }

        // The root objects of the scene, in creation order.
        public static GameObject[] Roots { get { return s_roots.ToArray(); } }

        // Input for the next frame only.
        public static void PressKey(KeyCode key)
        {
            Input.Keys.Add(key);
        }

        public static void AddTouch(Vector2 position, TouchPhase phase, Vector2 deltaPosition)
        {
            Input.Touches.Add(new Touch(position, deltaPosition, phase));
        }

        // One frame: Start for new scripts, Update, invokes, coroutines, LateUpdate, end-of-frame coroutines,
        // deferred destroys; then the frame's input is cleared.
        public static void Tick(float seconds)
        {
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += seconds;
            foreach (var c in Scripts())
                if (!c._started && Alive(c))
                {
                    c._started = true;
                    Lifecycle.Call(c, "Start");
                }
            foreach (var c in Scripts())
                if (c._started && Alive(c)) Lifecycle.Call(c, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (var c in Scripts())
                if (c._started && Alive(c)) Lifecycle.Call(c, "LateUpdate");
            RunCoroutines(true);
            var due = s_destroys.ToArray();
            s_destroys.Clear();
            foreach (var obj in due) Object.DestroyNow(obj);
            Input.Keys.Clear();
            Input.Touches.Clear();
        }

        // An empty scene, time, input and caches (for tests).
        public static void Reset()
        {
            foreach (var root in s_roots) MarkDestroyed(root);
            s_roots.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroys.Clear();
            Time.frameCount = 0;
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0f;
            Time.timeScale = 1f;
            Input.Keys.Clear();
            Input.Touches.Clear();
            Resources.Reset();
            QuitRequested = false;
            Errors.Clear();
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (var c in go._components) c._destroyed = true;
            foreach (var child in go.transform._children) MarkDestroyed(child.gameObject);
            go._destroyed = true;
        }

        private static bool Alive(Component c)
        {
            return !c._destroyed && c._gameObject.Live && c.IsEnabled;
        }

        private static List<Component> Scripts()
        {
            var list = new List<Component>();
            foreach (var root in s_roots.ToArray()) Collect(root, list);
            return list;
        }

        private static void Collect(GameObject go, List<Component> list)
        {
            if (!go.Live) return;
            foreach (var c in go._components)
                if (!(c is Transform) && c._awoken && c.IsEnabled) list.Add(c);
            foreach (var child in go.transform._children) Collect(child.gameObject, list);
        }

        internal static void AddRoot(GameObject go)
        {
            if (!s_roots.Exists(r => ReferenceEquals(r, go))) s_roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            s_roots.RemoveAll(r => ReferenceEquals(r, go));
        }

        internal static void QueueDestroy(Object obj)
        {
            s_destroys.Add(obj);
        }

        internal static void StartCoroutine(Coroutine co)
        {
            s_coroutines.Add(co);
            co.Step();
            if (co.Done) s_coroutines.Remove(co);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in s_coroutines.ToArray())
                if (co.Ready(endOfFrame)) co.Step();
            s_coroutines.RemoveAll(co => co.Done);
        }

        // Stops the coroutines of a script (its object was deactivated); destroyed, its invokes end too.
        internal static void StopAll(MonoBehaviour owner, bool destroyed)
        {
            if ((object)owner == null) return;
            foreach (var co in s_coroutines)
                if (ReferenceEquals(co.Owner, owner)) co.Done = true;
            if (destroyed) CancelInvoke(owner, null);
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate)
        {
            s_invokes.Add(new Invocation { Owner = owner, Name = name, Time = Time.time + delay, Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (var inv in s_invokes)
                if (ReferenceEquals(inv.Owner, owner) && (name == null || inv.Name == name)) inv.Cancelled = true;
            s_invokes.RemoveAll(inv => inv.Cancelled);
        }

        private static void RunInvokes()
        {
            foreach (var inv in s_invokes.ToArray())
            {
                if (inv.Cancelled || Time.time < inv.Time) continue;
                if (inv.Rate > 0f) inv.Time += inv.Rate;
                else inv.Cancelled = true;
                var m = Lifecycle.Find(inv.Owner.GetType(), inv.Name);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.Owner.GetType().Name + "." + inv.Name + " couldn't be called.");
                else Lifecycle.Invoke(m, inv.Owner, null);
            }
            s_invokes.RemoveAll(inv => inv.Cancelled);
        }
    }
}
