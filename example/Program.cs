// Does the engine's part for the scripts in src/: builds one scene as an engine scene would hold it,
// with blank materials, textures and clips in place of art, then runs one frame for each line of
// standard input and prints what a person would see.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Ixlaria;
using Ixlaria.CrystalEmitter;
using Ixlaria.RandomMeshEmitter;
using UnityEngine;

/// <summary>
/// Holds every object that Print reports on, so the report reads these fields instead of looking
/// objects up by name.
/// </summary>
public class Scene
{
    public Camera Camera;
    public App App;
    public Material[] PanelPins = new Material[3];
    public CornerPinEditor[] Editors = new CornerPinEditor[3];
    public CornerPin Pin;
    public RenderTextureHelper TextureHelper;
    public GLLineManager Lines;
    public GeocentricCrystalEmitter Crystals;
    public Emitter Shards;
    public GameObject[] Crates = new GameObject[2];
    public PanelResetScene ResetPanel;
    public PanelThrowObject ThrowPanel;
    public GameObject Robot;
    public WeaponManager Weapons;

    public static Scene Build()
    {
        // Must run before any GameObject is made. NewScene empties the scene list, zeroes time and
        // input, and seeds Random with 1, so the same input lines give the same output on every
        // run.
        Host.NewScene(3840, 1280);
        var s = new Scene();
        // Camera.main finds this camera by its MainCamera tag. It sits 10 units behind the origin,
        // and ScreenToWorldPoint measures from this position.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        s.Camera = camera.AddComponent<Camera>();

        s.App = new GameObject("App").AddComponent<App>();
        s.App.DisplayCamera = s.Camera;
        s.App.CameraTexture1 = new Texture { name = "Camera Texture" };
        s.App.BackgroundMovie = new MovieTexture { name = "Background Movie" };
        for (int i = 0; i < 3; i++)
        {
            s.PanelPins[i] = new Material { name = "Panel Pin " + (i + 1) };
            s.Editors[i] = new GameObject("Corner Pin Editor " + (i + 1)).AddComponent<CornerPinEditor>();
            // whichPanel counts from 1, so editor i drives PanelPins[i] as panel i + 1.
            s.Editors[i].whichPanel = i + 1;
            s.Editors[i].material = s.PanelPins[i];
            s.Editors[i].upperLeft = new Vector2(0, 1280);
            s.Editors[i].upperRight = new Vector2(1280, 1280);
            s.Editors[i].lowerRight = new Vector2(1280, 0);
        }
        // App is given the same Material objects the editors hold, so Print's panel pin lines show
        // what either of them wrote.
        s.App.CornerPinMaterial_1 = s.PanelPins[0];
        s.App.CornerPinMaterial_2 = s.PanelPins[1];
        s.App.CornerPinMaterial_3 = s.PanelPins[2];

        var quad = new GameObject("Pinned Quad");
        s.Pin = quad.AddComponent<CornerPin>();
        s.Pin.material = new Material { name = "Quad Pin" };
        s.Pin.lowerRight = new Vector2(1, 0);
        s.Pin.upperRight = new Vector2(1, 1);
        s.Pin.upperLeft = new Vector2(0, 1);
        s.TextureHelper = quad.AddComponent<RenderTextureHelper>();
        // The helper and the pin share the Quad Pin material, which Print reports after the three
        // panel pins.
        s.TextureHelper.cornerPinMaterial = s.Pin.material;

        s.Lines = new GameObject("Lines").AddComponent<GLLineManager>();
        s.Lines.lineMaterial = new Material { name = "Line" };
        s.Lines.color2 = new Color(0.2f, 0.6f, 1f, 0.5f);

        s.Crystals = new GameObject("Crystal Emitter").AddComponent<GeocentricCrystalEmitter>();
        // Prefabs stay out of the scene, so their scripts don't run and FindGameObjectsWithTag
        // doesn't see them.
        s.Crystals.Crystal1Prefab = Prefab("Crystal A").AddComponent<GeoCrystal>();
        s.Crystals.Crystal2Prefab = Prefab("Crystal B").AddComponent<GeoCrystal>();
        s.Crystals.ExploderObj = new GameObject("Exploder").AddComponent<ExploderObject>();

        GameObject shard = Prefab("Shard");
        shard.AddComponent<RandomMeshParticle>();
        shard.AddComponent<MeshFilter>();
        shard.AddComponent<Rigidbody>();
        s.Shards = new GameObject("Mesh Emitter").AddComponent<Emitter>();
        s.Shards.MeshContainer = shard;
        s.Shards.MeshMaterial = new Material { name = "Shard" };
        s.Shards.MainCamera = s.Camera;

        for (int i = 0; i < 2; i++)
        {
            // Shown adds the MeshRenderer that Print reads from each crate. The Exploder tag makes
            // both crates targets of ExploderObject.Explode. 3 * i - 2 puts them at x = -2 and x =
            // 1.
            s.Crates[i] = Shown("Crate " + (i + 1));
            s.Crates[i].tag = "Exploder";
            s.Crates[i].transform.position = new Vector3(3 * i - 2, 0, 5);
        }
        // The lid has no tag, but it is a child of crate 2. Explode's SetVisible and
        // SetActiveRecursively therefore hide and deactivate it along with that crate.
        Shown("Crate 2 Lid").transform.parent = s.Crates[1].transform;

        s.ResetPanel = Panel<PanelResetScene>("Reset Panel", "Reset Clip");
        s.ThrowPanel = Panel<PanelThrowObject>("Throw Panel", "Throw Clip");
        s.ThrowPanel.ThrowBox = new GameObject("Throw Box");
        s.ThrowPanel.ThrowBox.transform.position = new Vector3(0, -3, 8);
        GameObject box = Prefab("Box");
        box.AddComponent<BoxCollider>();
        s.ThrowPanel.ThrowObjects = new[] { Prefab("Ball"), box };

        s.Robot = new GameObject("Robot");
        s.Robot.transform.position = new Vector3(0, 0, 20);
        s.Robot.AddComponent<Animation>();
        s.Robot.AddComponent<RobotScript>();

        s.Weapons = new GameObject("Weapons").AddComponent<WeaponManager>();
        s.Weapons.Shotgun = Weapon<ShotgunController>("Shotgun");
        s.Weapons.RPG = Weapon<RPGController>("RPG");
        // The RPG starts inactive, so Print names the shotgun until the RPG is made active.
        s.Weapons.RPG.SetActive(false);

        new GameObject("Cursor").AddComponent<CursorLocking>();
        return s;
    }

