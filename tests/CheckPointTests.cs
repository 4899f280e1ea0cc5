/*
 * Checks the checkpoint, text trigger and revival behaviour by building the example scene afresh
 * for each test, feeding trigger entries through SendMessage and stepping the static engine clock.
 * xUnit makes a new class instance per test, so the field initializer resets the engine and builds
 * a new scene before the constructor adds counting listeners, sets the line's progress, audio time
 * and facing to 25 %, 12.5 s and (0, 90, 0), and plays one frame so every Start has run. Each test
 * then changes a setting or the line's state, enters a trigger, plays frames and asserts on
 * positions, colours, fog, camera values and tagged object counts.
 */
using AlsaTec.Animations;
using AlsaTec.Basic;
using UnityEngine;
using Xunit;

// The example's scene is static engine state, so tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The checkpoint scripts in the example's scene, played frame by frame
public class CheckPointTests
{
    readonly ExampleScene s = new ExampleScene();
    int triggered;
    int revived;

    public CheckPointTests()
    {
        s.CheckPoint.TriggerEvents.AddListener(() => triggered++);
        s.CheckPoint.RevivalEvents.AddListener(() => revived++);
        s.Line.mainObjects.Percentage = 25;
        s.Line.start_audio.time = 12.5f;
        s.Line.mainObjects.Forward = new Vector3(0, 90, 0);
        Engine.Step(0.25f);
    }

    void Enter(Component trigger, Collider other) => trigger.gameObject.SendMessage("OnTriggerEnter", other);

    Color TextColor => s.Text.GetComponent<TextMesh>().color;

    /// <summary>
    /// Includes the scene's template Particle object, so 1 means no clone and 2 means one spawned
    /// particle.
    /// </summary>
    static int Particles() => GameObject.FindGameObjectsWithTag("Particle").Length;

