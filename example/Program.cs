// The start: plays the engine's part. It builds one scene in code, as a loaded scene would hold
// it, then plays frames and delivers the physics engine's OnTriggerEnter by SendMessage.
using System;
using System.Collections.Generic;
using AlsaTec.Animations;
using AlsaTec.Basic;
using AlsaTec.Camera;
using UnityEngine;
using UnityEngine.UI;

// Building the scene resets the static engine first, so the clock starts at zero and only this
// scene's objects exist.
var s = new ExampleScene();
// The first frame moves the clock to 0.25 s and runs each enabled component's Start before its
// Update; the animation objects record their (1, 1, 1) start values here, which revival later puts
// back.
Engine.Step(0.25f);
// Printed before anything enters a trigger; with the checkpoint at (20, 0, 40) instead, the tests
// expect Pos (-90, 0, 120) and a fully transparent text.
Console.WriteLine($"1. trigger at {s.Trigger.transform.position}, Pos {s.CheckPoint.Pos}, text {s.Text.GetComponent<TextMesh>().color}");
Console.WriteLine($"   tip: {s.Tips.text.text}");

// A collider on an object with no MainLine, the case the tests expect both triggers to ignore, so
// the print below shows none and a shown diamond.
var rock = new GameObject("Rock").AddComponent<Collider>();
s.Trigger.gameObject.SendMessage("OnTriggerEnter", rock);
// The line's checkpoint is tested through the engine's bool conversion, false for null or for a
// destroyed object.
Console.WriteLine($"2. a rock enters: line checkpoint {(s.Line.CheckPoint ? s.Line.CheckPoint.name : "none")}, diamond shown {s.Diamond.GetComponent<MeshRenderer>().enabled}");
// These four lines give the line the state a run would have on reaching the checkpoint, which the
// trigger records when the line enters: 25 %, 12.5 s of audio, facing (0, 90, 0).
s.Line.mainObjects.Percentage = 25;
s.Line.start_audio.time = 12.5f;
s.Line.mainObjects.Forward = new Vector3(0, 90, 0);
s.Line.transform.position = s.CheckPoint.transform.position;
// Both triggers get the line's own collider, as the physics engine would pass it; the text trigger
// fades the text towards TextTrigger.Color, white in this scene.
s.TextTrigger.gameObject.SendMessage("OnTriggerEnter", s.LineCollider);
s.Trigger.gameObject.SendMessage("OnTriggerEnter", s.LineCollider);
Console.WriteLine($"   the line enters: line checkpoint {s.Line.CheckPoint.name}, recorded {s.CheckPoint.RevivalPercentage}% at {s.CheckPoint.RevivalAudioTime} s facing {s.CheckPoint.RevivalForward}");
// Minus one leaves out the Particle object the scene builds as the checkpoint's template, which
// carries the same tag as its clones.
Console.WriteLine($"   diamond shown {s.Diamond.GetComponent<MeshRenderer>().enabled}, particles {GameObject.FindGameObjectsWithTag("Particle").Length - 1}");

// Play stops on the first frame at or past the given time; from 0.25 s that is four frames, ending
// at 1.25 s, one second after the line entered.
ExampleScene.Play(1.25f);
Console.WriteLine($"3. at {Time.time} s: text {s.Text.GetComponent<TextMesh>().color} at {s.Text.transform.position}");
// The tests expect the text at Pos about two seconds after the entry, transparent again after
// five, and the particle gone by ten; the prints at 2.5, 5.5 and 10.5 s each fall just after one
// of these marks.
ExampleScene.Play(2.5f);
Console.WriteLine($"   at {Time.time} s: text at {s.Text.transform.position}, person at y {s.Person.transform.position.y:0.##}");
ExampleScene.Play(5.5f);
Console.WriteLine($"   at {Time.time} s: text {s.Text.GetComponent<TextMesh>().color}, tip: {s.Tips.text.text}");
ExampleScene.Play(10.5f);
Console.WriteLine($"   at {Time.time} s: particles {GameObject.FindGameObjectsWithTag("Particle").Length - 1}, person at y {s.Person.transform.position.y:0.##}");

