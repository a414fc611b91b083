// Stand-in for Unity's static services (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): time, input,
// screen, application, debug log, prefs, resources, vibration, immediate GUI, gizmos, UI widgets and scene loading.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        static float frameDelta;
        internal static bool inFixedStep;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;

        internal static void NewFrame(float dt)
        {
            frameCount++;
            frameDelta = dt * timeScale;
            time += frameDelta;
        }

        internal static void Reset()
        {
            time = 0;
            frameCount = 0;
            timeScale = 1;
        }
    }

    public enum KeyCode
    {
        None = 0, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
    }

    /// <summary>The host sets what is held; a press counts as "down" in the first frame after it.</summary>
    public static class Input
    {
        static readonly Dictionary<object, int> pressed = new Dictionary<object, int>();
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;

        public static bool GetMouseButton(int button) => pressed.ContainsKey(button);
        public static bool GetMouseButtonDown(int button) => pressed.TryGetValue(button, out int f) && f == Time.frameCount;
        public static bool GetKey(KeyCode key) => pressed.ContainsKey(key);
        public static bool GetKeyDown(KeyCode key) => pressed.TryGetValue(key, out int f) && f == Time.frameCount;

        public static void SetMouseButton(int button, bool held) => Set(button, held);
        public static void SetKey(KeyCode key, bool held) => Set(key, held);

        static void Set(object what, bool held)
        {
            if (!held) pressed.Remove(what);
            else if (!pressed.ContainsKey(what)) pressed[what] = Time.frameCount + 1;
        }

        internal static void Reset()
        {
            pressed.Clear();
            touches = new Touch[0];
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 in this stub, where Unity reports the real screen size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string persistentDataPath = ".";
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability = NetworkReachability.NotReachable;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Held only in memory here, so values are lost when the process ends, unlike Unity, which
        /// writes them to disk.
        /// </summary>
        static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        public static string GetString(string key, string defaultValue = "") => strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => strings[key] = value;
        public static void DeleteAll() => strings.Clear();
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>The host registers its prefabs under their Resources paths.</summary>
        public static void Register(string path, Object asset) => assets[path] = asset;
        public static Object Load(string path) => assets.TryGetValue(path, out var a) && a != null ? a : null;
    }

    public static class Handheld
    {
        public static int vibrations { get; private set; }
        /// <summary>
        /// Only counts and logs in this stub, where Unity vibrates the device.
        /// </summary>
        public static void Vibrate()
        {
            vibrations++;
            Debug.Log("Handheld.Vibrate");
        }
    }

    public static class GUILayout
    {
        public static readonly List<string> labels = new List<string>();
        /// <summary>
        /// Records the text in a list instead of drawing a label as Unity does.
        /// </summary>
        public static void Label(string text) => labels.Add(text);
    }

    public static class Gizmos
    {
        public static readonly List<(Vector3 from, Vector3 to)> lines = new List<(Vector3, Vector3)>();
        /// <summary>
        /// Stores each line for tests to read instead of drawing it in the Scene view as Unity
        /// does.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) => lines.Add((from, to));
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour { }

    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1, value;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame, as Unity does.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
    }
}
