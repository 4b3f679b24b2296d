// Stand-in for UnityEngine's value types and static services (not Unity's code): vectors, colours,
// Mathf, Random, Time, Input, Application, PlayerPrefs (in a file), Debug, JsonUtility and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        /// <summary>
        /// Components are printed with the runtime's default float formatting, and Vector3 and
        /// Color do the same; Unity rounds each component to a fixed count of decimals, so logged
        /// values read differently.
        /// </summary>
        public override string ToString() => "(" + x + ", " + y + ")";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color white => new Color(1, 1, 1, 1);
        public static Color grey => new Color(0.5f, 0.5f, 0.5f, 1);
        public override string ToString() => "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class RectOffset { public int left, right, top, bottom; }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int i) => Math.Abs(i);
        public static float Tan(float f) => (float)Math.Tan(f);
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, and seeded with 0 again by Reset, so every run draws the same numbers;
        /// Unity's generator starts from a varying seed.
        /// </summary>
        static System.Random rng = new System.Random(0);
        internal static void Reset() => rng = new System.Random(0);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)(rng.Next() / (double)(int.MaxValue - 1)) * (max - min);   // max included
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale = 1f;
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }

        internal static void Reset() { time = 0; deltaTime = 0; timeScale = 1f; timeSinceLevelLoad = 0; frameCount = 0; }

        internal static void Advance(float frame)
        {
            deltaTime = frame * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            frameCount++;
        }
    }

    public enum KeyCode { None = 0, Escape = 27, N = 110, R = 114 }

    public static class Input
    {
        public static int touchCount { get; private set; }
        public static Vector3 acceleration;
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), queued = new HashSet<KeyCode>();
        static int queuedTouches = -1;

        /// The host's input: a key pressed for one frame (down this frame, up the next), touches for one frame.
        public static void PressKey(KeyCode key) => queued.Add(key);
        public static void Touch(int count) => queuedTouches = count;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        internal static void Reset() { down.Clear(); up.Clear(); queued.Clear(); touchCount = 0; queuedTouches = -1; acceleration = Vector3.zero; }

        internal static void BeginFrame()
        {
            up.Clear();
            up.UnionWith(down);
            down.Clear();
            down.UnionWith(queued);
            queued.Clear();
            touchCount = queuedTouches >= 0 ? queuedTouches : 0;
            queuedTouches = -1;
        }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// The phone's language: a setting of the host.
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>
        /// Unity ends the player; here it only sends OnApplicationQuit to active, enabled
        /// behaviours, reports the quit and sets Engine.QuitRequested, which ends Engine.Run's
        /// loop.
        /// </summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Engine.Behaviours()) if (mb.isActiveAndEnabled) Engine.Call(mb, "OnApplicationQuit");
            Engine.Report("[app] quit");
            Engine.QuitRequested = true;
        }

        /// <summary>
        /// The URL is only reported; Unity opens it in the device's browser.
        /// </summary>
        public static void OpenURL(string url) => Engine.Report("[app] open URL " + url);
    }

    public static class QualitySettings { public static int vSyncCount; }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size; Unity reports the real screen's pixels.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Debug
    {
        /// <summary>
        /// Written only when Engine.Verbose is set, and never added to Engine.Log; Unity's
        /// Debug.Log always reaches the console.
        /// </summary>
        public static void Log(object message) { if (Engine.Verbose) Engine.Output?.Invoke("[log] " + message); }
    }

    /// PlayerPrefs kept in a JSON file whose path the host sets; every change is written at once.
    public static class PlayerPrefs
    {
        public static string FilePath = "playerprefs.json";
        static Dictionary<string, object> values = new Dictionary<string, object>();

        internal static void Load()
        {
            values = File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, object>()
                : new Dictionary<string, object>();
        }

        static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetInt(string key, int value) { values[key] = (long)value; Save(); }
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is long l ? (int)l : defaultValue;
        public static void SetString(string key, string value) { values[key] = value; Save(); }
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
    }

    /// Unity's JsonUtility: public and [SerializeField] fields; enums by name or number.
    public static class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<System.Reflection.MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<System.Reflection.MemberInfo> list = new List<System.Reflection.MemberInfo>();
                foreach (var f in objectType.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                    if (!f.IsNotSerialized && (f.IsPublic || Attribute.IsDefined(f, typeof(SerializeField))) && !typeof(Object).IsAssignableFrom(f.FieldType)
                        && f.DeclaringType.Assembly != typeof(Object).Assembly && !(f.FieldType.Namespace ?? "").StartsWith("DG.", StringComparison.Ordinal))
                        list.Add(f);
                return list;
            }

            protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            Converters = { new StringEnumConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        /// <summary>
        /// The StringEnumConverter writes enums as names; Unity's JsonUtility writes them as
        /// numbers.
        /// </summary>
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite, settings);
            Serialization.FillDefaults(objectToOverwrite);
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
