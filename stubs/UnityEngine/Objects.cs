// Stand-in for the Unity engine: objects, components and the transform hierarchy. Objects live in
// the one world that Engine holds; Instantiate copies them, Destroy takes them out at frame end.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = Engine.Copy(original, parent);
            return Engine.Awaken(copy);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            GameObject copy = Engine.Copy(original, parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return Engine.Awaken(copy);
        }

        public static void Destroy(Object obj) => Engine.destroyed.Add(obj);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Live().SelectMany(go => go.components).OfType<T>().ToArray();

        // Marks the root object, as Unity does for a component or a child.
        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = (target as GameObject ?? ((Component)target).gameObject).transform;
            while (t.parent != null)
                t = t.parent;
            t.gameObject.keptOnLoad = true;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        internal bool activeSelf = true, inWorld = true, keptOnLoad;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.world.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool active => activeSelf;
        internal bool activeInHierarchy =>
            activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// SetActive only sets the flag, and no OnEnable or OnDisable is sent as Unity would send
        /// them.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string otherTag) => tag == otherTag;

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            // Awake is sent whether or not the object is active. Unity holds Awake back for an
            // inactive object until it is activated.
            Engine.Awake(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(go => go.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            if (includeInactive || gameObject.activeInHierarchy)
                found.AddRange(gameObject.components.OfType<T>());
            foreach (Transform child in transform.children)
                found.AddRange(child.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }

        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal override Component Clone()
        {
            var copy = (MonoBehaviour)base.Clone();
            copy.started = false;
            return copy;
        }
    }

    // World values follow the parents; scale is applied without rotation, as the colliders are.
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        // Keeps the local values; the scene builders set them after the parent.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                // Unity's parent setter keeps the world position and recomputes the local values
                // instead.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null)
                    localPosition = value;
                else
                {
                    Vector3 scale = parent.lossyScale, local = Quaternion.Inverse(parent.rotation) * (value - parent.position);
                    localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
                }
            }
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        public void Rotate(Vector3 axis, float angle) => localRotation *= Quaternion.AngleAxis(angle, axis);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public class Collider : Component { }

    public class Light : Component
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        Material shared;
        public Material material => shared ??= new Material();

        internal override Component Clone()
        {
            var copy = (Renderer)base.Clone();
            copy.shared = shared == null ? null : new Material(shared);
            return copy;
        }
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
        public Shader shader;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        internal Material() { }
        public Material(Material source)
        {
            mainTextureOffset = source.mainTextureOffset;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color value) ? value : Color.black;
    }

    public class Shader
    {
        public string name;
        /// <summary>
        /// Shader.Find always returns a new shader with the given name. Unity returns null for a
        /// shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture2D
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    // The state is set by the host, as an animation controller would.
    public class Animator : Component
    {
        public string state = "";
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
    }

    public struct AnimatorStateInfo
    {
        readonly string name;
        internal AnimatorStateInfo(string name) { this.name = name; }
        /// <summary>
        /// Only the exact short name matches here. Unity's IsName also accepts the layer-qualified
        /// path.
        /// </summary>
        public bool IsName(string stateName) => name == stateName;
    }

    // Orthographic: the screen's centre is the camera's x and y.
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main =>
            GameObject.FindGameObjectsWithTag("MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float pixelsPerUnit => Screen.height / (2 * orthographicSize);

        /// <summary>
        /// This ignores the camera's rotation and treats the camera as orthographic whatever it
        /// faces. Unity projects through the camera's actual view and takes screen z as the
        /// distance in front of it.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 at = transform.position;
            return new Vector3(at.x + (screen.x - Screen.width / 2f) / pixelsPerUnit,
                at.y + (screen.y - Screen.height / 2f) / pixelsPerUnit, at.z + screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 at = transform.position;
            return new Vector3((world.x - at.x) * pixelsPerUnit + Screen.width / 2f,
                (world.y - at.y) * pixelsPerUnit + Screen.height / 2f, world.z - at.z);
        }
    }
}
