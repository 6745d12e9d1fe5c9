// Stand-in of the Unity engine (Application, Screen, Time, Debug, Input, Physics), written from the project's callers.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        internal static string _persistentDataPath = Path.Combine(Environment.CurrentDirectory, "save");
        internal static string _loadedLevelName = "";
        internal static bool _isLoadingLevel;

        public static event Action quitting;

        public static string persistentDataPath { get { return _persistentDataPath; } }
        public static string streamingAssetsPath { get { return EngineLoop.StreamingAssetsRoot; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static bool runInBackground { get; set; }
        public static string loadedLevelName { get { return _loadedLevelName; } }
        public static bool isLoadingLevel { get { return _isLoadingLevel; } }

        public static RuntimePlatform platform
        {
            get
            {
                // Only desktop player values come back, never editor or mobile ones, where Unity
                // running in the editor reports WindowsEditor or OSXEditor.
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        // No scene is written: the load completes in a later frame (see EngineLoop.CompleteSceneLoad).
        public static AsyncOperation LoadLevelAsync(string levelName) { return EngineLoop.BeginSceneLoad(levelName); }

        // At the end of the frame: OnApplicationQuit to the scene, then the quitting event (the host ends on it).
        public static void Quit() { EngineLoop._quitRequested = true; }

        internal static void RaiseQuitting() { if (quitting != null) quitting(); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; } = -2;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
    }

    public static class Time
    {
        /// <summary>
        /// Each frame is a fixed thirtieth of a second times timeScale, where Unity's deltaTime is
        /// the measured frame time.
        /// </summary>
        internal const float FrameTime = 1f / 30f;
        internal static float _time, _unscaledTime;
        internal static int _frameCount;
        private static float _timeScale = 1f;

        public static float deltaTime { get { return FrameTime * _timeScale; } }
        public static float time { get { return _time; } }
        public static float realtimeSinceStartup { get { return _unscaledTime; } }
        public static int frameCount { get { return _frameCount; } }
        public static float timeScale { get { return _timeScale; } set { _timeScale = value < 0f ? 0f : value; } }
    }

    public static class Debug
    {
        private static void Write(string level, object message)
        {
            Console.Error.WriteLine(level + (message == null ? "Null" : message.ToString()));
        }

        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
    }

    public static class Physics
    {
        // Hits the object the host's tap points at (EngineLoop.TapTarget), when it is active and its layer is in the mask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            GameObject go = EngineLoop.TapTarget;
            // Ray direction and distance are ignored and no collider is needed, where Unity tests
            // the ray against the scene's colliders.
            if (go == null || !go.IsLive || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) return false;
            Vector3 p = go.transform.position;
            hitInfo.transform = go.transform;
            hitInfo.collider = go.GetComponent<Collider>();
            hitInfo.point = p;
            hitInfo.distance = Vector3.Distance(ray.origin, p);
            return true;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, -5); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, -5); }
    }
}
