// Stand-in for Unity: objects, components, transforms and coroutines, with the lifecycle calls
// (Awake, Start, Update, OnDestroy) found by reflection on the script's own type, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>Copies the hierarchy, points the copy's fields that referred into the original at
        /// the copy's own objects, then activates it.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = original.Copy(null, copies);
            foreach (Component component in copies.Values.OfType<Component>())
                component.Remap(copies);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Always activates the copy, unlike Unity, where a clone of an inactive original stays
            // inactive.
            copy.SetActive(true);
            return copy;
        }

        /// <summary>Destroys the object at the end of the frame, or t seconds of game time later.</summary>
        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj as GameObject, Time.time + t));

        /// <summary>
        /// Only a GameObject is destroyed; any other object, such as a component, is ignored here,
        /// unlike Unity, which removes it.
        /// </summary>
        public static void DestroyImmediate(Object obj) => (obj as GameObject)?.DestroyNow();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public bool active => activeInHierarchy;
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Joins the scene. Listing typeof(RectTransform) gives it a RectTransform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Of the listed types only RectTransform is used; Unity also adds each listed
            // component, which this stub does not.
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            all.Add(this);
        }

        public static GameObject Find(string name) => all.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Awaken();
        }

        void Awaken()
        {
            if (!activeInHierarchy)
                return;
            foreach (Component component in components.ToList())
                component.Awaken();
            foreach (Transform child in transform.Cast<Transform>().ToList())
                child.gameObject.Awaken();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(required.type.IsInstanceOfType))
                    AddComponent(required.type);
            var component = (Component)Activator.CreateInstance(type);
            Attach(component);
            if (activeInHierarchy)
                component.Awaken();
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T GetComponent<T>() where T : Component => (T)components.FirstOrDefault(c => c is T);

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> copies)
        {
            // The copied root stays inactive until Instantiate has remapped the fields, so Awake sees them.
            var copy = new GameObject(name) { layer = layer, activeSelf = parent != null && activeSelf };
            copies[this] = copy;
            copies[transform] = copy.transform;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Where(c => c != transform))
            {
                Component clone = component.Clone();
                copy.Attach(clone);
                copies[component] = clone;
            }
            foreach (Transform child in transform)
                child.gameObject.Copy(copy.transform, copies);
            return copy;
        }

        internal void DestroyNow()
        {
            if (destroyed)
                return;
            destroyed = true;
            foreach (Transform child in transform.Cast<Transform>().ToList())
                child.gameObject.DestroyNow();
            foreach (Component component in components.Where(c => c.awoken))
                component.Call("OnDestroy");
            transform.SetParent(null);
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal bool awoken, started;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal void Awaken()
        {
            if (awoken)
                return;
            awoken = true;
            Call("Awake");
        }

        internal void Call(string method) => Engine.Method(GetType(), method)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);

        internal Component Clone()
        {
            // Copies every field, private and non-serialized ones included, and shares arrays and
            // lists with the original, unlike Unity's Instantiate, which copies only serialized
            // fields and gives the clone its own arrays and lists.
            var clone = (Component)MemberwiseClone();
            clone.awoken = clone.started = false;
            return clone;
        }

        /// <summary>
        /// Remaps only fields that hold an Object directly; references inside arrays or lists keep
        /// pointing at the original, unlike Unity.
        /// </summary>
        internal void Remap(Dictionary<Object, Object> copies)
        {
            for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.GetValue(this) is Object original && copies.TryGetValue(original, out Object copy))
                        field.SetValue(this, copy);
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Runs the routine to its first yield at once; the engine resumes it on later frames.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                Engine.coroutines.Add((this, routine));
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    /// <summary>Resumes a coroutine once this many seconds of game time (scaled by Time.timeScale) have passed.</summary>
    public class WaitForSeconds
    {
        internal readonly float until;

        public WaitForSeconds(float seconds) { until = Time.time + seconds; }
    }

    /// <summary>Resumes a coroutine once this many seconds of real time have passed.</summary>
    public class WaitForSecondsRealtime
    {
        internal readonly float until;

        public WaitForSecondsRealtime(float seconds) { until = Time.realtime + seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.GetEnumerator();

        /// <summary>Keeps the world position and rotation.</summary>
        public void SetParent(Transform newParent)
        {
            // Keeps world position and rotation but leaves localScale unchanged, whereas Unity
            // also adjusts the local scale to keep the world scale.
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformVector(value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 point) => position + TransformVector(point);

        public Vector3 TransformVector(Vector3 vector)
        {
            vector = localRotation * Vector3.Scale(localScale, vector);
            return parent == null ? vector : parent.TransformVector(vector);
        }

        public Vector3 InverseTransformVector(Vector3 vector)
        {
            if (parent != null)
                vector = parent.InverseTransformVector(vector);
            vector = Quaternion.Inverse(localRotation) * vector;
            return new Vector3(vector.x / localScale.x, vector.y / localScale.y, vector.z / localScale.z);
        }

        /// <summary>Turns the forward axis (+Z) toward the point.</summary>
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);

        /// <summary>Turns by Euler angles about the local axes.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        /// <summary>
        /// Gives a newly constructed matrix, not one built from this transform's position, rotation
        /// and scale as in Unity.
        /// </summary>
        public Matrix4x4 localToWorldMatrix => new Matrix4x4();
    }

    /// <summary>The transform of a UI object.</summary>
    public class RectTransform : Transform
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName, fileName;
    }

    /// <summary>AddComponent adds the required component first where the object lacks it.</summary>
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
}
