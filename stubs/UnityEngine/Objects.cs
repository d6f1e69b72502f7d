// Stand-in for the Unity 4 engine (UnityEngine): objects, components and the transform hierarchy,
// only the members that src/ calls. Written from those callers and the engine's documented behaviour;
// Host.cs runs the scene.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool m_destroyed;

        public static implicit operator bool(Object o) { return o != null && !o.m_destroyed; }

        /// <summary>Done at the end of the frame.</summary>
        public static void Destroy(Object o) { Host.s_destroy.Add(o); }

        public static Object Instantiate(Object original)
        {
            Transform t = GameObjectOf(original).transform;
            return Instantiate(original, t.position, t.rotation);
        }

        /// <summary>Clones the object with its children and component fields, and returns the clone's
        /// matching component when a component was given.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = GameObjectOf(original);
            GameObject clone = source.Clone(null);
            clone.name = source.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Host.Wake(clone);
            if (original is GameObject) return clone;
            return clone.m_components[source.m_components.IndexOf((Component)original)];
        }

        static GameObject GameObjectOf(Object o) { return o as GameObject ?? ((Component)o).gameObject; }

        /// <summary>
        /// Only this object's own fields are copied, so a cloned component that refers to an object
        /// inside the copied hierarchy still points at the original here, whereas Unity's
        /// Instantiate points such references at the matching clones.
        /// </summary>
        internal Object Copy() { var copy = (Object)MemberwiseClone(); copy.m_destroyed = false; return copy; }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awake, m_started;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true, m_prefab;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            m_components.Add(new Transform { m_gameObject = this });
            Host.s_scene.Add(this);
        }

        public Transform transform { get { return (Transform)m_components[0]; } }
        public bool activeSelf { get { return m_active; } }
        internal bool activeInHierarchy { get { return m_active && !m_prefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        public void SetActive(bool value)
        {
            m_active = value;
            Host.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.m_gameObject = this;
            m_components.Add(c);
            Host.Wake(this);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in m_components)
                if (c is T) return (T)c;
            return null;
        }

        /// <summary>This object's and its active descendants' components of type T.</summary>
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found) where T : Component
        {
            if (!activeInHierarchy) return;
            foreach (Component c in m_components)
                if (c is T) found.Add((T)c);
            foreach (Transform child in transform)
                child.gameObject.Collect(found);
        }

        /// <summary>
        /// The name is compared whole here, while Unity also reads a name containing '/' as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Host.s_scene.Find(go => go.name == name && go.activeInHierarchy);
        }

        /// <summary>
        /// An undefined tag just gives an empty array in this stub, whereas Unity throws for a tag
        /// that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.s_scene.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }

        internal GameObject Clone(Transform parent)
        {
            var clone = new GameObject(name) { tag = tag, m_active = m_active };
            Transform t = clone.transform;
            t.localPosition = transform.localPosition;
            t.m_localRotation = transform.m_localRotation;
            t.localScale = transform.localScale;
            if (parent != null)
            {
                t.m_parent = parent;
                parent.m_children.Add(t);
            }
            foreach (Component c in m_components)
            {
                if (c is Transform) continue;
                var copy = (Component)c.Copy();
                copy.m_gameObject = clone;
                copy.m_awake = copy.m_started = false;
                clone.m_components.Add(copy);
            }
            foreach (Transform child in transform)
                child.gameObject.Clone(t);
            return clone;
        }
    }

    /// <summary>Position and rotation are kept relative to the parent; the parent's scale is left out.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public int childCount { get { return m_children.Count; } }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + m_parent.rotation * localPosition; }
            set { localPosition = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (m_parent != null) m_parent.m_children.Remove(this);
                m_parent = value;
                if (value != null) value.m_children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public void LookAt(Vector3 worldPosition) { forward = worldPosition - position; }

        /// <summary>Turns about the object's own axes.</summary>
        public void Rotate(Vector3 eulerAngles) { m_localRotation = m_localRotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }

        /// <summary>
        /// Walks a snapshot of the children, so children added, removed or reparented during the
        /// loop don't change what it visits, unlike Unity's enumerator, which reads the live child
        /// list by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
    }
}
