// Stand-in for the engine's player loop: keeps the scene, takes the input a device would give and runs
// the scripts' messages frame by frame. Not part of the engine's API; the example and the tests drive it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float DeltaTime = 0.02f;

        internal static readonly List<GameObject> s_scene = new List<GameObject>();
        internal static readonly List<Object> s_destroy = new List<Object>();
        internal static int s_field;
        static bool s_mouseWas;

        /// <summary>What scripts threw, as the engine's console shows it.</summary>
        public static readonly List<string> Console = new List<string>();
        /// <summary>What GUI, Graphics and Gizmos drew in the last frame.</summary>
        public static readonly List<string> Drawn = new List<string>();
        public static Vector3 MousePosition;
        /// <summary>The left button, held while true.</summary>
        public static bool MouseButton;
        /// <summary>Keys pressed in the next frame only.</summary>
        public static readonly List<KeyCode> Keys = new List<KeyCode>();
        /// <summary>Text typed into the Nth GUI field drawn in the next frame only.</summary>
        public static readonly Dictionary<int, string> Typed = new Dictionary<int, string>();

        public static void NewScene(int width, int height)
        {
            s_scene.Clear();
            s_destroy.Clear();
            Console.Clear();
            Drawn.Clear();
            Keys.Clear();
            Typed.Clear();
            MouseButton = s_mouseWas = false;
            MousePosition = Vector3.zero;
            Screen.width = width;
            Screen.height = height;
            Screen.lockCursor = false;
            Screen.showCursor = true;
            Time.time = Time.fixedTime = 0;
            Physics.gravity = new Vector3(0, -9.81f, 0);
            Random.s_random = new System.Random(1);
        }

        /// <summary>A prefab asset: it is not in the scene and its scripts don't run.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name) { m_prefab = true };
            s_scene.Remove(go);
            return go;
        }

        public static void Frame()
        {
            Time.deltaTime = DeltaTime;
            Time.time += DeltaTime;
            Time.fixedTime = Time.time;
            Input.s_down = MouseButton && !s_mouseWas;
            Input.s_up = !MouseButton && s_mouseWas;

            List<MonoBehaviour> fresh;
            while ((fresh = Live().FindAll(b => !b.m_started)).Count > 0)
                foreach (MonoBehaviour b in fresh)
                {
                    b.m_started = true;
                    Send(b, "Start");
                }
            Send("FixedUpdate");
            foreach (GameObject go in s_scene.ToArray())
            {
                Rigidbody body = go.rigidbody;
                if (body && go.activeInHierarchy) body.Step(DeltaTime);
            }
            Send("Update");
            Drawn.Clear();
            s_field = 0;
            Event.current = new Event { type = EventType.Repaint };
            foreach (MonoBehaviour b in Live())
            {
                GUI.changed = false;
                Send(b, "OnGUI");
            }
            Send("OnDrawGizmos");

            for (int i = 0; i < s_destroy.Count; i++) Remove(s_destroy[i]);
            s_destroy.Clear();
            s_mouseWas = MouseButton;
            Keys.Clear();
            Typed.Clear();
        }

        /// <summary>Awake for each script not yet awake on the active part of go's hierarchy.</summary>
        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_components.ToArray())
                if (c is MonoBehaviour && !c.m_awake)
                {
                    c.m_awake = true;
                    Send(c, "Awake");
                }
            foreach (Transform child in go.transform) Wake(child.gameObject);
        }

        static List<MonoBehaviour> Live()
        {
            var live = new List<MonoBehaviour>();
            foreach (GameObject go in s_scene.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components)
                        if (c is MonoBehaviour) live.Add((MonoBehaviour)c);
            return live;
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Live()) Send(b, message);
        }

        /// <summary>Calls the message on a script still active; what it throws goes to the console
        /// and the frame goes on.</summary>
        static void Send(Component c, string message)
        {
            if (c.m_destroyed || !c.gameObject.activeInHierarchy) return;
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(c, null); }
                catch (TargetInvocationException e) { Console.Add(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
                return;
            }
        }

        /// <summary>Sends OnDestroy to the scripts that woke; an asset such as a Mesh is only marked.</summary>
        static void Remove(Object o)
        {
            if (o.m_destroyed) return;
            o.m_destroyed = true;
            var go = o as GameObject;
            if (go == null)
            {
                var component = o as Component;
                if (component != null) component.gameObject.m_components.Remove(component);
                return;
            }
            foreach (Transform child in go.transform) Remove(child.gameObject);
            foreach (Component c in go.m_components)
            {
                if (c.m_awake) Send(c, "OnDestroy");
                c.m_destroyed = true;
            }
            go.transform.parent = null;
            s_scene.Remove(go);
        }
    }
}
