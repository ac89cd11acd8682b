// Stand-in for the rest of the Unity 4 engine the scripts use: Application, Time, Input, Screen, Camera,
// ParticleSystem, colliders, Debug, the enums and the attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Always true in this stub, unlike Unity, which gives false in the editor outside play
        /// mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return UnityHost.Platform; } }
        public static string persistentDataPath { get { return Folder("persistent"); } }
        public static string temporaryCachePath { get { return Folder("cache"); } }

        private static string Folder(string name)
        {
            var dir = Path.Combine(UnityHost.DataRoot, name);
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static void Quit()
        {
            UnityHost.QuitRequested = true;
        }
    }

    public static class Time
    {
        private static float s_timeScale = 1f;

        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = Math.Max(0f, value); }
        }
    }

    public struct Touch
    {
        internal Touch(Vector2 position, Vector2 deltaPosition, TouchPhase phase) : this()
        {
            this.position = position;
            this.deltaPosition = deltaPosition;
            this.phase = phase;
        }

        public Vector2 position { get; private set; }
        public Vector2 deltaPosition { get; private set; }
        public TouchPhase phase { get; private set; }
    }

    // Keys and touches are what the host set for the current frame.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        internal static readonly List<Touch> Touches = new List<Touch>();

        /// <summary>
        /// GetKeyDown reads the same set as GetKey, so it stays true for every frame the host keeps
        /// the key in the set; in Unity it is true only in the frame the key goes down, while
        /// GetKey stays true as long as the key is held.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return Keys.Contains(key); }
        public static bool GetKey(KeyCode key) { return Keys.Contains(key); }
        public static int touchCount { get { return Touches.Count; } }
        public static Touch GetTouch(int index) { return Touches[index]; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size starts at 720 by 1280 and changes only through SetResolution, unlike Unity,
        /// which reports the real window or device size.
        /// </summary>
        private static int s_width = 720, s_height = 1280;

        public static int width { get { return s_width; } }
        public static int height { get { return s_height; } }

        /// <summary>
        /// The fullscreen argument is ignored in this stub.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_width = width;
            s_height = height;
        }
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField] private float m_FarClipPlane = 1000f;
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private bool m_Orthographic;
        [SerializeField] private float m_OrthographicSize = 5f;

        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }

        // The first enabled camera in the active scene.
        public static Camera main
        {
            get
            {
                foreach (var root in UnityHost.Roots)
                    foreach (var cam in root.GetComponentsInChildren<Camera>())
                        if (cam.enabled) return cam;
                return null;
            }
        }

        // A screen point (pixels, z the distance ahead of the camera) in world space.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            float h = m_Orthographic ? m_OrthographicSize : position.z * (float)Math.Tan(m_FieldOfView * Mathf.Deg2Rad / 2f);
            var local = new Vector3((position.x / Screen.width * 2f - 1f) * h * aspect, (position.y / Screen.height * 2f - 1f) * h, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    // Plays for its duration (or until stopped when it loops) from Play.
    public sealed class ParticleSystem : Component
    {
        [SerializeField] private bool m_Loop = true;
        [SerializeField] private float m_Duration = 5f;
        private bool _playing;
        private float _started;

        public bool isPlaying { get { return _playing && (m_Loop || Time.time < _started + m_Duration); } }

        public void Play()
        {
            _playing = true;
            _started = Time.time;
        }

        public void Stop()
        {
            _playing = false;
        }
    }

    public class Collider : Component
    {
        [SerializeField] private bool m_IsTrigger;

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
    }

    public sealed class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Error(message); }
        public static void LogException(Exception exception) { Error(exception); }

        private static void Error(object message)
        {
            UnityHost.Errors.Add(Convert.ToString(message));
            Write("Error: ", message);
        }

        private static void Write(string level, object message)
        {
            Console.Error.WriteLine(level + message);
        }
    }

    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSave = 4,
        NotEditable = 8,
        HideAndDontSave = 13
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
