// Stand-in for the Unity engine's services: PlayerPrefs, Resources, Application, Input, Debug, Screen, quality settings and attributes (host for the game's scripts; not Unity's code).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.Rendering;

namespace UnityEngine
{
    // Every key in one JSON file, <persistentDataPath>/PlayerPrefs.json: read on first use, written by Save and Quit.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;

        static string FilePath => Path.Combine(UnityHost.PersistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Prefs => prefs ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out string value) ? value : defaultValue;
        public static void SetString(string key, string value) => Prefs[key] = value;

        public static void Save()
        {
            Directory.CreateDirectory(UnityHost.PersistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }
    }

    // Text assets are files under <app folder>/Resources; sprites and clips are blank placeholders, one per path.
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (loaded.TryGetValue(key, out Object asset)) return asset;
            string name = Path.GetFileName(path);
            if (type == typeof(Sprite) || type == typeof(AudioClip))
                asset = (Object)Activator.CreateInstance(type, true);
            else if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
                string file = Directory.Exists(folder)
                    ? Directory.GetFiles(folder, name + ".*").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name)
                    : null;
                if (file != null) asset = new TextAsset(File.ReadAllBytes(file));
            }
            if (asset == null) return null;
            asset.name = name;
            return loaded[key] = asset;
        }
    }

    public static class Application
    {
        /// <summary>
        /// A fixed string in this stub, unlike Unity, where identifier returns the application's
        /// bundle identifier from the player settings.
        /// </summary>
        public static string identifier => "com.example.game";

        /// <summary>
        /// Only writes the URL to the log in this stub, unlike Unity, which opens it with the
        /// platform's default handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        // Does not exit the process: the host sees UnityHost.HasQuit.
        public static void Quit()
        {
            UnityHost.Send(Hook.OnApplicationQuit);
            PlayerPrefs.Save();
            UnityHost.HasQuit = true;
        }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        // The only key here is the back key (Escape), down for the one frame after UnityHost.PressBack().
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && UnityHost.BackDown;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogError(object message) => Log("Error: " + message);
        public static void LogException(Exception exception) => LogError(exception.ToString().ReplaceLineEndings(" | "));
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes in this stub, unlike Unity, where width and height give the current screen
        /// resolution in pixels.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout { get; set; }
    }

    public enum AnisotropicFiltering { Disable, Enable, ForceEnable }

    public static class QualitySettings
    {
        public static bool softVegetation { get; set; } = true;
        public static int pixelLightCount { get; set; } = 4;
        public static bool realtimeReflectionProbes { get; set; } = true;
        public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
    }

    public static class Graphics
    {
        public static GraphicsTier activeTier { get; set; } = GraphicsTier.Tier3;
    }

    // Inspector and editor attributes: only RequireComponent acts here (in AddComponent).
    public sealed class SerializeField : Attribute { }
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) => type = requiredComponent;
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsTier { Tier1, Tier3 = 2 }
}
