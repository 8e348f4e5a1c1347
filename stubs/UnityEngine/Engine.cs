// Stand-in for the Unity engine: the static services the SDK reads (paths, screen, system
// information, logging, resources). The host sets the paths and registers the prefabs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

        /// <summary>Host side: makes a prefab loadable under a path; the builder makes each instance.</summary>
        public static void Register(string path, Func<GameObject> builder)
        {
            prefabs[path] = builder;
        }

        public static Object Load(string path)
        {
            if (!prefabs.TryGetValue(path, out Func<GameObject> builder))
            {
                return null;
            }
            return new GameObject(path, false) { prefabBuilder = builder };
        }
    }

    public static class Application
    {
        /// <summary>
        /// Defaults to the working directory and can be set, unlike Unity, where it is a read-only
        /// folder chosen per platform.
        /// </summary>
        public static string persistentDataPath { get; set; } = Environment.CurrentDirectory;

        public static string streamingAssetsPath { get; set; } = Environment.CurrentDirectory;

        public static string productName { get; set; } = "Game";

        public static string version { get; set; } = "1.0";

        /// <summary>Raised for every URL that the code asks the system to open.</summary>
        public static event Action<string> urlOpened;

        public static event Action<string, string, LogType> logMessageReceived;

        /// <summary>
        /// Opens nothing: it only logs and raises urlOpened, unlike Unity, which hands the URL to
        /// the system.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
            urlOpened?.Invoke(url);
        }

        internal static void RaiseLog(string message, LogType type)
        {
            // The stack trace passed to handlers is always empty here, where Unity passes one.
            logMessageReceived?.Invoke(message, "", type);
        }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public sealed class Logger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        public static Logger unityLogger { get; } = new Logger();

        public static void Log(object message) => Write(message, LogType.Log);

        public static void Log(object message, Object context) => Write(message, LogType.Log);

        public static void LogWarning(object message) => Write(message, LogType.Warning);

        public static void LogWarning(object message, Object context) => Write(message, LogType.Warning);

        public static void LogError(object message) => Write(message, LogType.Error);

        public static void LogError(object message, Object context) => Write(message, LogType.Error);

        private static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            // Only console output obeys logEnabled; handlers still get the message, unlike Unity,
            // where a disabled logger drops it.
            if (unityLogger.logEnabled)
            {
                Console.Error.WriteLine(type + ": " + text);
            }
            Application.RaiseLog(text, type);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed, settable size, unlike Unity, which reports the real screen or window.
        /// </summary>
        public static int width { get; set; } = 1920;

        public static int height { get; set; } = 1080;
    }

    public static class SystemInfo
    {
        public static string deviceModel => Environment.MachineName;

        public static string operatingSystem => Environment.OSVersion.ToString();

        public static string deviceUniqueIdentifier => Environment.MachineName + "-" + Environment.UserName;

        public static string graphicsDeviceName => "None";

        public static string processorType => Environment.Is64BitOperatingSystem ? "x86_64" : "x86";

        public static int processorCount => Environment.ProcessorCount;

        /// <summary>
        /// A fixed 8192, where Unity reports the installed memory in megabytes.
        /// </summary>
        public static int systemMemorySize => 8192;
    }

    public enum KeyCode
    {
        None = 0,
        H = 104
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key)
        {
            // Always false because no keyboard is read, unlike Unity.
            return false;
        }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }
}

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }

        public int height { get; protected set; }
    }

    /// <summary>Keeps its pixels in memory; nothing is drawn.</summary>
    public class Texture2D : Texture
    {
        private Color32[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public void SetPixels32(Color32[] colors)
        {
            pixels = (Color32[])colors.Clone();
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])pixels.Clone();
        }

        public void Apply()
        {
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToArray())
            {
                a();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class RawImage : Behaviour
    {
        public Texture texture { get; set; }
    }
}
