// Stands in for Unity's services and data components. Host side: Input.SetAxis/SetKey/joystickNames, the Application and Screen fields, Reset().
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new();
        static T Get<T>(string key, T defaultValue) => prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
        public static void Save() { } // in memory: nothing to write
        public static void Reset() => DeleteAll();
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new();
        static readonly Dictionary<KeyCode, int> held = new(); // key -> frame of its press
        public static string[] joystickNames = { };
        // "-AxisN" reads AxisN inverted, as the game's input settings define; an unknown axis reads 0.
        public static float GetAxis(string axisName) =>
            string.IsNullOrEmpty(axisName) ? 0 : axisName[0] == '-' ? -GetAxis(axisName.Substring(1)) : axes.TryGetValue(axisName, out float v) ? v : 0;
        /// <summary>
        /// Both axis reads return the stored value unsmoothed, whereas Unity smooths GetAxis for
        /// keyboard axes and leaves GetAxisRaw raw. An axis that was never set reads 0 here,
        /// whereas Unity throws an ArgumentException for an axis missing from its input settings.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetKey(KeyCode key) => held.ContainsKey(key);
        public static bool GetKeyDown(KeyCode key) => held.TryGetValue(key, out int f) && f == Time.frameCount;
        public static string[] GetJoystickNames() => (string[])joystickNames.Clone();
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (!pressed) held.Remove(key);
            else if (!held.ContainsKey(key)) held[key] = Time.frameCount + 1;
        }
        public static void Reset() { axes.Clear(); held.Clear(); joystickNames = new string[0]; }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32 }
    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Russian = 30, Spanish = 34, Unknown = 42 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static RuntimePlatform platform;
        public static SystemLanguage systemLanguage;
        public static NetworkReachability internetReachability;
        public static int targetFrameRate;
        public static string version;
        public static bool isEditor => platform is RuntimePlatform.WindowsEditor or RuntimePlatform.OSXEditor or RuntimePlatform.LinuxEditor;
        public static bool isMobilePlatform => platform is RuntimePlatform.Android or RuntimePlatform.IPhonePlayer;
        /// <summary>
        /// Only writes the URL to the log. Unity hands the URL to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        internal static void Log(string message, LogType type) => logMessageReceived?.Invoke(message, "", type);
        static Application() { Reset(); }
        public static void Reset()
        {
            platform = RuntimePlatform.WindowsPlayer; systemLanguage = SystemLanguage.English;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; targetFrameRate = -1; version = "1.0";
        }
    }

    public static class Debug
    {
        static void Write(object message, LogType type)
        {
            string s = (message ?? "Null").ToString();
            Console.Out.WriteLine(s);
            Application.Log(s, type);
        }
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogFormat(string format, params object[] args) => Write(string.Format(format, args), LogType.Log);
        public static void LogError(object message) => Write(message, LogType.Error);
    }

    public struct Resolution { public int width, height, refreshRate; }

    public static class Screen
    {
        static Resolution R(int w, int h) => new() { width = w, height = h, refreshRate = 60 };
        public static Resolution[] resolutions;
        public static Resolution currentResolution;
        public static bool fullScreen;
        public static void SetResolution(int width, int height, bool fullscreen) { currentResolution = R(width, height); fullScreen = fullscreen; }
        static Screen() { Reset(); }
        public static void Reset() { resolutions = new[] { R(1280, 720), R(1920, 1080) }; SetResolution(1920, 1080, true); }
    }

    public static class QualitySettings
    {
        static int level = 5;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, 5); }
        public static void Reset() { level = 5; }
    }

    public static class AudioListener { public static float volume = 1; }

    public static class Cursor { public static bool visible = true; }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new();
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is true;
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        // No physics step: Force and Acceleration act over deltaTime.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force || mode == ForceMode.Impulse) force /= mass;
            velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * Time.deltaTime : force;
        }
    }

    public class Collider : Component { }
    public struct ContactPoint { public Vector3 normal; }
    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts = { };
        public Vector3 impulse;
    }

    public class Renderer : Component { }

    // Unsimulated: particles are born at rateOverTime a second while emitting, kept until Clear.
    public class ParticleSystem : Component
    {
        public float rateOverTime = 10;
        bool playing = true, emission = true;
        int kept;
        float from;
        public bool isEmitting => playing && emission;
        public bool enableEmission { get => emission; set { Keep(); emission = value; } }
        public int particleCount => Math.Min(1000, kept + (isEmitting ? (int)((Time.time - from) * rateOverTime) : 0));
        void Keep() { kept = particleCount; from = Time.time; }
        public void Play() { Keep(); playing = true; }
        public void Stop() { Keep(); playing = false; }
        public void Clear() { kept = 0; from = Time.time; }
    }

    // Public and [SerializeField] fields; no properties, no engine object references.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions plain = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
        };
        static bool Skip(FieldInfo f)
        {
            Type t = f.FieldType, e = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : t;
            return f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || typeof(Object).IsAssignableFrom(e) || f.DeclaringType == typeof(Object);
        }
        static void FieldsOnly(JsonTypeInfo ti)
        {
            if (ti.Kind != JsonTypeInfoKind.Object) return;
            foreach (JsonPropertyInfo p in ti.Properties.ToList())
                if (!(p.AttributeProvider is FieldInfo f) || Skip(f)) ti.Properties.Remove(p);
            for (Type t = ti.Type; t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsDefined(typeof(SerializeField)) && !Skip(f) && f.DeclaringType.Namespace != "UnityEngine")
                    {
                        JsonPropertyInfo p = ti.CreateJsonPropertyInfo(f.FieldType, f.Name);
                        p.Get = f.GetValue;
                        p.Set = f.SetValue;
                        ti.Properties.Add(p);
                    }
        }
        public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), plain);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, plain);
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            foreach (JsonPropertyInfo p in plain.GetTypeInfo(objectToOverwrite.GetType()).Properties)
                if (doc.RootElement.TryGetProperty(p.Name, out JsonElement e)) p.Set(objectToOverwrite, e.Deserialize(p.PropertyType, plain));
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        /// <summary>
        /// Only logs the event name and its key=value pairs, and always returns Ok. Unity's
        /// Analytics sends the event and can return other AnalyticsResult values.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            Debug.Log("Analytics.CustomEvent " + customEventName + " " + string.Join(", ", eventData?.Select(kv => kv.Key + "=" + kv.Value) ?? new string[0]));
            return AnalyticsResult.Ok;
        }
    }
}
