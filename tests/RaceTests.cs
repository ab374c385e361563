/*
 * Tests race pieces: lap counting and finishing, a knocked cone returning to its start, camera
 * switching between targets, ghost wheel and smoke animation, a flare facing a sound point, a
 * vignette toggle and a sound switch. N and G build bare objects, Eq and Q compare with small
 * tolerances, and messages such as OnTriggerExit are sent by hand instead of through physics.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests : HostTest
{
    /// <summary>
    /// SetParent with false keeps local values, and a null parent leaves the object at the root.
    /// </summary>
    static Transform N(string n, Transform p = null) { var t = new GameObject(n).transform; t.SetParent(p, false); return t; }
    static C G<C>(string n, Transform p = null) where C : Component => N(n, p).gameObject.AddComponent<C>();
    static Vector3 V(float x, float y, float z) => new(x, y, z);
    static void Eq(Vector3 a, Vector3 b) => Assert.True((a - b).magnitude < 1e-3f);
    static void Q(Quaternion a, Quaternion b) => Assert.True(Quaternion.Angle(a, b) < .01f);
    [Fact]
    public void LapsCountBackUndoesLastFinishes_NewCounterReplaces()
    {
        RaceEnvironment.isRace = true; RaceEnvironment.Setup.Race = new RaceSetup { Laps = 2 };
        // The line is turned 90 degrees around Y, and X drives the car along the X axis, where
        // positive speed counts forward.
        var lc = G<LapCounter>("Line"); lc.transform.rotation = Quaternion.Euler(0, 90, 0);
        Host.Frame();
        // The lap box starts inactive; the GUI is expected to activate it within a frame.
        var gui = G<GameGUI>("GUI"); var box = N("Box"); box.gameObject.SetActive(false);
        gui.Laps = G<Text>("L", box);
        (gui.FinishPanel = new GameObject("Fin")).SetActive(false);
        Host.Frame();
        Assert.True(box.gameObject.activeSelf);
        var car = G<Rigidbody>("Car"); var body = G<Collider>("Body", car.transform);
        var s = gui.Laps.text;
        // Layer 8 is the default, so only the call with layer 0 sends a body on another layer.
        void X(float v, int l = 8) { body.gameObject.layer = l; car.velocity = V(v, 0, 0); lc.SendMessage("OnTriggerExit", body); s += " " + gui.Laps.text; }
        X(-5); X(5); X(5); X(5, 0); X(-5); X(5);
        Assert.False(gui.FinishPanel.activeSelf);
        X(5);
        // Trace from 1/2: the -5 changes nothing shown, the next +5 cancels it, then 2/2; layer 0
        // is ignored; -5 undoes to 1/2, +5 gives 2/2, and a final +5 gives 3/2 and the finish
        // panel.
        Assert.Equal("1/2 1/2 1/2 2/2 2/2 1/2 2/2 3/2", s);
        Assert.True(gui.FinishPanel.activeSelf);
        RaceEnvironment.Setup.Race = new RaceSetup(); var b = G<LapCounter>("B"); Host.Frame();
        // After a new counter is added with a fresh setup, both counters are expected to be gone.
        Assert.False(lc || b);
    }
    [Fact]
    public void CarKnocksCone_Back20sUnseen()
    {
        ConusBlocker c = null;
        Host.Build(() => { c = G<Rigidbody>("Cone").gameObject.AddComponent<ConusBlocker>(); G<Renderer>("Mesh", c.transform);
            c.Crash = G<AudioSource>("Crash").gameObject.AddComponent<PlaySound>(); });
        var t = c.transform; var rb = c.GetComponent<Rigidbody>();
        // Two frames pass at (3,0,4), the pose the cone is expected to return to.
        t.position = V(3, 0, 4); Host.Frames(2);
        var car = new GameObject("Car");
        void Hit(float i) => c.SendMessage("OnCollisionEnter", new Collision { gameObject = car, impulse = V(0, 0, i), contacts = new[] { new ContactPoint { normal = Vector3.right } } });
        // The car is on layer 0 here, so the hit is expected to be ignored.
        Hit(10); Assert.False(c.Crash.pAS.isPlaying);
        car.layer = 8; Hit(10); Hit(1);
        // Only layer 8 hits count; after impulses 10 and 1 the sound plays and velocity is
        // (7,7,0).
        Assert.True(c.Crash.pAS.isPlaying); Eq(V(7, 7, 0), rb.velocity);
        t.position = V(9, 1, 9); t.rotation = Quaternion.Euler(80, 0, 0);
        t.Find("Mesh").SendMessage("OnBecameInvisible");
        // The return happens between 19.9 and 20.1 seconds after the mesh becomes invisible.
        Host.Run(19.9f); Eq(V(9, 1, 9), t.position);
        Host.Run(.2f); Eq(V(3, 0, 4), t.position);
        Q(Quaternion.identity, t.rotation);
        Eq(Vector3.zero, rb.velocity);
    }
    [Fact]
    public void CameraSwitchesToOneTargetLeft()
    {
        // Target is static, so it is cleared to keep earlier tests from leaking into this one.
        CameraManager.Target = null;
        RaceCamera a = null, b = null; DroneCamera d = null;
        var pivot = N("Pivot");
        Host.Build(() => { G<CameraManager>("CM"); a = G<RaceCamera>("A"); b = G<RaceCamera>("B"); b.Type = CameraType.DRONE;
            G<RCC_Camera>("RCC").pivot = pivot.gameObject; d = G<DroneCamera>("Drone"); d.CameraPos = N("Pos", d.transform); });
        a.transform.position = V(0, 5, 0); b.transform.position = V(100, 0, 0); a.Distance = b.Distance = 10;
        var car = N("Car"); car.position = V(5, 0, 0);
        Host.Frame(); Assert.Null(pivot.parent);
        // With a target at (5,0,0) the pivot is expected on the drone's CameraPos.
        CameraManager.Target = car; Host.Frame();
        Assert.Same(d.CameraPos, pivot.parent);
        // Moving the car onto drone camera B is expected to disable B and hand the pivot to A at
        // A's position.
        car.position = b.transform.position; Host.Frame();
        Assert.False(b.gameObject.activeSelf);
        Assert.Same(a.transform, pivot.parent);
        Eq(a.transform.position, pivot.position);
    }
    [Fact]
    public void GhostWheels_Smoke()
    {
        var g = G<GhostRacer>("Ghost"); var t = g.transform;
        // Front wheels sit under steering parents FL and FR; rear wheels hang directly off the
        // ghost.
        g.FLWheel = N("W", g.FL = N("FL", t)); g.FRWheel = N("W", g.FR = N("FR", t)); g.RLWheel = N("W", t); g.RRWheel = N("W", t);
        // A 0.2 forward step in one frame is expected to roll each wheel 10 degrees.
        var ps = g.PSSmoke = G<ParticleSystem>("S", t); Host.Frame(); t.position += t.forward * .2f; Host.Frame();
        Q(Quaternion.AngleAxis(10, Vector3.left), g.RLWheel.localRotation);
        Q(Quaternion.AngleAxis(10, Vector3.right), g.FRWheel.localRotation);
        // Thirty 2-degree turns are expected to steer FR to 45 degrees of yaw.
        for (int i = 0; i < 30; i++) { t.Rotate(V(0, 2, 0)); t.position += t.forward * .1f; Host.Frame(); }
        Assert.Equal(45, g.FR.localEulerAngles.y, 1);
        // With timeScale 0 the ghost still moves, but the wheels must not roll, while smoke keeps
        // the particles it has.
        Time.timeScale = 0; var w = g.FLWheel.localRotation; t.position += t.forward; Host.Frame();
        Assert.Equal(w, g.FLWheel.localRotation);
        Assert.True(ps.particleCount > 0); Time.timeScale = 1;
        RaceRecorder.Frame F(float s, bool on) => new() { Time = s, Rotation = t.rotation, Smoke = on };
        G<RaceRecorder>("R").Frames = new[] { F(0, true), F(1, false), F(2, false) };
        // The recorder's first frame turns smoke on and clears the old particles; by 1.1 seconds
        // the frame with smoke off has stopped emission.
        Host.Frame(); Assert.True(ps.isEmitting && ps.particleCount == 0);
        Host.Run(1.1f); Assert.False(ps.isEmitting);
    }
    [Fact]
    public void FlareFacesPointsSound()
    {
        var f = G<Plane_Flare>("Flare").transform; var p = N("Points_Sound");
        // The flare sits at the origin, so facing the point means forward equals the point's
        // normalized position.
        foreach (var v in new[] { V(3, 4, 5), V(-2, 0, 1) }) { p.position = v; Host.Frame(); Eq(v.normalized, f.forward); }
    }
    [Fact]
    public void VignetteOffOn()
    {
        var v = G<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>("Cam");
        var tog = G<Vig_tog>("Tog"); tog.Camera = v.gameObject;
        // Each button is named after the toggle method it calls.
        GameObject B(string m) { var b = UI<Button>(m); b.onClick.AddPersistentListener(tog, m); return b.gameObject; }
        Host.Click(B("Off")); Assert.False(v.enabled);
        Host.Click(B("On")); Assert.True(v.enabled);
    }
    [Fact]
    public void SoundOffStopsLatest()
    {
        // Each call makes a switch whose sound is already playing and runs a frame before
        // returning it.
        CustomSoundSwith S() { var s = G<AudioSource>("S").gameObject.AddComponent<CustomSoundSwith>();
            (s.Sound = s.gameObject.AddComponent<PlaySound>()).Play(); Host.Frame(); return s; }
        var a = S(); var b = S();
        Assert.Same(b, CustomSoundSwith.Instance);
        // Instance is the switch made last, and Off stops only that switch's sound.
        b.Off(); Assert.False(b.Sound.pAS.isPlaying); Assert.True(a.Sound.pAS.isPlaying);
    }
}
