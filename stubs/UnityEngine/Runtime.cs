// Stand-in for Unity's runtime services: Time, Screen, Application, Debug, Input, PlayerPrefs (a text file),
// Resources (the assets the host registered), SceneManager, and the small types the game names (Font, TextMesh, ...).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static float dpi = 96;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        public static void OpenURL(string url) { Engine.Report("url " + url); }

        public static void Quit()
        {
            Engine.QuitRequested = true;
            Engine.Report("quit");
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Report("log " + message); }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseDown, mouseUp;
        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>Host side: the key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        /// <summary>Host side: the pointer goes down at a screen pixel during the next frame.</summary>
        public static void PressPointer(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            mouseDown = true;
        }

        /// <summary>Host side: the pointer goes up during the next frame.</summary>
        public static void ReleasePointer() { mouseUp = true; }

        internal static void Clear()
        {
            keysDown.Clear();
            mouseDown = mouseUp = false;
        }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private static string file;

        /// <summary>Host side: reads the prefs kept in the file, which Save writes back.</summary>
        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { values[key] = value; }

        public static void Save()
        {
            if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Resources
    {
        internal static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

        /// <summary>Host side: an asset under its Resources path ("Folder/Name"); a GameObject becomes a prefab.</summary>
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject go) Engine.Prefab(go);
            assets.Add(new KeyValuePair<string, Object>(path, asset));
        }

        public static T Load<T>(string path) where T : Object
        {
            return assets.Where(a => a.Key == path).Select(a => As<T>(a.Value)).FirstOrDefault(t => t != null);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return assets.Where(a => a.Key.StartsWith(path + "/") && a.Key.IndexOf('/', path.Length + 1) < 0)
                .Select(a => As<T>(a.Value)).Where(t => t != null).ToArray();
        }

        private static T As<T>(Object asset) where T : Object
        {
            return asset as T ?? (asset is GameObject go ? go.GetComponent<T>() : null);
        }
    }

    public class Font : Object { }

    public class TextMesh : Component
    {
        public string text;
    }

    public class GUITexture : Behaviour { }

    public struct Touch { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }

        /// <summary>The scene is built at the end of the frame, after every object not kept by DontDestroyOnLoad is gone.</summary>
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
    }
}
