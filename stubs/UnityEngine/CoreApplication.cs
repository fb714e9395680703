// Stands in for UnityEngine.Application, PlayerPrefs, Input, Screen and Debug, set and read by the host through Engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum SystemLanguage { English, Japanese }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public enum KeyCode { Escape = 27 }

    public enum ScreenOrientation { Portrait = 1 }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying => true;
        /// <summary>
        /// Always reachable here, unlike Unity, which reports the device's network state.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage => Engine.Language;

        public static void LoadLevel(string name) => Engine.LoadScene(name);
        // The browser's stand-in.
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        /// <summary>
        /// This only sets a flag for the host; Unity closes the player.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;
    }

    // Kept in a JSON file at Engine.PrefsPath, read at the first use and written by Save.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> data;

        static Dictionary<string, string> Data => data ??= File.Exists(Engine.PrefsPath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Engine.PrefsPath))
            : new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => Data[key] = value;
        public static void Save() => File.WriteAllText(Engine.PrefsPath, JsonSerializer.Serialize(Data));
    }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.MousePosition;
        public static bool GetKey(KeyCode key) => Engine.KeysHeld.Contains(key);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes here; Unity reports the real screen.
        /// </summary>
        public static int width => 640;
        public static int height => 1136;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("[error] " + message);
    }
}