    [Fact]
    public void LineReachingTheCheckpointRecordsItMovesTheTextAndTakesTheDiamond()
    {
        // Moved before a frame; the assertions below expect the trigger to follow it, Pos to
        // become (-90, 0, 120) and the text to start fully transparent.
        s.CheckPoint.transform.position = new Vector3(20, 0, 40);
        Engine.Step(0.25f);
        Assert.Equal(new Vector3(20, 0, 40), s.Trigger.transform.position);
        Assert.Equal(new Vector3(-90, 0, 120), s.CheckPoint.Pos);
        Assert.Equal(new Color(0, 0, 0, 0), TextColor);

        // The entry is expected to raise TriggerEvents once, make this the line's checkpoint, copy
        // the line's facing, audio time and percentage, hide the diamond and add one particle
        // clone.
        Enter(s.Trigger, s.LineCollider);
        Assert.Equal(1, triggered);
        Assert.Same(s.CheckPoint.gameObject, s.Line.CheckPoint);
        Assert.Equal(new Vector3(0, 90, 0), s.CheckPoint.RevivalForward);
        Assert.Equal(12.5f, s.CheckPoint.RevivalAudioTime);
        Assert.Equal(25, s.CheckPoint.RevivalPercentage);
        Assert.False(s.Diamond.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(2, Particles());

        // Made opaque by hand so the later fade can be seen: two seconds on, the text is expected
        // at Pos and still white, transparent by five seconds while the particle still exists, and
        // the particle gone by ten.
        s.Text.GetComponent<TextMesh>().color = Color.white;
        ExampleScene.Play(Time.time + 2);
        Assert.Equal(s.CheckPoint.Pos, s.Text.transform.position);
        Assert.Equal(Color.white, TextColor);
        ExampleScene.Play(Time.time + 3);
        Assert.Equal(new Color(0, 0, 0, 0), TextColor);
        Assert.Equal(2, Particles());
        ExampleScene.Play(Time.time + 5);
        Assert.Equal(1, Particles());
    }

    [Fact]
    public void LineFadesTheTextInOverOneSecond()
    {
        // An orange, fully opaque target; from the transparent start, a one-second linear fade
        // reaches alpha 0.5 after two quarter-second frames and the exact colour after four.
        s.TextTrigger.Color = new Color(1, 0.5f, 0, 1);
        Enter(s.TextTrigger, s.LineCollider);
        ExampleScene.Play(Time.time + 0.5f);
        Assert.Equal(0.5f, TextColor.a, 0.01f);
        ExampleScene.Play(Time.time + 0.5f);
        Assert.Equal(new Color(1, 0.5f, 0, 1), TextColor);
    }

    [Fact]
    public void OtherCollidersTriggerNothing()
    {
        // A collider whose object has no MainLine; neither trigger is expected to react, even
        // after a second of frames.
        var rock = new GameObject("Rock").AddComponent<Collider>();
        Enter(s.Trigger, rock);
        Enter(s.TextTrigger, rock);
        ExampleScene.Play(Time.time + 1);
        Assert.Equal(0, triggered);
        Assert.Null(s.Line.CheckPoint);
        Assert.True(s.Diamond.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(new Color(0, 0, 0, 0), TextColor);
    }

    [Fact]
    public void AutoRecordOffKeepsTheInspectorValues()
    {
        // With AutoRecord off, the values set here are expected to survive the entry, and
        // RevivalForward to stay at its zero default.
        s.CheckPoint.AutoRecord = false;
        s.CheckPoint.RevivalPercentage = 5;
        s.CheckPoint.RevivalAudioTime = 2;
        Enter(s.Trigger, s.LineCollider);
        Assert.Equal(5, s.CheckPoint.RevivalPercentage);
        Assert.Equal(2f, s.CheckPoint.RevivalAudioTime);
        Assert.Equal(Vector3.zero, s.CheckPoint.RevivalForward);
    }

    [Fact]
    public void AutoLineForwardOffRecordsLineForward()
    {
        // With AutoLineForward off, the facing comes from LineForward, (0, 45, 0), instead of the
        // line's (0, 90, 0), while the percentage is still recorded.
        s.CheckPoint.AutoLineForward = false;
        s.CheckPoint.LineForward = new Vector3(0, 45, 0);
        Enter(s.Trigger, s.LineCollider);
        Assert.Equal(new Vector3(0, 45, 0), s.CheckPoint.RevivalForward);
        Assert.Equal(25, s.CheckPoint.RevivalPercentage);
    }

    [Fact]
    public void HiddenDiamondSpawnsNoParticle()
    {
        // A diamond that is already hidden is expected to spawn no clone, leaving only the
        // template.
        s.Diamond.GetComponent<MeshRenderer>().enabled = false;
        Enter(s.Trigger, s.LineCollider);
        Assert.Equal(1, Particles());
    }

    [Fact]
    public void RevivalPutsTheLineBackAtTheCheckpoint()
    {
        // The checkpoint is reached first so it holds the constructor's 25 %, 12.5 s and (0, 90,
        // 0); the lines after it fake a death with other values that revival must undo.
        Enter(s.Trigger, s.LineCollider);
        ExampleScene.Play(Time.time + 1);
        s.Line.transform.position = new Vector3(60, 0, 90);
        s.Line.mainObjects.Percentage = 70;
        s.Line.start_audio.time = 40;
        s.Line.start_audio.volume = 0;
        s.Line.Over = true;
        s.Line.DiamondCount = 1;
        s.Diamond.GetComponent<SphereCollider>().enabled = false;
        // An extra object tagged LineTail, expected to be destroyed one frame after revival.
        new GameObject("Tail") { tag = "LineTail" };
        s.Animated.ForEach(a => a.transform.position = a.transform.eulerAngles = a.transform.localScale = new Vector3(5, 5, 5));
        // A grey fog, a camera offset and ActiveDistance off make revival's effects
        // distinguishable from the defaults.
        s.CheckPoint.FogColor = new Color(0.5f, 0.5f, 0.5f, 1);
        s.CheckPoint.CameraPosition = new Vector3(0, 10, -10);
        s.CheckPoint.ActiveDistance = false;
        Engine.Step(0.25f);

        // Checked straight after the call: what revival sets directly, before any frame runs
        // tweens or delayed calls, including a line left disabled.
        s.CheckPoint.Revival();
        Assert.Equal(1, revived);
        Assert.Equal(s.CheckPoint.transform.position, s.Line.transform.position);
        Assert.Equal(25, s.Line.mainObjects.Percentage);
        Assert.Equal(new Vector3(0, 90, 0), s.Line.mainObjects.Forward);
        Assert.Equal(new Vector3(0, 90, 0), s.Line.transform.eulerAngles);
        Assert.False(s.Line.GetComponent<Rigidbody>().isKinematic);
        Assert.False(s.Line.Over);
        Assert.True(s.Line.Is_Stop);
        Assert.False(s.Line.start);
        Assert.Equal(12.5f, s.Line.start_audio.time);
        Assert.Equal(1f, s.Line.start_audio.volume);
        Assert.Equal(0, s.Line.DiamondCount);
        Assert.True(s.Follower.Following);
        Assert.True(s.Diamond.GetComponent<MeshRenderer>().enabled);
        Assert.True(s.Diamond.GetComponent<SphereCollider>().enabled);
        Assert.True(RenderSettings.fog);
        Assert.False(s.Line.enabled);

        // After one frame the tail is gone, the fog takes FogColor, the follower runs at speed 20,
        // and each animation is back at (1, 1, 1) on the property its type changes.
        Engine.Step(0.25f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("LineTail"));
        Assert.Equal(s.CheckPoint.FogColor, RenderSettings.fogColor);
        Assert.Equal(20, s.Follower.FollowSpeed);
        foreach (var a in s.Animated)
            Assert.Equal(new Vector3(1, 1, 1), a is RatateMax or AddRotate ? a.transform.eulerAngles : a is ScaleMax or AddScale ? a.transform.localScale : a.transform.position);
        // After the second frame the linear fog range is expected at 0 to 0.01.
        Engine.Step(0.25f);
        Assert.Equal(0, RenderSettings.fogStartDistance);
        Assert.Equal(0.01f, RenderSettings.fogEndDistance);
        // The line is still disabled three frames after revival and enabled on the fourth, one
        // second in.
        ExampleScene.Play(Time.time + 0.25f);
        Assert.False(s.Line.enabled);
        Engine.Step(0.25f);
        Assert.True(s.Line.enabled);

        // By then fog and camera are expected back at the checkpoint's restore values, with the
        // distance still at the scene's 40.
        ExampleScene.Play(Time.time + 1.5f);
        Assert.Equal(s.CheckPoint.RestoreFogColor, RenderSettings.fogColor);
        Assert.Equal(s.CheckPoint.RestoreFogDensity, RenderSettings.fogDensity);
        Assert.Equal(s.CheckPoint.StartValue, RenderSettings.fogStartDistance);
        Assert.Equal(s.CheckPoint.EndValue, RenderSettings.fogEndDistance);
        Assert.Equal(new Vector3(0, 10, -10), s.Follower.AddPosition);
        Assert.Equal(Vector3.zero, s.Follower.Rotate);
        Assert.Equal(40, s.Follower.DistanceFromObject);
        Assert.Equal(s.CheckPoint.CameraFollowSpeed, s.Follower.FollowSpeed);
    }

    [Fact]
    public void RevivalSetsTheFogModeFromModeThenFromRestoreMode()
    {
        // Mode is expected to apply at once and RestoreMode within half a second; the engine's
        // enum is written in full because CheckPoint.FogMode is a different type with the same
        // name.
        s.CheckPoint.Mode = CheckPoint.FogMode.Exponential;
        s.CheckPoint.RestoreMode = CheckPoint.FogMode.Linear;
        s.CheckPoint.Revival();
        Assert.Equal(UnityEngine.FogMode.Exponential, RenderSettings.fogMode);
        ExampleScene.Play(Time.time + 0.5f);
        Assert.Equal(UnityEngine.FogMode.Linear, RenderSettings.fogMode);
    }
}
