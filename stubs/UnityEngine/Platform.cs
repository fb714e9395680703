// Stands in for Unity's platform services: analytics, the ranking board, Android's Java bridge and WWW downloads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Console.WriteLine($"[analytics] {customEventName} {{{string.Join(", ", eventData.Select(e => e.Key + ": " + e.Value))}}}");
    }
}

namespace UnityEngine
{
    public static class Social
    {
        // Every report succeeds.
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine($"[ranking] {board} {score}");
            callback(true);
        }
    }

    // No Java: calls are printed, fields read give plain objects.
    public class AndroidJavaObject
    {
        protected readonly string _className;
        public AndroidJavaObject(string className) { _className = className; }

        public T GetStatic<T>(string fieldName) =>
            typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(_className + "." + fieldName) : default;

        public void CallStatic(string methodName, params object[] args) =>
            Console.WriteLine($"[android] {_className}.{methodName} {string.Join(", ", args)}");

        public override string ToString() => _className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    // Loads at once in the constructor, so it is done when a coroutine yields it.
    public class WWW
    {
        static readonly HttpClient Http = new HttpClient();
        public readonly string text = "", error;

        // A relative file: path is read from the build output.
        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("file:"))
                {
                    var path = url.Substring(5);
                    text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, path.StartsWith("//") ? path.Substring(2) : path));
                }
                else text = Http.GetStringAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e) when (e is IOException || e is HttpRequestException || e is UnauthorizedAccessException)
            {
                error = e.Message;
            }
        }
    }
}