    static GameObject Prefab(string name)
    {
        GameObject go = Host.Prefab(name);
        go.AddComponent<MeshRenderer>();
        return go;
    }

    static GameObject Shown(string name)
    {
        var go = new GameObject(name);
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>
    /// Print reads lastPlayed from this AudioSource to report what the panel played.
    /// </summary>
    static T Panel<T>(string name, string clip) where T : UseObject, new()
    {
        var go = new GameObject(name);
        go.AddComponent<AudioSource>();
        T panel = go.AddComponent<T>();
        panel.UseClip = new AudioClip { name = clip };
        return panel;
    }

    /// <summary>
    /// Each weapon gets an Animation because its controller's OnActivate calls Play on it, and
    /// Print reports whether it is playing.
    /// </summary>
    static GameObject Weapon<T>(string name) where T : MonoBehaviour, new()
    {
        GameObject go = Shown(name);
        go.AddComponent<Animation>();
        go.AddComponent<T>();
        Shown(name + " Sight").transform.parent = go.transform;
        return go;
    }

    /// <summary>Runs the frames of one input line; false, with a report, for a word it doesn't know.</summary>
    public bool Apply(string line)
    {
        // Actions are only queued while the words are read. A line with an unknown word therefore
        // changes no input and runs no frame.
        var input = new List<Action>();
        // One frame always runs, and each wait n adds n more. For example, "mouse 100 200 press
        // wait 3" moves the mouse, holds the button and runs 4 frames.
        int frames = 1;
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < words.Length; i++)
        {
            // n and key are declared inside the loop, so each queued lambda keeps its own value
            // rather than the last one parsed.
            int n = 0;
            KeyCode key;
            string word = words[i];
            // mouse needs two numbers after it. If either fails to parse, the word ends up in the
            // unknown branch.
            if (word == "mouse" && i + 2 < words.Length && float.TryParse(words[i + 1], out float x) && float.TryParse(words[i + 2], out float y))
            {
                input.Add(() => Host.MousePosition = new Vector3(x, y, 0));
                i += 2;
            }
            else if (word == "press" || word == "release")
                input.Add(() => Host.MouseButton = word == "press");
            else if (word == "key" && i + 1 < words.Length && Enum.TryParse(words[++i], out key))
                input.Add(() => Host.Keys.Add(key));
            else if (word == "type" && i + 2 < words.Length && int.TryParse(words[i + 1], out n))
            {
                // A lone pair of quotes stands for empty text, since words are split on spaces and
                // no word can be empty or hold a space. n is the field's place in the order the
                // next frame draws its GUI fields.
                string text = words[i + 2] == "\"\"" ? "" : words[i + 2];
                input.Add(() => Host.Typed[n] = text);
                i += 2;
            }
            else if (word == "use")
                input.Add(() => ThrowPanel.Use());
            else if (word == "wait" && i + 1 < words.Length && int.TryParse(words[++i], out n))
                frames += n;
            else
            {
                Console.WriteLine("unknown: " + word + " (line skipped)");
                return false;
            }
        }
        // All input is set before the first frame. Frame clears Keys and Typed at its end, so keys
        // and typed text reach the first frame only, while the mouse position and button stay as
        // set.
        input.ForEach(a => a());
        for (int f = 0; f < frames; f++) Host.Frame();
        return true;
    }

