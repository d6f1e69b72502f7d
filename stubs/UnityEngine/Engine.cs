// Stand-in for the Unity 4 engine (UnityEngine): time, input, screen, rendering, GUI, gizmos, physics
// and sound, only the members that src/ calls. Nothing is rendered or heard: what the scripts hand over
// is kept, so that it can be read back (GUI, Graphics and Gizmos write to Host.Drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Alpha1, Alpha2, CapsLock, Escape, R }

    public enum EventType { Repaint }

    public class Event
    {
        public EventType type;
        public static Event current { get; internal set; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>One fixed step runs each frame, so this is the frame's time.</summary>
        public static float fixedTime { get; internal set; }
    }

    public static class Input
    {
        internal static bool s_down, s_up;

        public static Vector3 mousePosition { get { return Host.MousePosition; } }
        /// <summary>Only the left button (0) is fed.</summary>
        public static bool GetMouseButton(int button) { return button == 0 && Host.MouseButton; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }
        public static bool GetKeyDown(KeyCode key) { return Host.Keys.Contains(key); }
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        /// <summary>
        /// Locking the cursor leaves showCursor as it is in this stub, whereas in Unity 4 a locked
        /// cursor is also hidden.
        /// </summary>
        public static bool lockCursor;
        public static bool showCursor = true;
    }

    public static class Debug
    {
        /// <summary>Empties the console record.</summary>
        public static void ClearDeveloperConsole() { Host.Console.Clear(); }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                    if (go.camera) return go.camera;
                return null;
            }
        }

        /// <summary>A perspective camera with a 60 degree vertical field of view; z is the distance
        /// in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float half = p.z * (float)Math.Tan(Math.PI / 6);
            var local = new Vector3((2 * p.x / Screen.width - 1) * half * Screen.width / Screen.height, (2 * p.y / Screen.height - 1) * half, p.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Texture : Object { }

    public class RenderTexture : Texture
    {
        public int width, height, depth, antiAliasing = 1;
        public bool isPowerOfTwo;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
    }

    public class MovieTexture : Texture
    {
        public bool loop, isPlaying;
        public void Play() { isPlaying = true; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector4> m_vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

        public void SetVector(string propertyName, Vector4 vector) { m_vectors[propertyName] = vector; }
        public Vector4 GetVector(string propertyName) { Vector4 v; m_vectors.TryGetValue(propertyName, out v); return v; }
        public void SetTexture(string propertyName, Texture texture) { m_textures[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { Texture t; m_textures.TryGetValue(propertyName, out t); return t; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices, normals;
        public Vector2[] uv;
        public int[] triangles;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
        public Mesh sharedMesh { get { return mesh; } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public float startWidth, endWidth;
        public Color startColor, endColor;

        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class BoxCollider : Component { }

    /// <summary>Moves by its velocity and Physics.gravity in each fixed step; nothing collides.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1;
        public bool useGravity = true;

        /// <summary>
        /// The stub adds the force to velocity at once, where Unity applies it during the next
        /// physics step.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force * (Time.deltaTime / mass); }
        /// <summary>
        /// Torque here ignores mass and inertia, and Step never turns the transform by
        /// angularVelocity, unlike Unity's physics.
        /// </summary>
        public void AddTorque(Vector3 torque) { angularVelocity += torque * Time.deltaTime; }

        internal void Step(float dt)
        {
            if (useGravity) velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip lastPlayed;
        public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;
        /// <summary>
        /// isPlaying is never reset in this stub, whereas Unity clears it when a clip that doesn't
        /// loop ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public static class GUI
    {
        public static bool changed;

        public static void Label(Rect position, string text) { Host.Drawn.Add("Label " + position + " " + text); }

        /// <summary>Returns the text typed into this field (the Nth drawn this frame), if any.</summary>
        public static string TextArea(Rect position, string text, int maxLength)
        {
            string typed;
            if (Host.Typed.TryGetValue(Host.s_field++, out typed))
            {
                text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
                changed = true;
            }
            Host.Drawn.Add("TextArea " + position + " " + text);
            return text;
        }
    }

    public static class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Material mat)
        {
            Host.Drawn.Add("DrawTexture " + screenRect + " " + texture.name + " " + sourceRect + " " + mat.name);
        }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { Host.Drawn.Add("WireSphere " + center + " " + radius + " " + color); }
        public static void DrawLine(Vector3 from, Vector3 to) { Host.Drawn.Add("Line " + from + " " + to + " " + color); }
    }

    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    public class ExecuteInEditMode : Attribute { }
}