// Fakes a death far from the checkpoint: position, progress and audio move on, Over is set, the
// diamond counts as taken, and a tail object is left for revival to clear.
s.Line.transform.position = new Vector3(60, 0, 90);
s.Line.mainObjects.Percentage = 70;
s.Line.start_audio.time = 40;
s.Line.Over = true;
s.Diamond.GetComponent<MeshRenderer>().enabled = false;
s.Diamond.GetComponent<SphereCollider>().enabled = false;
s.Line.DiamondCount = 1;
// The tail is tagged LineTail, the tag whose objects are counted before and after revival.
s.Line.LineBody = new GameObject("Tail") { tag = "LineTail" };
// Every animation object is moved off the (1, 1, 1) it recorded, so the later prints show whether
// revival put each back.
s.Animated.ForEach(a => a.transform.position = a.transform.eulerAngles = a.transform.localScale = new Vector3(5, 5, 5));
Engine.Step(0.25f);
Console.WriteLine($"4. the line dies at {s.Line.transform.position}: {s.Line.mainObjects.Percentage}% at {s.Line.start_audio.time} s, Over {s.Line.Over}, diamonds {s.Line.DiamondCount}, tails {GameObject.FindGameObjectsWithTag("LineTail").Length}");

// Revival is called between frames, so the prints right after it show only what it changes at
// once, before any tween or delayed call runs.
s.CheckPoint.Revival();
Console.WriteLine($"5. revival: line at {s.Line.transform.position}, {s.Line.mainObjects.Percentage}% facing {s.Line.mainObjects.Forward} / {s.Line.transform.eulerAngles}, kinematic {s.Line.GetComponent<Rigidbody>().isKinematic}");
Console.WriteLine($"   Over {s.Line.Over}, Is_Stop {s.Line.Is_Stop}, start {s.Line.start}, audio {s.Line.start_audio.time} s at volume {s.Line.start_audio.volume}, diamonds {s.Line.DiamondCount}, enabled {s.Line.enabled}");
// One frame later the tests expect the tails destroyed and each animation back at (1, 1, 1).
Engine.Step(0.25f);
Console.WriteLine($"   tails {GameObject.FindGameObjectsWithTag("LineTail").Length}, diamond shown {s.Diamond.GetComponent<MeshRenderer>().enabled}, collider {s.Diamond.GetComponent<SphereCollider>().enabled}, following {s.Follower.Following}");
s.Animated.ForEach(a => Console.WriteLine($"   {a.gameObject.name}: position {a.transform.position}, rotation {a.transform.eulerAngles}, scale {a.transform.localScale}"));
Fog();
// Revival leaves the line disabled; this keeps stepping frames until it is enabled again, which
// the tests expect one second after revival.
while (!s.Line.enabled)
    Engine.Step(0.25f);
Console.WriteLine($"   at {Time.time} s the line is enabled again");
Fog();
// Two more seconds cover the fog and camera restoration, which the tests expect finished within
// one and a half seconds of the line's re-enabling.
ExampleScene.Play(Time.time + 2);
Fog();
Console.WriteLine($"   camera: position {s.Follower.AddPosition}, rotation {s.Follower.Rotate}, distance {s.Follower.DistanceFromObject}, speed {s.Follower.FollowSpeed}");

// A local function capturing the scene, printed at three points to follow the fog and the camera
// speed while revival's tweens run.
void Fog() => Console.WriteLine($"   fog {RenderSettings.fog} {RenderSettings.fogMode} {RenderSettings.fogColor}, {RenderSettings.fogStartDistance:0.##} to {RenderSettings.fogEndDistance:0.##}, density {RenderSettings.fogDensity:0.##}, camera speed {s.Follower.FollowSpeed}");

// The scene, with the real classes joined as the Inspector would join them
public class ExampleScene
{
    public MainLine Line;
    /// <summary>
    /// The line's own collider, the object the triggers are told has entered them.
    /// </summary>
    public Collider LineCollider;
    public CameraFollower Follower;
    public CheckPoint CheckPoint;
    public CheckPointTrigger Trigger;
    public CheckPointTextTrigger TextTrigger;
    public GameObject Text;
    public GameObject Diamond;
    public person Person;
    public tips Tips;
    /// <summary>
    /// Every object made by Animate, in creation order; the program and the tests scramble and
    /// check them as a group.
    /// </summary>
    public List<Component> Animated = new();

