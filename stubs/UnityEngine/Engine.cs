// Stand-in for the Unity player's loop: the scene's objects, Awake/Start/Update, coroutines, game
// time and scene loading. Game time is simulated: a frame is a fixed step with no real sleep.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each frame moves game time on by this fixed step, so Time.deltaTime is always a
        /// thirtieth of a second here, while in Unity it is the measured length of the last frame.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        /// <summary>Builds the scene named by SceneManager.LoadScene; the scene player sets it.</summary>
        public static Action<string> SceneLoader;

        internal static double time;
        internal static int frameCount;
        internal static string activeScene = string.Empty;
        internal static string pendingScene;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        internal static void Print(string line)
        {
            Console.WriteLine(line);
        }

        /// <summary>Ends the scene: its objects and routines go.</summary>
        public static void ClearScene(string nextScene)
        {
            // The scene's objects are only dropped and no OnDisable or OnDestroy runs, while Unity
            // calls OnDestroy on each object of a scene it unloads.
            objects.Clear();
            coroutines.Clear();
            awoken.Clear();
            started.Clear();
            pendingScene = null;
            activeScene = nextScene;
        }

        /// <summary>Runs one frame: Awake and Start of new behaviours, Update, then the routines.</summary>
        public static void Frame()
        {
            time += FrameTime;
            frameCount++;
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject obj in objects.ToArray())
            {
                if (obj.activeSelf)
                {
                    foreach (Component c in obj.Components())
                    {
                        if (c is MonoBehaviour mb)
                        {
                            live.Add(mb);
                        }
                    }
                }
            }
            foreach (MonoBehaviour mb in live)
            {
                if (awoken.Add(mb))
                {
                    Call(mb, "Awake");
                }
            }
            foreach (MonoBehaviour mb in live)
            {
                if (mb.enabled && started.Add(mb) && Call(mb, "Start") is IEnumerator routine)
                {
                    mb.StartCoroutine(routine);
                }
            }
            foreach (MonoBehaviour mb in live)
            {
                if (mb.enabled && mb.gameObject.activeSelf)
                {
                    Call(mb, "Update");
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                co.Tick();
            }
            coroutines.RemoveAll(co => co.done);
            Input.EndFrame();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                ClearScene(scene);
                Print("scene " + scene);
                SceneLoader?.Invoke(scene);
            }
        }

        /// <summary>Calls a lifecycle method of any access, looked up along the base types.</summary>
        static object Call(MonoBehaviour mb, string name)
        {
            for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    return Guard(() => m.Invoke(mb, null));
                }
            }
            return null;
        }

        /// <summary>Runs game code; an exception is printed, as Unity logs it, and play goes on.</summary>
        public static object Guard(Func<object> action)
        {
            try
            {
                return action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Print("error: " + e.GetType().Name + ": " + e.Message);
                return null;
            }
        }
    }

    /// <summary>A running routine: it resumes after its WaitForSeconds, its inner routine, or a frame.</summary>
    public sealed class Coroutine
    {
        readonly IEnumerator routine;
        double resumeAt;
        Coroutine waitFor;
        int stepFrame;
        internal bool done;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
            Engine.coroutines.Add(this);
            Step();
        }

        internal void Tick()
        {
            if (!done && Engine.frameCount > stepFrame && (waitFor == null || waitFor.done) && Engine.time >= resumeAt - 1e-6)
            {
                Step();
            }
        }

        void Step()
        {
            waitFor = null;
            stepFrame = Engine.frameCount;
            done = Engine.Guard(() => routine.MoveNext()) is not true;
            if (done)
            {
                return;
            }
            switch (routine.Current)
            {
                case WaitForSeconds wait:
                    resumeAt = Engine.time + wait.seconds;
                    break;
                case Coroutine co:
                    waitFor = co;
                    break;
                case IEnumerator inner:
                    waitFor = new Coroutine(inner);
                    break;
            }
        }
    }
}
