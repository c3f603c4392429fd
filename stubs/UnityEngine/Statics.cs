// Stand-in for Unity's static services (UnityEngine, UnityEngine.SceneManagement), written for this project:
// Time, Input, Application, Screen, Debug, JsonUtility and SceneManager. The host sets time and input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// In this stub every frame lasts exactly 1/60 s, so deltaTime and unscaledDeltaTime are
        /// constants, whereas Unity measures each frame.
        /// </summary>
        internal const float FrameTime = 1f / 60f;
        internal static double scaledTime;
        internal static double realTime;

        public static float timeScale = 1f;
        public static int frameCount { get; internal set; }
        public static float time => (float)scaledTime;
        public static float realtimeSinceStartup => (float)realTime;
        public static float unscaledDeltaTime => FrameTime;
        public static float deltaTime => FrameTime * timeScale;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        internal static bool mouseHeld;
        internal static int escapeFrame = -1;

        /// <summary>
        /// In this stub only button 0 can read as held, whereas Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;

        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && escapeFrame == Time.frameCount;

        public static bool GetKeyDown(string name) => name == "escape" && GetKeyDown(KeyCode.Escape);
    }

    public enum SystemLanguage
    {
        ChineseSimplified,
        English,
        Korean,
        Romanian
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        // From the LANG environment variable: ko, ro and zh, else English.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                if (lang.StartsWith("ko"))
                {
                    return SystemLanguage.Korean;
                }
                if (lang.StartsWith("ro"))
                {
                    return SystemLanguage.Romanian;
                }
                return lang.StartsWith("zh") ? SystemLanguage.ChineseSimplified : SystemLanguage.English;
            }
        }

        public static void Quit() => Host.QuitRequested = true;

        public static void OpenURL(string url) => Host.Report("url: " + url);
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;

        /// <summary>
        /// This stub ignores its arguments, so width and height stay 1080 by 1920, whereas Unity
        /// changes the resolution.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
    }

    public static class JsonUtility
    {
        // Fills the public and [SerializeField] fields named in the JSON; arrays and nested objects are replaced.
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ContractResolver = new FieldResolver()
        };

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite, Settings);
        }

        private class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    .Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Happens at the end of the frame: every object but the DontDestroyOnLoad ones goes, the builder runs.
        public static void LoadScene(int sceneBuildIndex) => Host.PendingScene = sceneBuildIndex;
    }
}
