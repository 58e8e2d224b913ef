// Stand-in for Unity's static services (Time, Random, Input, Screen, Debug, Application, Resources, Handheld), assets and attributes.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // Fixed frame of EngineHost.FrameTime game seconds.
    public static class Time
    {
        public static float time
        {
            get { return (float)Engine.time; }
        }

        public static float deltaTime
        {
            get { return EngineHost.FrameTime; }
        }

        public static float fixedDeltaTime
        {
            get { return EngineHost.FrameTime; }
        }
    }

    // Random.InitState(seed) makes the sequence repeatable.
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        public static float value
        {
            get { return (float)rng.NextDouble(); }
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
                return minInclusive;
            if (minInclusive > maxExclusive)
                return rng.Next(maxExclusive + 1, minInclusive + 1);
            return rng.Next(minInclusive, maxExclusive);
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Set by EngineHost (MouseDown/MouseDrag/Swipe).
    public static class Input
    {
        internal static Touch[] _touches = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }

        public static int touchCount
        {
            get { return _touches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])_touches.Clone(); }
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static Resolution currentResolution { get; set; } = new Resolution { width = 1080, height = 1920 };
    }

    // Writes to Console unless EngineHost.Quiet, and passes the same text to EngineHost.LogHook.
    public static class Debug
    {
        public static void Log(object message)
        {
            Print(Text(message));
        }

        public static void LogWarning(object message)
        {
            Print("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Print("Error: " + Text(message));
        }

        public static void LogFormat(string format, params object[] args)
        {
            Print(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Print("Exception: " + exception);
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        static void Print(string text)
        {
            if (!EngineHost.Quiet)
                Console.WriteLine(text);
            EngineHost.RaiseLog(text);
        }
    }

    public enum SystemLanguage
    {
        Chinese,
        English,
        French,
        German,
        Italian,
        Japanese,
        Portuguese,
        Russian,
        Spanish,
        Ukrainian,
        Unknown
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    // The stand-in runs as the game's Android device.
    public enum RuntimePlatform
    {
        Android
    }

    // Settable by the host.
    public static class Application
    {
        static string dataPath;

        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                    dataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        public static string version { get; set; } = "1.0.0";
        public static string identifier { get; set; } = "com.example.app";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }
    }

    public static class Resources
    {
        // TextAsset: the first of <app folder>/Resources/<path>.json, .txt or any other extension; other types: null.
        public static T Load<T>(string path) where T : Object
        {
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset)))
                return null;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
                return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*")
                .OrderBy(f => f.EndsWith(".json") ? 0 : f.EndsWith(".txt") ? 1 : 2)
                .ThenBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault();
            if (file == null)
                return null;
            var asset = new TextAsset(File.ReadAllText(file));
            asset.name = Path.GetFileName(path);
            return (T)(Object)asset;
        }

        // Every live GameObject/component of that type, inactive ones included.
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return Engine.FindAll(type);
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Engine.FindAll(typeof(T)).Cast<T>().ToArray();
        }
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public enum FullScreenMovieControlMode
    {
        Full,
        Minimal,
        CancelOnInput,
        Hidden
    }

    public enum FullScreenMovieScalingMode
    {
        None,
        AspectFit,
        AspectFill,
        Fill
    }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("PlayFullScreenMovie: " + path);
            return true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute
    {
    }
}
