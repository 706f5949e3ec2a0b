// Stand-in for the Unity engine (not Unity's code): clocks, screen, input, logs, resources, player
// preferences, and plain cameras, bodies, colliders and sounds (nothing is drawn, simulated or heard).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's clocks, screen, input, log, resources, player preferences and a few
    /// components with plain static fields and collections that callers set directly.
    /// </summary>
    public static class Time
    {
        public static float time, deltaTime, realtimeSinceStartup;
        public static int frameCount;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 768 here, whereas in Unity these give the real size of the screen or
        /// window.
        /// </summary>
        public static int width = 1280, height = 768;
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public static class Application
    {
        static readonly Dictionary<string, SystemLanguage> codes = new Dictionary<string, SystemLanguage> {
            {"af", SystemLanguage.Afrikaans}, {"ar", SystemLanguage.Arabic}, {"eu", SystemLanguage.Basque},
            {"be", SystemLanguage.Belarusian}, {"bg", SystemLanguage.Bulgarian}, {"ca", SystemLanguage.Catalan},
            {"zh", SystemLanguage.Chinese}, {"cs", SystemLanguage.Czech}, {"da", SystemLanguage.Danish},
            {"nl", SystemLanguage.Dutch}, {"en", SystemLanguage.English}, {"et", SystemLanguage.Estonian},
            {"fo", SystemLanguage.Faroese}, {"fi", SystemLanguage.Finnish}, {"fr", SystemLanguage.French},
            {"de", SystemLanguage.German}, {"el", SystemLanguage.Greek}, {"he", SystemLanguage.Hebrew},
            {"hu", SystemLanguage.Hungarian}, {"is", SystemLanguage.Icelandic}, {"id", SystemLanguage.Indonesian},
            {"it", SystemLanguage.Italian}, {"ja", SystemLanguage.Japanese}, {"ko", SystemLanguage.Korean},
            {"lv", SystemLanguage.Latvian}, {"lt", SystemLanguage.Lithuanian}, {"nb", SystemLanguage.Norwegian},
            {"no", SystemLanguage.Norwegian}, {"pl", SystemLanguage.Polish}, {"pt", SystemLanguage.Portuguese},
            {"ro", SystemLanguage.Romanian}, {"ru", SystemLanguage.Russian}, {"sh", SystemLanguage.SerboCroatian},
            {"hr", SystemLanguage.SerboCroatian}, {"sr", SystemLanguage.SerboCroatian}, {"sk", SystemLanguage.Slovak},
            {"sl", SystemLanguage.Slovenian}, {"es", SystemLanguage.Spanish}, {"sv", SystemLanguage.Swedish},
            {"th", SystemLanguage.Thai}, {"tr", SystemLanguage.Turkish}, {"uk", SystemLanguage.Ukrainian},
            {"vi", SystemLanguage.Vietnamese}};

        /// <summary>From the LANG environment variable (fr_FR.UTF-8 is French), English otherwise.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                string code = lang.Split('_', '.', '-')[0].ToLowerInvariant();
                return codes.TryGetValue(code, out var l) ? l : SystemLanguage.English;
            }
        }

        /// <summary>Set by Quit; the example's loop stops on it.</summary>
        public static bool quitRequested;
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        /// <summary>The key counts as pressed during the next frame.</summary>
        public static void PressKey(KeyCode k) { down.Add(k); }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        internal static void EndFrame() { down.Clear(); }
    }

    public static class Debug
    {
        /// <summary>Where the log goes; the console by default.</summary>
        public static TextWriter output = Console.Error;
        public static void Log(object m) { output.WriteLine(m); }
        public static void LogWarning(object m) { output.WriteLine("Warning: " + m); }
        public static void LogError(object m) { output.WriteLine("Error: " + m); }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; private set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public TextAsset(byte[] bytes) { this.bytes = bytes; }
    }

    public static class Resources
    {
        /// <summary>The folder of the text and .bytes resources.</summary>
        public static string root = "Assets/Resources";
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>Makes an asset, such as a prefab, loadable under that path.</summary>
        public static void Register(string path, Object asset) { registered[path] = asset; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out var o)) return type.IsInstanceOfType(o) ? o : null;
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).OrderBy(f => f)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        static string file;

        /// <summary>The file that keeps the values; null keeps them in memory only.</summary>
        public static string path
        {
            get { return file; }
            set
            {
                file = value;
                values = file != null && File.Exists(file)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
                    : new Dictionary<string, JsonElement>();
            }
        }

        public static int GetInt(string key, int d = 0)
        {
            return values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : d;
        }
        public static string GetString(string key, string d = "")
        {
            return values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : d;
        }
        public static void SetInt(string key, int v) { Set(key, v); }
        public static void SetString(string key, string v) { Set(key, v); }
        static void Set(string key, object v)
        {
            values[key] = JsonSerializer.SerializeToElement(v);
            // Each change is written to the file at once, whereas Unity writes its preferences on
            // PlayerPrefs.Save or when the application quits.
            if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(values));
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Neither conversion below reads aspect, unlike in Unity, where it shapes the projection.
        /// </summary>
        public float aspect = 1;
        /// <summary>Orthographic, one unit a pixel, the camera's origin at the middle of the screen.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            return transform.InverseTransformPoint(p) + new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return transform.TransformPoint(p - new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
        }
    }

    /// <summary>No physics runs here: a body only keeps its settings.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public void AddForce(Vector3 f) { }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    /// <summary>Nothing is heard: a source only knows whether it plays.</summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public int plays;
        /// <summary>
        /// isPlaying stays true until Stop, whereas in Unity it turns false once the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; plays++; }
        public void Stop() { isPlaying = false; }
    }
}
