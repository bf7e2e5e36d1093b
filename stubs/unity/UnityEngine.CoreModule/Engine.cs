// Stand-in for Unity's engine services (Debug, Time, Application, Screen, Input, PlayerPrefs,
// Resources, settings and system info, JsonUtility, scenes). Application.OpenURL stays an engine
// call (extern), as in the game, until the ClientTools patch gives it a body.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception e) => Write(LogType.Exception, e);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));

        static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
            Application.Report(text, type);
        }
    }

    public static class Time
    {
        static readonly Stopwatch Clock = Stopwatch.StartNew();
        static float _last;
        public static float realtimeSinceStartup => (float)Clock.Elapsed.TotalSeconds;
        public static float unscaledTime => realtimeSinceStartup;
        /// <summary>
        /// Unscaled wall-clock time here; Unity's Time.time is scaled by timeScale and fixed for
        /// each frame.
        /// </summary>
        public static float time => realtimeSinceStartup;
        public static int frameCount { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float deltaTime => unscaledDeltaTime * timeScale;
        public static float smoothDeltaTime => deltaTime;
        public static float timeScale { get; set; } = 1;

        internal static void Advance()
        {
            frameCount++;
            float now = realtimeSinceStartup;
            unscaledDeltaTime = now - _last;
            _last = now;
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        // The game folder's data folder: the parent of the Managed folder that holds this assembly.
        public static string dataPath =>
            Path.GetDirectoryName(Path.GetDirectoryName(typeof(Application).Assembly.Location)).Replace('\\', '/');
        public static string persistentDataPath => Path.Combine(dataPath, "..", "persistent");
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static string version => "1.0.0";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static bool isPlaying => true;
        public static bool isFocused => true;
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;

        /// <summary>Opens an address with the system's handler: the engine's own call.</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public static extern void OpenURL(string url);

        public static event Action quitting;
        public static void Quit()
        {
            quitting?.Invoke();
            Console.WriteLine("Application.Quit");
        }

        internal static void Report(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);
    }

    public enum RuntimePlatform { WindowsPlayer = 2, WindowsEditor = 7 }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static bool fullScreen { get; set; }
        public static float dpi => 96;
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, A = 97, J = 106, U = 117 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static bool anyKey => Down.Count > 0;
        public static bool anyKeyDown => Down.Count > 0;
        /// <summary>
        /// True for as long as the host holds the key; Unity's GetKeyDown is true only on the frame
        /// the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);
        public static bool GetKey(KeyCode key) => Down.Contains(key);
        /// <summary>
        /// Always idle here; Unity reads the real mouse and axes.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => false;
        public static float GetAxis(string name) => 0;
        /// <summary>The stand-in's keyboard: the host presses keys for the next frame.</summary>
        public static void Press(params KeyCode[] keys) { Down.Clear(); Down.UnionWith(keys); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        /// <summary>
        /// Writes nothing: values last only for this process, where Unity stores them on disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.Live.OfType<T>().ToArray();
        /// <summary>
        /// Matches a live object by the path's last segment instead of loading from a Resources
        /// folder as Unity does.
        /// </summary>
        public static T Load<T>(string path) where T : Object => Object.Live.OfType<T>().FirstOrDefault(o => o.name == Path.GetFileName(path));
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        public static int GetQualityLevel() => 0;
    }

    public static class SystemInfo
    {
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static string processorType => Environment.ProcessorCount + " cores";
        public static int systemMemorySize => 8192;
        public static string graphicsDeviceName => "stand-in";
        public static int graphicsMemorySize => 1024;
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }

    public static class JsonUtility
    {
        // Public fields by name, as the engine's serializer reads them.
        public static T FromJson<T>(string json) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
        public static object FromJson(string json, Type type) => Newtonsoft.Json.JsonConvert.DeserializeObject(json, type);
        /// <summary>
        /// Newtonsoft also writes public properties; Unity's JsonUtility writes only serializable
        /// fields.
        /// </summary>
        public static string ToJson(object value) => Newtonsoft.Json.JsonConvert.SerializeObject(value);
    }

    public class Camera : Behaviour
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera") ?? FindObjectOfType<Camera>();
        public float orthographicSize { get; set; } = 5;
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public Color backgroundColor { get; set; }
        /// <summary>
        /// Points pass through unchanged; Unity projects between world and screen space.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) => p;
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] sharedMaterials { get => material == null ? new Material[0] : new[] { material }; set => material = value.FirstOrDefault(); }
        public int sortingOrder { get; set; }
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1;
        public void Play(string state) { }
        public void SetTrigger(string name) { }
        public void Rebind() { }
        public void Update(float deltaTime) { }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100;
        public float scaleFactor { get; set; } = 1;
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                    if (t.GetComponent<Canvas>() is Canvas c) root = c;
                return root;
            }
        }
        public bool isRootCanvas => rootCanvas == this;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public sealed class CanvasRenderer : Component
    {
        public bool cull { get; set; }
        public void SetAlpha(float alpha) { }
    }

    public static class RectTransformUtility
    {
        // The stand-in has no projection: screen points are canvas points.
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera camera)
        {
            Vector3 local = rect.InverseTransformPoint(screenPoint);
            return rect.rect.Contains(local);
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera camera, out Vector2 local)
        {
            local = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() => name != null;
    }

    public static class SceneManager
    {
        public static string ActiveScene = "Login";
        public static Scene GetActiveScene() => new Scene { name = ActiveScene };
    }
}

namespace UnityEngine.Rendering
{
    public static class OnDemandRendering
    {
        static int m_RenderFrameInterval = 1;
        public static int renderFrameInterval { get => m_RenderFrameInterval; set => m_RenderFrameInterval = Math.Max(1, value); }
    }
}

namespace UnityEngine.InputSystem
{
    // Stand-in for the input package's keyboard device.
    public class Keyboard
    {
        public static Keyboard current { get; set; }
        public Controls.KeyControl jKey { get; } = new Controls.KeyControl();
        public Controls.KeyControl uKey { get; } = new Controls.KeyControl();
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class KeyControl
    {
        public bool wasPressedThisFrame { get; set; }
        public bool isPressed { get; set; }
    }
}
