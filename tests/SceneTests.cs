/*
 * Scene tests each build a fresh scene and drive it a frame at a time through Host by setting the
 * mouse position and button, held keys, typed field text and console lines. They then check
 * component state, material vectors and the Host.Drawn log of GUI and gizmo calls. Run, Click and
 * Throw wrap the frame stepping. Frame counts in the assertions are the timing contract: several
 * tests bracket an event between two counts, such as alive after 495 frames and gone after 505.
 */
using System.Linq;
using Ixlaria;
using Ixlaria.CrystalEmitter;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time, each in a new scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests
{
    /// <summary>
    /// Its x and y equal the 3840 by 1280 render texture size checked in
    /// RenderTextureHelperTargetsTheMainCamera. Tests turn the same point at depth 10 into a world
    /// point with ScreenToWorldPoint to find where followers, shards and the gizmo line should end
    /// up.
    /// </summary>
    static readonly Vector3 Corner = new Vector3(3840, 1280, 0);

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) Host.Frame();
    }

    /// <summary>
    /// The button is down for exactly one frame. Any later Run sees it released, so a press and its
    /// release fall on different frames.
    /// </summary>
    static void Click()
    {
        Host.MouseButton = true;
        Host.Frame();
        Host.MouseButton = false;
    }

    /// <summary>
    /// Only x and y are checked, to three decimal places, so z and w of the stored vector may hold
    /// anything.
    /// </summary>
    static void Pt(Material m, string name, float x, float y)
    {
        Vector4 v = m.GetVector(name);
        Assert.Equal(x, v.x, 3);
        Assert.Equal(y, v.y, 3);
    }

    /// <summary>
    /// The frame runs before Use, which also applies any Destroy from the previous step, so the
    /// following Thrown call sees only the new object.
    /// </summary>
    static GameObject Throw(Scene s)
    {
        Run(1);
        s.ThrowPanel.Use();
        return Thrown();
    }

    static GameObject Thrown()
    {
        // Single throws unless exactly one Exploder-tagged object carries a ThrowObject. The
        // implicit bool on the component means a destroyed one is not counted.
        return GameObject.FindGameObjectsWithTag("Exploder").Single(go => go.GetComponent<ThrowObject>());
    }

    [Fact]
    public void CornerPinWritesTheFourCornersEveryFrame()
    {
        Scene s = Scene.Build();
        Run(1);
        s.Pin.lowerLeft = new Vector2(0.25f, 0.5f);
        Run(1);
        // Only _PtA takes the new lower left; the other three stay at unit-square corners with z 0
        // and w 1.
        Assert.Equal(new Vector4(0.25f, 0.5f, 0, 1), s.Pin.material.GetVector("_PtA"));
        Assert.Equal(new Vector4(1, 0, 0, 1), s.Pin.material.GetVector("_PtB"));
        Assert.Equal(new Vector4(1, 1, 0, 1), s.Pin.material.GetVector("_PtC"));
        Assert.Equal(new Vector4(0, 1, 0, 1), s.Pin.material.GetVector("_PtD"));
    }

    [Fact]
    public void CornerPinEditorStartsShiftedAndAnEditWritesAllTwelveFields()
    {
        Scene s = Scene.Build();
        s.Editors[1].offset = new Vector2(5, 6);
        s.Editors[1].scale = new Vector2(2, 3);
        Run(1);
        Assert.Contains("Label (1290, 10, 100, 20) Upper Left:", Host.Drawn);
        Pt(s.PanelPins[1], "_PtA", 5, 6);
        // _PtC is 1280 plus the offset on each axis: 1280 + 5 = 1285 and 1280 + 6 = 1286.
        Pt(s.PanelPins[1], "_PtC", 1285, 1286);
        Pt(s.PanelPins[1], "_PtS", 2, 3);

        // Panel 1's fields in drawing order: upper left, lower left, upper right, lower right, scale, offset.
        string[] typed = { "1", "2", "3", "4", "5", "6", "7", "8", "150", "50", "10", "20" };
        // Typed fields are filled by index in the drawing order listed above. Index 6 is
        // lower-right x, which the next test uses.
        for (int i = 0; i < typed.Length; i++) Host.Typed[i] = typed[i];
        Run(1);
        Material m = s.PanelPins[0];
        // The typed offset (10, 20) is added to each corner. Upper left (1, 2) becomes _PtD (11,
        // 22), lower left goes to _PtA, upper right to _PtC and lower right to _PtB.
        Pt(m, "_PtD", 11, 22);
        Pt(m, "_PtA", 13, 24);
        Pt(m, "_PtC", 15, 26);
        Pt(m, "_PtB", 17, 28);
        // A typed scale is divided by 100: 150 and 50 become 1.5 and 0.5.
        Pt(m, "_PtS", 1.5f, 0.5f);
    }

    [Fact]
    public void CornerPinEditorKeepsTheMaterialOnABadFieldAndCapsLockHidesTheRows()
    {
        Scene s = Scene.Build();
        Run(1);
        Vector4 before = s.PanelPins[0].GetVector("_PtB");
        // An empty field, a decimal and a non-number are each rejected, leaving _PtB as it was.
        // Only a whole number is taken.
        foreach (string bad in new[] { "", "1.5", "x" })
        {
            Host.Typed[6] = bad;
            Run(1);
            Assert.Equal(before, s.PanelPins[0].GetVector("_PtB"));
        }
        Host.Typed[6] = "9";
        Run(1);
        // Index 6 is lower-right x, so "9" lands in _PtB.x while y stays 0.
        Pt(s.PanelPins[0], "_PtB", 9, 0);

        Assert.Equal(18, Host.Drawn.Count(d => d.StartsWith("Label") && d.EndsWith(":")));
        Host.Keys.Add(KeyCode.CapsLock);
        Run(1);
        // One CapsLock press hides every label and text area. The second press brings back 36 text
        // areas, which is twice the 18 labels counted before.
        Assert.DoesNotContain(Host.Drawn, d => d.StartsWith("Label") || d.StartsWith("TextArea"));
        Run(1);
        Host.Keys.Add(KeyCode.CapsLock);
        Run(1);
        Assert.Equal(36, Host.Drawn.Count(d => d.StartsWith("TextArea")));
    }

    [Fact]
    public void CursorLocksOnAClickAndIsLockedLagsAFrame()
    {
        Scene.Build();
        Click();
        Assert.True(Screen.lockCursor);
        Assert.False(Screen.showCursor);
        // Screen.lockCursor changes on the click frame itself, but IsLocked reports it only one
        // frame later.
        Assert.False(CursorLocking.IsLocked);
        Run(1);
        Assert.True(CursorLocking.IsLocked);
        Host.Keys.Add(KeyCode.Escape);
        Run(1);
        Assert.False(Screen.lockCursor);
        Assert.True(Screen.showCursor);
    }

    [Fact]
    public void LineFieldMovesAndFollowsTheHeldMouse()
    {
        Scene s = Scene.Build();
        Run(1);
        LineRenderer[] lines = s.Lines.gameObject.GetComponentsInChildren<LineRenderer>();
        Assert.Equal(18, lines.Length);
        // Children are collected in hierarchy order, so index 17 is the line named line_017.
        Assert.Equal("line_017", lines[17].gameObject.name);
        Assert.All(lines, l => Assert.Equal(260, l.positions.Length));
        Assert.All(lines, l => Assert.Same(s.Lines.lineMaterial, l.material));
        Assert.All(lines, l => Assert.Equal(s.Lines.color2, l.endColor));

        float reg40 = s.Lines.reg40;
        Vector3 end = lines[0].positions[259];
        float[] widths = lines.Select(l => l.endWidth).ToArray();
        Run(1);
        // reg40 grows by reg41 on each frame.
        Assert.Equal(reg40 + s.Lines.reg41, s.Lines.reg40, 5);
        Assert.NotEqual(end, lines[0].positions[259]);

        Host.MousePosition = Corner;
        Host.MouseButton = true;
        Run(100);
        Vector3 mouse = s.Camera.ScreenToWorldPoint(new Vector3(3840, 1280, 10));
        // After 100 frames of holding the button at Corner, the last point of the first line has
        // closed to within 2 units of the mouse's world point.
        Assert.True((lines[0].positions[259] - mouse).magnitude < 2);
        // Passes if at least one line's end width grew while the mouse was held.
        Assert.Contains(lines.Zip(widths, (l, w) => l.endWidth > w), widened => widened);
    }

    [Fact]
    public void WallDisplayDrawsThreePanelsInThreeThirds()
    {
        Scene s = Scene.Build();
        Run(1);
        Assert.Equal(new Vector3(0, 0, 30), Physics.gravity);
        Assert.True(s.App.BackgroundMovie.loop && s.App.BackgroundMovie.isPlaying);
        // Reflection reads the private m_SmartFoxClient field to check that it was created.
        Assert.NotNull(typeof(App).GetField("m_SmartFoxClient", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(s.App));
        Assert.Contains("DrawTexture (0, 0, 1280, 1280) Camera Texture (0, 0, 0.5, 1) Panel Pin 1", Host.Drawn);
        Assert.Contains("DrawTexture (1280, 0, 1280, 1280) Camera Texture (0.5, 0, 0.5, 1) Panel Pin 2", Host.Drawn);
        // The three panels are 1280 pixels wide side by side. The third uses a texture rect of
        // width -0.5, so it samples the right half with u running backwards.
        Assert.Contains("DrawTexture (2560, 0, 1280, 1280) Camera Texture (0.5, 0, -0.5, 1) Panel Pin 3", Host.Drawn);

        s.App.SplitScreenOn = false;
        Run(1);
        // With split screen off, no DrawTexture call appears in that frame's log.
        Assert.DoesNotContain(Host.Drawn, d => d.StartsWith("DrawTexture"));
    }

    [Fact]
    public void RenderTextureHelperTargetsTheMainCamera()
    {
        Scene s = Scene.Build();
        Run(1);
        Vector3 scale = s.TextureHelper.transform.localScale;
        Assert.Equal(38.41f, scale.x, 3);
        Assert.Equal(12.81f, scale.z, 3);
        RenderTexture rt = s.Camera.targetTexture;
        Assert.Equal(3840, rt.width);
        Assert.Equal(1280, rt.height);
        Assert.Equal(new Rect(0, 0, 1, 3), s.Camera.rect);
        // The camera's target texture and the pin material's _MainTex are the same object, not
        // copies.
        Assert.Same(rt, s.Pin.material.GetTexture("_MainTex"));
    }

    [Fact]
    public void CrystalsGrowWhileHeldAndExplodeOnRelease()
    {
        Scene s = Scene.Build();
        Host.MouseButton = true;
        Run(50);
        GeoCrystal[] crystals = s.Crystals.gameObject.GetComponentsInChildren<GeoCrystal>();
        // With the button held, one crystal appears per frame: 50 frames give 50 crystals. The 30
        // to 48 range allows for a varying mix of the Crystal A prefab and others.
        Assert.Equal(50, crystals.Length);
        Assert.InRange(crystals.Count(c => c.gameObject.name == "Crystal A(Clone)"), 30, 48);
        // The last crystal in child order is left out of the tag and scale checks.
        Assert.All(crystals.Take(49), c => Assert.Equal("Exploder", c.gameObject.tag));
        Assert.All(crystals.Take(49), c => Assert.InRange(c.transform.localScale.x, 0.0001f, 0.5f));
        Assert.Same(s.Crystals.ExploderObj, crystals[0].Exploder);

        Host.MouseButton = false;
        Run(1);
        // Releasing the button deactivates every crystal within one frame.
        Assert.All(crystals, c => Assert.False(c.gameObject.activeSelf));
    }

    [Fact]
    public void CrystalDiesAfterParticleLife()
    {
        Scene s = Scene.Build();
        s.Crystals.ParticleLife = 0.1f;
        Host.MouseButton = true;
        Run(1);
        GeoCrystal first = s.Crystals.gameObject.GetComponentsInChildren<GeoCrystal>()[0];
        Run(4);
        Assert.True(first);
        Run(3);
        // With a ParticleLife of 0.1, the first crystal is still alive after 5 more frames and
        // destroyed by 8.
        Assert.False(first);
    }

    [Fact]
    public void ExploderHidesAndDeactivatesEveryObjectTaggedExploder()
    {
        Scene s = Scene.Build();
        Run(1);
        // The lid is looked up before the explosion because Find skips inactive objects.
        GameObject lid = GameObject.Find("Crate 2 Lid");
        s.Crystals.ExploderObj.Explode();
        Assert.All(s.Crates, c => Assert.False(c.activeSelf || c.GetComponent<Renderer>().enabled));
        Assert.False(lid.activeSelf || lid.GetComponent<Renderer>().enabled);
        // The robot stays active after the explosion.
        Assert.True(s.Robot.activeSelf);
    }

    [Fact]
    public void MeshEmitterSpawnsShardsThatSpinGainMassAndDie()
    {
        Scene s = Scene.Build();
        Host.MousePosition = Corner;
        Click();
        Transform shard = s.Shards.transform.Cast<Transform>().First();
        // The first shard appears on the click frame, exactly at the mouse's world point at depth
        // 10.
        Assert.Equal(s.Camera.ScreenToWorldPoint(new Vector3(3840, 1280, 10)), shard.position);
        Run(1);
        Mesh mesh = shard.GetComponent<MeshFilter>().mesh;
        Assert.Equal(3, mesh.vertices.Length);
        Assert.Same(s.Shards.MeshMaterial, shard.GetComponent<MeshRenderer>().material);
        Rigidbody body = shard.GetComponent<Rigidbody>();
        Assert.NotEqual(Vector3.zero, body.angularVelocity);
        float mass = body.mass;
        Run(1);
        // Mass goes up by exactly 1 per frame, and one shard is added each frame: three after the
        // click frame and two Runs.
        Assert.Equal(mass + 1, body.mass);
        Assert.Equal(3, s.Shards.transform.childCount);
        Run(48);
        Assert.True(shard);
        Run(3);
        Assert.False(shard);
        // The shard's mesh is destroyed along with it, so the mesh's implicit bool turns false
        // too.
        Assert.False(mesh);
    }

    [Fact]
    public void MeshEmitterStopsAfterTotalLifeAndAtMaxMeshCount()
    {
        Scene s = Scene.Build();
        s.Shards.TotalLife = 0.1f;
        // A long particle life keeps every shard alive, so the child count only measures spawning.
        s.Shards.ParticleLife = 10;
        Click();
        Run(20);
        int count = s.Shards.transform.childCount;
        // A TotalLife of 0.1 allows 5 to 7 shards, and 20 more frames add none.
        Assert.InRange(count, 5, 7);
        Run(20);
        Assert.Equal(count, s.Shards.transform.childCount);

        s.Shards.TotalLife = 10;
        s.Shards.MaxMeshCount = count + 2;
        Click();
        Run(10);
        // After a fresh click with more life, spawning stops at MaxMeshCount.
        Assert.Equal(count + 2, s.Shards.transform.childCount);
    }

    [Fact]
    public void ResetPanelBringsBackWhatWasTaggedAtItsStart()
    {
        Scene s = Scene.Build();
        GameObject thrown = Throw(s);
        s.Crystals.ExploderObj.Explode();
        Host.Console.Add("old");
        Host.Keys.Add(KeyCode.R);
        Run(1);
        Assert.All(s.Crates, c => Assert.True(c.activeSelf && c.GetComponent<Renderer>().enabled));
        Assert.NotNull(GameObject.Find("Crate 2 Lid"));
        // The thrown object was created after the reset panel started, so it is left inactive
        // instead of being restored.
        Assert.False(thrown.activeSelf);
        Assert.Same(s.ResetPanel.UseClip, s.ResetPanel.GetComponent<AudioSource>().lastPlayed);
        // The reset also empties the console that held "old".
        Assert.Empty(Host.Console);
    }

    [Fact]
    public void UseClipPlaysOnlyWithAnAudioSourceAndAClip()
    {
        Scene s = Scene.Build();
        var bare = new GameObject("Bare Panel").AddComponent<PanelResetScene>();
        bare.UseClip = new AudioClip();
        Run(1);
        // A panel without an AudioSource must not throw when used.
        bare.Use();
        s.ResetPanel.UseClip = null;
        s.ResetPanel.Use();
        // A panel with a source but a null clip plays nothing.
        Assert.Null(s.ResetPanel.GetComponent<AudioSource>().lastPlayed);
    }

    [Fact]
    public void ThrowPanelThrowsAnObjectUpAndAddsOnlyMissingParts()
    {
        Scene s = Scene.Build();
        GameObject ball = s.ThrowPanel.ThrowObjects[0], box = s.ThrowPanel.ThrowObjects[1];
        s.ThrowPanel.ThrowObjects = new[] { ball };
        GameObject thrown = Throw(s);
        Assert.Equal("Ball(Clone)", thrown.name);
        // The throw starts at (0, -1, 8) with mass 20 and speed 20. A y component above 15 means
        // the velocity points mostly upward.
        Assert.Equal(new Vector3(0, -1, 8), thrown.transform.position);
        // The ball gets one BoxCollider added. The box already has one and gets no second.
        Assert.Single(thrown.GetComponentsInChildren<BoxCollider>());
        Assert.Equal(20, thrown.rigidbody.mass);
        Assert.Equal(20, thrown.rigidbody.velocity.magnitude, 3);
        Assert.True(thrown.rigidbody.velocity.y > 15);
        Assert.Same(s.ThrowPanel.UseClip, s.ThrowPanel.GetComponent<AudioSource>().lastPlayed);

        // Destroy takes effect at the end of a frame. The frame Throw runs first removes this
        // object before Thrown looks for exactly one.
        Object.Destroy(thrown);
        s.ThrowPanel.ThrowObjects = new[] { box };
        Assert.Single(Throw(s).GetComponentsInChildren<BoxCollider>());
    }

    [Fact]
    public void ThrownObjectIsDestroyedAfterTenSeconds()
    {
        Scene s = Scene.Build();
        GameObject thrown = Throw(s);
        Run(495);
        // Together with Throw's first frame, the object is alive after 496 frames and gone by 506.
        // If ten seconds is right, each frame lasts about a fiftieth of a second.
        Assert.True(thrown);
        Run(10);
        Assert.False(thrown);
    }

    [Fact]
    public void RobotCirclesItsSpawnPointFacingItsWay()
    {
        Scene s = Scene.Build();
        Run(51);
        Vector3 p = s.Robot.transform.position;
        Assert.Equal(4 * Mathf.Sin(1), p.x, 3);
        Assert.Equal(0, p.y);
        // After 51 frames the robot is at angle 1 radian on a circle of radius 4 around (0, 0,
        // 20), at (4 sin 1, 0, 20 + 4 cos 1).
        Assert.Equal(20 + 4 * Mathf.Cos(1), p.z, 3);
        Vector3 forward = s.Robot.transform.forward;
        Assert.Equal(Mathf.Cos(0.99f), forward.x, 3);
        // (cos t, -sin t) is the direction of travel on that circle. It is checked at 0.99, which
        // is 0.01 radians behind the position.
        Assert.Equal(-Mathf.Sin(0.99f), forward.z, 3);
        Assert.True(s.Robot.animation.isPlaying);
    }

    [Fact]
    public void WeaponKeysSwitchBetweenShotgunAndRpg()
    {
        Scene s = Scene.Build();
        GameObject rpgSight = s.Weapons.RPG.transform.Cast<Transform>().Single().gameObject;
        Host.Keys.Add(KeyCode.Alpha1);
        Run(1);
        Assert.True(s.Weapons.Shotgun.activeSelf && s.Weapons.Shotgun.animation.isPlaying);
        // The RPG's single child is its sight, and it goes inactive with the RPG.
        Assert.False(s.Weapons.RPG.activeSelf || rpgSight.activeSelf);
        Host.Keys.Add(KeyCode.Alpha2);
        Run(1);
        Assert.True(s.Weapons.RPG.activeSelf && rpgSight.activeSelf && s.Weapons.RPG.animation.isPlaying);
        Assert.False(s.Weapons.Shotgun.activeSelf);
        // Find skips inactive objects, so a null here holds whether the shotgun's sight is
        // inactive or absent.
        Assert.Null(GameObject.Find("Shotgun Sight"));
    }

    [Fact]
    public void GizmosShowUseRadiusAndTheMouseLine()
    {
        Scene s = Scene.Build();
        Host.MousePosition = Corner;
        Run(1);
        // Two yellow wire spheres of radius 5 at the origin are expected. The strings are built
        // with the same ToString formats that the drawing log uses.
        Assert.Equal(2, Host.Drawn.Count(d => d == "WireSphere " + Vector3.zero + " 5 " + Color.yellow));
        Assert.Contains("Line " + Vector3.zero + " " + s.Camera.ScreenToWorldPoint(new Vector3(3840, 1280, 10)) + " " + Color.blue, Host.Drawn);
    }
}