    public ExampleScene()
    {
        // Engine state is static, so without this reset a second scene, as each test builds, would
        // still hold the first scene's objects, pending calls and tweens.
        Engine.Reset();
        // Speed 1 and distance 40 are what the tests compare against: revival is expected to set
        // speed 20 for a time and then CameraFollowSpeed, and to leave the distance at 40.
        Follower = new GameObject("Camera Follower").AddComponent<CameraFollower>();
        Follower.FollowSpeed = 1;
        Follower.DistanceFromObject = 40;
        var camera = new GameObject("Main Camera");
        // The camera is a child of the follower and is also handed to MainObjects as MainCamera.
        camera.transform.parent = Follower.transform;

        Line = new GameObject("MainLine").AddComponent<MainLine>();
        // Kinematic at first, so the print after revival shows whether revival cleared it.
        Line.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        Line.start_audio = Line.gameObject.AddComponent<AudioSource>();
        LineCollider = Line.gameObject.AddComponent<Collider>();
        Line.mainObjects.MainCamera = camera;

        CheckPoint = new GameObject("CheckPoint").AddComponent<CheckPoint>();
        CheckPoint.transform.position = new Vector3(10, 0, 30);
        // Chained assignment stores the same object in the checkpoint and in the scene's own
        // field; Diamond below is joined the same way.
        CheckPoint.Text = Text = new GameObject("Text");
        Text.transform.position = new Vector3(10, 5, 20);
        // A new TextMesh is white in this engine; the tests expect it transparent after the first
        // frames.
        Text.AddComponent<TextMesh>();
        CheckPoint.Diamond = Diamond = new GameObject("Diamond");
        // The diamond object carries the Diamond marker; its MeshRenderer and SphereCollider are
        // what get hidden and restored.
        Diamond.AddComponent<Diamond>();
        Diamond.AddComponent<MeshRenderer>();
        Diamond.AddComponent<SphereCollider>();
        // The template the checkpoint clones; Instantiate copies its tag, so the clones are
        // counted with it.
        CheckPoint.Particle = new GameObject("Particle") { tag = "Particle" };
        // Mode and RestoreMode use CheckPoint's own nested enum; the tests expect revival to set
        // the engine's fog mode to Exponential at once and to Linear within half a second.
        CheckPoint.Mode = CheckPoint.FogMode.Exponential;
        CheckPoint.RestoreMode = CheckPoint.FogMode.Linear;
        CheckPoint.StartValue = 10;
        // The listeners print when the checkpoint raises each event, so the console shows when
        // each fires.
        CheckPoint.TriggerEvents.AddListener(() => Console.WriteLine("   TriggerEvents: checkpoint reached"));
        CheckPoint.RevivalEvents.AddListener(() => Console.WriteLine("   RevivalEvents: revival"));

        Trigger = new GameObject("CheckPointTrigger").AddComponent<CheckPointTrigger>();
        Trigger.gameObject.AddComponent<Collider>();
        Trigger.TargetCheckPoint = CheckPoint;
        TextTrigger = new GameObject("CheckPointTextTrigger").AddComponent<CheckPointTextTrigger>();
        TextTrigger.gameObject.AddComponent<Collider>();
        TextTrigger.text = Text;
        TextTrigger.Color = Color.white;

        // The first four animation objects are only in the scene; the last three are also handed
        // to the checkpoint in one-element arrays.
        Animate<MovingPosMax>();
        Animate<RatateMax>();
        Animate<ScaleMax>();
        Animate<DistanceUp>();
        CheckPoint.AddPos = new[] { Animate<AddPos>() };
        CheckPoint.AddRot = new[] { Animate<AddRotate>() };
        CheckPoint.AddSca = new[] { Animate<AddScale>() };

        Person = new GameObject("Person").AddComponent<person>();
        // Tips shares its object with a Text component, whose text the program prints as the
        // current tip.
        var text = new GameObject("Tips").AddComponent<Text>();
        Tips = text.gameObject.AddComponent<tips>();
        Tips.Tips = new[] { " tap to turn", " diamonds count", " checkpoints save your run" };
        Tips.SwitchingDuration = 3;
    }

    // Plays frames of a quarter second until the clock reaches the given time
    public static void Play(float until)
    {
        // With quarter-second steps the clock stays a multiple of 0.25, exact in binary floats, so
        // it lands on any target that is such a multiple; a target at or before the clock steps no
        // frame.
        while (Time.time < until)
            Engine.Step(0.25f);
    }

    // One object per animation component, starting at (1, 1, 1) in position, rotation and scale
    T Animate<T>() where T : Component, new()
    {
        // The object is named after the component type, the name the program prints with each.
        var animated = new GameObject(typeof(T).Name).AddComponent<T>();
        // Vector3 is a struct, so the three fields get separate copies; this runs before any
        // frame, so each Start records (1, 1, 1).
        animated.transform.position = animated.transform.eulerAngles = animated.transform.localScale = new Vector3(1, 1, 1);
        Animated.Add(animated);
        return animated;
    }
}
