// Stand-in for Unity's runtime services: PlayerPrefs (in memory), Random, Debug, Input (fed by the
// scene player), Application, Screen, Time, WWW (a real HTTP GET), the yield instructions and the
// script attributes. What a player would see or hear is printed as one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static string GetString(string key) => values.TryGetValue(key, out string value) ? value : string.Empty;

        public static void SetString(string key, string value)
        {
            values[key] = value;
            Engine.Print("PlayerPrefs " + key + " = " + value);
        }

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void DeleteAll() => values.Clear();
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>From min up to max, max left out.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("log: " + message);
    }

    public static class Input
    {
        static bool down;
        static bool up;

        public static Vector3 mousePosition { get; set; }

        /// <summary>The scene player presses (true) or releases (false) the button for the next frame.</summary>
        public static void Press(bool pressed)
        {
            down = pressed;
            up = !pressed;
        }

        internal static void EndFrame()
        {
            down = false;
            up = false;
        }

        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    public static class Application
    {
        public static void OpenURL(string url) => Engine.Print("open " + url);
    }

    public static class Screen
    {
        public static int width => 1080;

        public static int height => 1920;
    }

    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>A real HTTP GET; a routine that yields it waits until it is done.</summary>
    public class WWW : IEnumerator
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        static readonly List<Task> requests = new List<Task>();
        readonly Task<string> request;

        public WWW(string url)
        {
            Engine.Print("GET " + url);
            request = client.GetStringAsync(url);
            requests.Add(request);
        }

        /// <summary>Lets the requests still under way finish, failed or not; the scene player calls it at the end of input.</summary>
        public static void Finish() => Task.WhenAll(requests).ContinueWith(t => { }).Wait();

        object IEnumerator.Current => null;

        bool IEnumerator.MoveNext() => !request.IsCompleted;

        void IEnumerator.Reset()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }
}
