// Stand-in for the Unity engine (UnityEngine): plain working members that the game's scripts call; not Unity's code.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>Log lines go to stderr; set Quiet to silence every log line (exceptions included).</summary>
    public static class Debug
    {
        public static bool Quiet;

        private static void Write(string prefix, object message)
        {
            if (Quiet) return;
            Console.Error.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }

        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android,
        LinuxPlayer,
        LinuxEditor,
        WebGLPlayer
    }

    public enum SystemLanguage
    {
        English,
        Russian,
        Spanish,
        Portuguese,
        French,
        German,
        Italian,
        Unknown
    }

    public static class Application
    {
        /// <summary>
        /// Fixed values: platform is always LinuxPlayer and systemLanguage always English, unlike
        /// Unity, which reports the running platform and the OS language.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static SystemLanguage systemLanguage => SystemLanguage.English;

        public static bool isPlaying => true;

        /// <summary>SPADES_DATA_PATH, or a folder in the temp directory.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("SPADES_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "spades-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Opens nothing; the last address asked for is kept.</summary>
        public static string openedURL { get; private set; }

        public static void OpenURL(string url)
        {
            openedURL = url;
        }

        /// <summary>Ends the frame loop; active behaviours get OnApplicationQuit, then PlayerPrefs are saved.</summary>
        public static void Quit()
        {
            Engine.IsQuitting = true;
            Engine.SendToActive("OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1280 by 720, unlike Unity, which reports the current window or display size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string deviceModel => "StandIn PC";

        /// <summary>A generated id, kept in PlayerPrefs so it stays the same between runs.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                const string key = "StandIn.deviceUniqueIdentifier";
                var id = PlayerPrefs.GetString(key, "");
                if (id.Length == 0)
                {
                    id = Guid.NewGuid().ToString("N");
                    PlayerPrefs.SetString(key, id);
                    PlayerPrefs.Save();
                }
                return id;
            }
        }
    }

    public sealed class Camera : Behaviour
    {
        private static Camera mainCamera;

        public float fieldOfView { get; set; } = 60f;

        public static Camera main
        {
            get
            {
                // A tagged camera is created when none is cached, so main is never null here;
                // Unity returns the first enabled camera tagged MainCamera, or null when there is
                // none.
                if (mainCamera == null)
                {
                    var go = new GameObject("Main Camera") { tag = "MainCamera" };
                    mainCamera = go.AddComponent<Camera>();
                }
                return mainCamera;
            }
        }

        internal static void ResetMain() => mainCamera = null;
    }

    public sealed class Canvas : Behaviour { }
}
