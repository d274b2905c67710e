// Stand-in for the Unity engine: time, input and the frame loop that calls the scripts' messages.
// Engine is the host's side only (the example and the tests): it advances frames, presses keys and
// empties the scene. Not the engine itself; there is no physics, the host delivers contacts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Scaled game time; a timeScale of 0 pauses it.</summary>
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum KeyCode
    {
        Space,
        Keypad5
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);

        public static bool anyKeyDown => Engine.keysDown.Count > 0;
    }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        /// <summary>An asset: it gets no messages and Find does not see it; only its copies run.</summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name) { asset = true };
        }

        /// <summary>The key counts as pressed during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            keysNext.Add(key);
        }

        /// <summary>
        /// One frame: Awake, OnEnable and Start for behaviours new to the scene, FixedUpdate and
        /// Update for the active ones, the invokes that are due, the tweens, then the removals.
        /// </summary>
        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            keysDown = keysNext;
            keysNext = new HashSet<KeyCode>();

            MonoBehaviour[] fresh = Active().Where(started.Add).ToArray();
            foreach (MonoBehaviour b in fresh)
            {
                Send(b, "Awake", null);
                Send(b, "OnEnable", null);
            }
            foreach (MonoBehaviour b in fresh)
            {
                Send(b, "Start", null);
            }
            foreach (string message in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour b in Active().Where(started.Contains).ToArray())
                {
                    Send(b, message, null);
                }
            }
            foreach (var due in invokes.Where(i => i.time <= Time.time).ToArray())
            {
                invokes.Remove(due);
                if (due.target.gameObject.inScene)
                {
                    Send(due.target, due.method, null);
                }
            }
            LeanTween.Update(Time.deltaTime);

            foreach (GameObject g in objects.Where(g => g.doomed).ToArray())
            {
                g.transform.Attach(null);
                foreach (GameObject part in g.Hierarchy())
                {
                    part.destroyed = true;
                }
            }
            objects.RemoveAll(g => g.destroyed);
            started.RemoveWhere(b => b.gameObject.destroyed);
        }

        /// <summary>Empties the scene and sets time back to 0 at normal speed.</summary>
        public static void Reset()
        {
            objects.Clear();
            invokes.Clear();
            started.Clear();
            keysDown.Clear();
            keysNext.Clear();
            LeanTween.Reset();
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.inScene).ToArray();

        static IEnumerable<MonoBehaviour> Active() => Object.FindObjectsOfType<MonoBehaviour>();

        internal static void Send(MonoBehaviour target, string methodName, object value)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
