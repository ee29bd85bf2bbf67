// Stand-in for the Unity engine: the frame loop, scene loading and the static services (time,
// input, screen, GUI). Engine, Input.down, GUI.shown and Application.hasQuit are the host's side,
// used by the example and the tests; the game's scripts never call them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> world = new List<GameObject>();
        internal static readonly List<Object> destroyed = new List<Object>();
        internal static string activeScene = "", sceneToLoad;
        static bool building;
        static readonly List<Component> awaitingAwake = new List<Component>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<GameObject> Live() => world.Where(go => go.activeInHierarchy).ToList();

        // One frame.
        public static void Step()
        {
            if (sceneToLoad != null)
                Load();
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // FixedUpdate is sent once per Step here. Unity runs FixedUpdate on its own fixed
            // timestep, which can mean zero or several calls in one frame.
            SendAll("FixedUpdate");
            Triggers();
            SendAll("Update");
            SendAll("LateUpdate");
            GUI.shown.Clear();
            SendAll("OnGUI");
            foreach (Object gone in destroyed)
            {
                if (gone is GameObject go)
                {
                    go.transform.parent = null;
                    Leave(go);
                }
                else if (gone is Component component)
                    component.gameObject.components.Remove(component);
            }
            destroyed.Clear();
            Time.time += Time.deltaTime;
            Input.down.Clear();
        }

        // Takes an object, with its children, out of the world so that it only serves Instantiate.
        public static GameObject Prefab(GameObject go)
        {
            Leave(go);
            return go;
        }

        static void Leave(GameObject go)
        {
            go.inWorld = false;
            world.Remove(go);
            foreach (Transform child in go.transform.children)
                Leave(child.gameObject);
        }

        static void Load()
        {
            foreach (GameObject go in world.Where(go => go.transform.parent == null && !go.keptOnLoad).ToList())
                Leave(go);
            activeScene = sceneToLoad;
            sceneToLoad = null;
            building = true;
            scenes[activeScene]();
            building = false;
            foreach (Component component in awaitingAwake.Where(c => c.gameObject.inWorld).ToList())
                Send(component, "Awake");
            awaitingAwake.Clear();
        }

        internal static void Awake(Component component)
        {
            if (building)
                awaitingAwake.Add(component);
            else
                Send(component, "Awake");
        }

        internal static GameObject Awaken(GameObject go)
        {
            foreach (Component component in go.transform.GetComponentsInChildren<Component>(true))
                Awake(component);
            return go;
        }

        // Copies the object, its components as they stand and its children; the copy is live.
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name)
            {
                tag = original.tag,
                activeSelf = original.activeSelf
            };
            Transform from = original.transform, to = copy.transform;
            to.parent = parent;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            foreach (Component component in original.components.Skip(1))
                copy.Attach(component.Clone());
            foreach (Transform child in from.children)
                Copy(child.gameObject, to);
            return copy;
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            Live().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();

        // Each behaviour still live when its turn comes, and started, gets the message.
        static void SendAll(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.started && behaviour.gameObject.inWorld && behaviour.gameObject.activeInHierarchy)
                    Send(behaviour, message);
        }

        static void Send(Component component, string message, params object[] args)
        {
            MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (component is MonoBehaviour && method != null)
                method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // Every live collider is a box at its world position sized by its world scale.
        static void Triggers()
        {
            // Any two live colliders that start to overlap get OnTriggerEnter, with no trigger
            // flag or Rigidbody needed, unlike in Unity. OnTriggerStay and OnTriggerExit are never
            // sent.
            List<Collider> colliders = Live().SelectMany(go => go.components.OfType<Collider>()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (Overlap(colliders[i].transform, colliders[j].transform))
                        now.Add((colliders[i], colliders[j]));
            foreach ((Collider a, Collider b) in now.Where(pair => !touching.Contains(pair)).ToList())
            {
                foreach (Component component in a.gameObject.components.ToList())
                    Send(component, "OnTriggerEnter", b);
                foreach (Component component in b.gameObject.components.ToList())
                    Send(component, "OnTriggerEnter", a);
            }
            touching = now;
        }

        static bool Overlap(Transform a, Transform b)
        {
            Vector3 gap = a.position - b.position, sa = a.lossyScale, sb = b.lossyScale;
            return Math.Abs(gap.x) * 2 < sa.x + sb.x && Math.Abs(gap.y) * 2 < sa.y + sb.y && Math.Abs(gap.z) * 2 < sa.z + sb.z;
        }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is fixed at 0.02 seconds per frame, whereas Unity measures it from the last
        /// frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public enum KeyCode { B, R, Escape, UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0 }

    // Keys in `down` are held for the next frame only.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool GetKey(string name) => GetKey(Enum.Parse<KeyCode>(name, true));
        /// <summary>
        /// GetKeyDown is the same as GetKey in this stub. In Unity, GetKeyDown is true only in the
        /// frame the key goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => GetKey(key);
        public static bool GetMouseButtonDown(int button) => GetKey(KeyCode.Mouse0 + button);
    }

    public static class Screen
    {
        /// <summary>
        /// Screen is fixed at 800 by 600 pixels, whereas Unity reports the actual window size.
        /// </summary>
        public static int width => 800;
        public static int height => 600;
        public static bool lockCursor;
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        internal GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            normal.textColor = other.normal.textColor;
            fontSize = other.fontSize;
        }
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    // Records what OnGUI drew in the last frame.
    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static readonly List<string> shown = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style) => shown.Add(text);
        public static void DrawTexture(Rect position, Texture2D image) =>
            shown.Add("texture " + image.width + "x" + image.height + " at " + position);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool hasQuit;
        public static void Quit() => hasQuit = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name;
    }

    // A scene asked for loads at the start of the next frame.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // An unknown scene name throws here, whereas Unity logs an error instead.
            if (!Engine.scenes.ContainsKey(sceneName))
                throw new ArgumentException("No scene named " + sceneName);
            Engine.sceneToLoad = sceneName;
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
