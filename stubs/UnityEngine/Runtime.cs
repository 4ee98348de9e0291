// Stand-in for the rest of the Unity runtime that the game calls: PlayerPrefs (kept in a file
// between starts, as on a phone), Application, Debug, Screen, audio, rendering assets and the
// inspector attributes. Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        internal static void Load(string path)
        {
            file = path;
            values = new Dictionary<string, object>();
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] part = line.Split('\t');
                if (part.Length != 3) continue;
                string key = Uri.UnescapeDataString(part[1]), value = Uri.UnescapeDataString(part[2]);
                values[key] = part[0] == "i" ? int.Parse(value) : part[0] == "f" ? float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : (object)value;
            }
        }

        static void Save()
        {
            if (file == null) return;
            File.WriteAllLines(file, values.Select(kv =>
                (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" +
                Uri.EscapeDataString(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture))));
        }

        /// <summary>
        /// Each set and each DeleteKey rewrites the file at once; Unity keeps changes in memory
        /// until PlayerPrefs.Save or a normal quit.
        /// </summary>
        static void Set(string key, object value) { values[key] = value; Save(); }
        static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        public static string GetString(string key) => Get(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static int GetInt(string key) => Get(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            values.Remove(key);
            Save();
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>Set by the host: the phone's connection.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// A fixed value here; Unity returns the bundle identifier from the player settings.
        /// </summary>
        public static string identifier => "com.example.parkinggame";

        /// <summary>
        /// Only prints the address; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Engine.Print("OpenURL: " + url);

        public static void Quit()
        {
            // Nothing closes here: the call is printed and flagged for the host, while Unity ends
            // the player.
            Engine.Print("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(Convert.ToString(message));
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public class Sprite : Object { }

    public class Font : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : default;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class Animator : Behaviour { }

    public class AudioSource : Behaviour { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
