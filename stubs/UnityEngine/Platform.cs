// Stand-in for the Unity engine's services: Time, Input, Screen, SleepTimeout, Debug, Application,
// the clipboard (GUIUtility), PlayerPrefs and Resources. Engine.step feeds the clock and the input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime, time, unscaledTime;
        public static float timeScale = 1f;
    }

    public enum KeyCode
    {
        None,
        Escape,
        F1
    }

    public static class Input
    {
        public static Vector3 mousePosition;

        /// <summary>
        /// Only button 0 can report a press here, unlike Unity, which also reports the right and
        /// middle buttons as 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.mouseUp; }
        public static bool GetKeyUp(KeyCode key) { return Engine.keysUp.Contains(key); }

        public static bool GetKeyDown(string name)
        {
            KeyCode key;
            // A name that is not a KeyCode member gives false here, unlike Unity, which throws an
            // ArgumentException for an unknown key name.
            return Enum.TryParse(name, true, out key) && Engine.keysDown.Contains(key);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed at 1080 by 1920 unless code assigns them, unlike Unity, where they are
        /// read-only and give the real screen size.
        /// </summary>
        public static int width = 1080, height = 1920;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.print(message == null ? "Null" : message.ToString());
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        OSXPlayer,
        WindowsPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android
    }

    public enum SystemLanguage
    {
        Chinese,
        ChineseSimplified,
        ChineseTraditional,
        English,
        Unknown
    }

    public static class Application
    {
        // The build's platform: METRONOME_PLATFORM (a RuntimePlatform name such as Android) when it
        // is set, else the machine's own.
        internal static readonly RuntimePlatform startPlatform = Environment.GetEnvironmentVariable("METRONOME_PLATFORM") != null
            ? Enum.Parse<RuntimePlatform>(Environment.GetEnvironmentVariable("METRONOME_PLATFORM"), true)
            : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        public static RuntimePlatform platform = startPlatform;

        // The device's language: the locale environment, LC_ALL, else LC_MESSAGES, else LANG
        // (such as zh_CN.UTF-8).
        public static SystemLanguage systemLanguage
        {
            get
            {
                string n = "";
                foreach (string name in new[] { "LC_ALL", "LC_MESSAGES", "LANG" })
                {
                    n = Environment.GetEnvironmentVariable(name) ?? "";
                    if (n != "") break;
                }
                string[] parts = n.Split('.', '@')[0].Split('_');
                string region = parts.Length > 1 ? parts[1] : "";
                if (parts[0] != "zh") return parts[0] == "en" ? SystemLanguage.English : SystemLanguage.Unknown;
                if (region == "CN" || region == "SG") return SystemLanguage.ChineseSimplified;
                return region == "TW" || region == "HK" ? SystemLanguage.ChineseTraditional : SystemLanguage.Chinese;
            }
        }

        // There is no browser: the URL is printed.
        public static void OpenURL(string url)
        {
            Engine.print("OpenURL " + url);
        }

        public static void Quit()
        {
            Engine.print("Quit");
            Engine.quitRequested = true;
        }

        public static string persistentDataPath { get { return Engine.dataFolder; } }
        public static string temporaryCachePath { get { return Path.Combine(Engine.dataFolder, "cache"); } }
        public static string dataPath { get { return Path.Combine(Engine.dataFolder, "Assets"); } }

        public static void LoadLevelAdditive(int index)
        {
            Engine.loadScene(index);
        }

        // Done on the next frame.
        public static AsyncOperation LoadLevelAdditiveAsync(int index)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.loadSceneAsync(index, op);
            return op;
        }
    }

    // There is no system clipboard: the copied text is printed.
    public static class GUIUtility
    {
        public static string systemCopyBuffer
        {
            set { Engine.print("Clipboard " + value); }
        }
    }

    // Kept in a file in persistentDataPath, so values last from one run to the next.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values;

        static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void reset()
        {
            s_values = null;
        }

        // Each value is stored as its type's letter, ':' and its text.
        static Dictionary<string, string> values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                }
                return s_values;
            }
        }

        static string get(string key, char type)
        {
            string v;
            return values.TryGetValue(key, out v) && v[0] == type ? v.Substring(2) : null;
        }

        static void set(string key, char type, string value)
        {
            value = type + ":" + value;
            string old;
            if (values.TryGetValue(key, out old) && old == value) return;
            values[key] = value;
            // The whole set is written to the file on each change, unlike Unity, which keeps
            // changes in memory until PlayerPrefs.Save or the application quits.
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }

        public static int GetInt(string key, int defaultValue)
        {
            string v = get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string v = get(key, 'f');
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue)
        {
            return get(key, 's') ?? defaultValue;
        }

        public static void SetInt(string key, int value) { set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { set(key, 's', value); }
    }

    // Loads from the Resources folder beside the build output: .txt, .png and .prefab files.
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            Object o = null;
            if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".txt"))
            {
                o = new TextAsset(File.ReadAllBytes(file + ".txt"));
            }
            else if (type.IsAssignableFrom(typeof(Texture2D)) && File.Exists(file + ".png"))
            {
                o = new Texture2D(File.ReadAllBytes(file + ".png"));
            }
            else if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
            {
                o = Engine.template(Path.GetFileName(path));
            }
            if (o != null) o.name = Path.GetFileName(path);
            return o;
        }
    }
}
