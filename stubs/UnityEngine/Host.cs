// Stand-in for the part of Unity that runs a game: levels registered by name, the frame loop and
// the messages it sends to behaviours, found by name, public or private. The host (example/)
// registers the levels, loads the first, sets the input and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static string pending;
        static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void Register(string level, Action build) => levels[level] = build;

        /// <summary>Ends what ran before, reads the saved settings from the file and loads the level.</summary>
        public static void Start(string settingsFile, string level)
        {
            Destroy();
            PlayerPrefs.Read(settingsFile);
            Input.held.Clear();
            Input.heldBefore.Clear();
            Input.mouseDown = false;
            Load(level);
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) Input.held.Add(key); else Input.held.Remove(key);
        }

        /// <summary>Moves the mouse to a screen pixel (origin bottom-left) and sets its left button.</summary>
        public static void SetMouse(float x, float y, bool down)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.mouseDown = down;
        }

        /// <summary>
        /// Awake of every new behaviour, then Start, then Update in order of creation, for active
        /// objects; then physics; then the input edges; a level asked for is loaded last.
        /// </summary>
        public static void Frame()
        {
            Each(b => !b.awoken, b => { b.awoken = true; Call(b, "Awake"); });
            Each(b => !b.started, b => { b.started = true; Call(b, "Start"); });
            Each(b => true, b => Call(b, "Update"));
            Physics.Step();
            Input.heldBefore.Clear();
            Input.heldBefore.UnionWith(Input.held);
            Time.timeSinceLevelLoad += Time.deltaTime;
            if (pending != null)
            {
                Load(pending);
            }
        }

        /// <summary>Sends a message to the behaviours of the level's active objects.</summary>
        public static void Send(string message, params object[] args) => Each(b => true, b => Call(b, message, args));

        /// <summary>OnApplicationQuit, then OnDestroy.</summary>
        public static void Quit()
        {
            Send("OnApplicationQuit");
            Destroy();
        }

        internal static void Send(GameObject target, string message, object arg)
        {
            foreach (var behaviour in behaviours.Where(b => b.gameObject == target).ToArray())
            {
                Call(behaviour, message, arg);
            }
        }

        static void Load(string level)
        {
            Destroy();
            Application.loadedLevelName = level;
            Time.timeSinceLevelLoad = 0;
            levels[level]();
        }

        static void Destroy()
        {
            pending = null;
            foreach (var behaviour in behaviours.Where(b => b.awoken).ToArray())
            {
                Call(behaviour, "OnDestroy");
            }
            objects.Clear();
            behaviours.Clear();
        }

        static void Each(Func<MonoBehaviour, bool> which, Action<MonoBehaviour> action)
        {
            foreach (var behaviour in behaviours.ToArray())
            {
                if (behaviour.gameObject.activeSelf && which(behaviour))
                {
                    action(behaviour);
                }
            }
        }

        static void Call(MonoBehaviour behaviour, string message, params object[] args)
        {
            var key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
        }
    }
}