    public void Print()
    {
        Console.WriteLine("t " + Time.time.ToString("F2") + "  cursor " + (Screen.lockCursor ? "locked" : "free") + (Screen.showCursor ? ", shown" : ", hidden"));
        // A property that was never set prints as a zero vector, because the stub's GetVector
        // falls back to the default.
        foreach (Material m in new[] { PanelPins[0], PanelPins[1], PanelPins[2], Pin.material })
            Console.WriteLine(m.name + ": A " + m.GetVector("_PtA") + " B " + m.GetVector("_PtB") + " C " + m.GetVector("_PtC") + " D " + m.GetVector("_PtD") + " S " + m.GetVector("_PtS"));
        // Drawn holds only what the last frame drew.
        Host.Drawn.ForEach(d => Console.WriteLine("drawn: " + d));
        LineRenderer[] lines = Lines.gameObject.GetComponentsInChildren<LineRenderer>();
        if (lines.Length > 0) Console.WriteLine("lines " + lines.Length + ", first from " + lines[0].positions[0] + " to " + lines[0].positions[lines[0].positions.Length - 1]);
        // Emitter keeps its virtual emitters in a private field, read here by reflection. If that
        // field is renamed, GetField returns null and this line throws.
        var emitters = (IEnumerable)typeof(Emitter).GetField("m_VirtualEmitterList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Shards);
        int active = 0;
        foreach (VirtualEmitter e in emitters) if (e.Active) active++;
        // Crystals are counted among all objects under the emitter, while shards are counted as
        // direct children only.
        Console.WriteLine("crystals " + Crystals.gameObject.GetComponentsInChildren<GeoCrystal>().Length + ", shards " + Shards.transform.childCount + ", active emitters " + active);
        foreach (GameObject go in Crates)
            Console.WriteLine(go.name + (go.activeSelf ? " active" : " inactive") + (go.GetComponent<Renderer>().enabled ? ", shown" : ", hidden"));
        GameObject weapon = Weapons.RPG.activeSelf ? Weapons.RPG : Weapons.Shotgun;
        Console.WriteLine("weapon " + weapon.name + (weapon.animation.isPlaying ? ", animation playing" : "") + "; robot at " + Robot.transform.position);
        // Thrown objects are found by the Exploder tag and told apart from the crates by their
        // ThrowObject script.
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Exploder"))
            if (go.GetComponent<ThrowObject>()) Console.WriteLine("thrown " + go.name + " at " + go.transform.position + " velocity " + go.rigidbody.velocity);
        foreach (UseObject panel in new UseObject[] { ResetPanel, ThrowPanel })
        {
            // lastPlayed is never cleared, so once a panel plays, every later report repeats it.
            AudioClip played = panel.GetComponent<AudioSource>().lastPlayed;
            if (played) Console.WriteLine(panel.gameObject.name + " played " + played.name);
        }
        // The console record is only emptied by NewScene or Debug.ClearDeveloperConsole, so an
        // error keeps showing in each report until then.
        Host.Console.ForEach(c => Console.WriteLine("console: " + c));
    }
}

static class Program
{
    static void Main()
    {
        Scene scene = Scene.Build();
        string line;
        // Reads until the end of input. A line that Apply rejects prints only its own report.
        while ((line = Console.ReadLine()) != null)
            if (scene.Apply(line)) scene.Print();
    }
}
