// Stand-in for Unity (not Unity's code): objects, components, transforms and the engine's static helpers,
// with only the members that the scripts in src/ call and what a host needs to build a scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextid = 1;
        internal int instanceid = newId();
        internal bool destroyed;
        string objectname = "";

        internal static int newId() => nextid++;

        public virtual string name
        {
            get { return objectname; }
            set { objectname = value; }
        }

        public static void Destroy(Object obj) => EngineHost.destroyLater(obj, 0);
        public static void Destroy(Object obj, float t) => EngineHost.destroyLater(obj, t);

        // Clones the object with its children and components into the scene.
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is Component c)
            {
                GameObject copy = EngineHost.cloneObject(c.gameObject);
                return (T)(Object)copy.components[c.gameObject.components.IndexOf(c)];
            }
            return (T)(Object)EngineHost.cloneObject((GameObject)(Object)original);
        }

        static bool same(Object a, Object b)
        {
            bool anull = a is null || a.destroyed;
            bool bnull = b is null || b.destroyed;
            if (anull || bnull)
            {
                return anull && bnull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b) => same(a, b);
        public static bool operator !=(Object a, Object b) => !same(a, b);
        public static implicit operator bool(Object o) => !same(o, null);
        public override bool Equals(object other) => other is Object o ? same(this, o) : other == null && same(this, null);
        public override int GetHashCode() => instanceid;
        public override string ToString() => name + " (" + GetType().FullName + ")";
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeself = true;
        internal bool inscene;

        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            attach(transform);
            EngineHost.addObject(this);
            foreach (Type t in types.Where(t => t != typeof(RectTransform) && t != typeof(Transform)))
            {
                AddComponent(t);
            }
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeself;
        public bool activeInHierarchy => activeself && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeself = value;
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type t)
        {
            Component c = (Component)Activator.CreateInstance(t, true);
            attach(c);
            return c;
        }

        internal void attach(Component c)
        {
            c.gameobject = this;
            components.Add(c);
            if (c is Behaviour b)
            {
                EngineHost.behaviours.Add(b);
            }
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>(GetComponents<T>());
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeInHierarchy)
                {
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>());
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        // Only active objects of the scene are found, as in Unity.
        public static GameObject FindGameObjectWithTag(string t) => FindGameObjectsWithTag(t).FirstOrDefault();

        /// <summary>
        /// A tag missing from the project's tag list gives an empty array here, whereas Unity
        /// throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string t) =>
            EngineHost.sceneObjects().Where(o => o.tag == t && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal GameObject gameobject;

        public GameObject gameObject => gameobject;
        public Transform transform => gameobject.transform;
        public override string name
        {
            get { return gameobject.name; }
            set { gameobject.name = value; }
        }
        public string tag => gameobject.tag;

        public T GetComponent<T>() => gameobject.GetComponent<T>();
        public T[] GetComponents<T>() => gameobject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>() => gameobject.GetComponentsInChildren<T>();
        public T GetComponentInChildren<T>() => gameobject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool started;
        /// <summary>
        /// A plain flag here; in Unity, turning a behaviour off or on also calls its OnDisable or
        /// OnEnable.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        Transform parenttransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform() { }

        internal Vector3 lossyScale => parenttransform == null ? localScale : Vector3.Scale(parenttransform.lossyScale, localScale);

        public Vector3 position
        {
            get { return parenttransform == null ? localPosition : parenttransform.TransformPoint(localPosition); }
            set { localPosition = parenttransform == null ? value : parenttransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parenttransform == null ? localRotation : parenttransform.rotation * localRotation; }
            set { localRotation = parenttransform == null ? value : Quaternion.Inverse(parenttransform.rotation) * value; }
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
        }

        // The parent setter keeps the world position and rotation.
        public Transform parent
        {
            get { return parenttransform; }
            set { SetParent(value, true); }
        }

        /// <summary>
        /// With worldPositionStays, only position and rotation are kept here; Unity also adjusts
        /// the local scale to keep the world scale.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 worldposition = position;
            Quaternion worldrotation = rotation;
            parenttransform?.children.Remove(this);
            parenttransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldposition;
                rotation = worldrotation;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children whose name matches exactly; Unity's Find also accepts a path such
        /// as 'a/b' to reach deeper children.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            rotation = relativeTo == Space.World ? q * rotation : rotation * q;
        }

        public void LookAt(Transform target, Vector3 worldUp) =>
            rotation = Quaternion.LookRotation(target.position - position, worldUp);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MultilineAttribute : Attribute
    {
    }

    public static class Time
    {
        internal static double now;
        internal static double levelstart;
        internal static double unscaled;

        public static float time => (float)now;
        public static float timeSinceLevelLoad => (float)(now - levelstart);
        public static float unscaledTime => (float)unscaled;
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Draws nothing here; in Unity the line appears in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Application
    {
        /// <summary>
        /// Only sets the flag that ends the host's command loop; Unity's Quit closes the player.
        /// </summary>
        public static void Quit() => EngineHost.quitrequested = true;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here; Unity reports the actual window or screen size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Cursor
    {
        public static bool visible { get; set; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);
        /// <summary>
        /// NextDouble never reaches 1, while Unity's Random.value can return 1 as well as 0.
        /// </summary>
        public static float value => (float)generator.NextDouble();
    }
}
