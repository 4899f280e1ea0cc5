// Stand-in for the Unity engine, which is a host program and not rebuilt here: only what the
// scripts call, and Engine.Step, which plays the engine's frame loop (Start, Update, tweens,
// Invoke, Destroy). It is not Unity and renders nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<(MonoBehaviour target, string method, float time)> Calls = new();
        internal static List<(Object obj, float time)> Doomed = new();

        // One frame: the clock, Start, Update, tweens, due Invoke calls, due Destroy calls
        public static void Step(float seconds)
        {
            Time.deltaTime = seconds;
            Time.time += seconds;
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled))
                Call(b, "Update");
            DG.Tweening.DOTween.Step(seconds);
            foreach (var c in Calls.Where(c => c.time <= Time.time).OrderBy(c => c.time).ToList())
                if (Calls.Remove(c) && c.target)
                    Call(c.target, c.method);
            foreach (var d in Doomed.Where(d => d.time <= Time.time).ToList())
            {
                Doomed.Remove(d);
                d.obj.destroyed = true;
                if (d.obj is GameObject g)
                {
                    GameObject.Scene.Remove(g);
                    g.Components.ForEach(c => c.destroyed = true);
                }
            }
        }

        // Empties the scene, the pending calls, the tweens and the clock
        public static void Reset()
        {
            GameObject.Scene.Clear();
            Calls.Clear();
            Doomed.Clear();
            DG.Tweening.DOTween.Clear();
            Time.time = 0;
        }

        internal static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static void Destroy(Object obj, float t = 0) => Engine.Doomed.Add((obj, Time.time + t));

        /// <summary>
        /// Makes only a bare object with the original's name plus (Clone), its tag and the given
        /// place: unlike Unity's Instantiate, it copies no components or children, and the rotation
        /// keeps only its Euler angles.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            clone.transform.position = position;
            clone.transform.eulerAngles = rotation.eulerAngles;
            return clone;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => GameObject.Scene.SelectMany(g => g.Components).OfType<T>().ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal static List<GameObject> Scene = new();
        internal List<Component> Components = new();
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            Scene.Add(this);
            transform = AddComponent<Transform>();
        }

        // As the serializer does, null public arrays, events and [Serializable] classes get empty values
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            foreach (var f in typeof(T).GetFields())
                if (f.GetValue(c) == null && f.FieldType != typeof(string) && (f.FieldType.IsArray || f.FieldType.IsDefined(typeof(SerializableAttribute), false)))
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
            Components.Add(c);
            return c;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => Scene.Where(g => g.tag == tag).ToArray();

        // Calls the method on each component; it is how the physics engine's OnTriggerEnter is delivered
        public void SendMessage(string methodName, object value)
        {
            // A component without the method is skipped silently; Unity's SendMessage by default
            // logs an error when no component receives the message.
            foreach (var c in Components.ToList())
                Engine.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.Calls.Add((this, methodName, Time.time + time));

        public void CancelInvoke() => Engine.Calls.RemoveAll(c => c.target == this);

        public void CancelInvoke(string methodName) => Engine.Calls.RemoveAll(c => c.target == this && c.method == methodName);
    }

    public class Transform : Component
    {
        /// <summary>
        /// Plain fields here, so a member such as position.y can be assigned directly; in Unity
        /// these are properties returning copies, where that assignment does not compile.
        /// </summary>
        public Vector3 position;
        public Vector3 eulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// Only stored: unlike Unity, setting a parent does not make the child move, turn or scale
        /// with it.
        /// </summary>
        public Transform parent;
    }

    public class TextMesh : Component
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Behaviour
    {
    }

    public class Collider : Behaviour
    {
    }

    public class SphereCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class AudioSource : Component
    {
        public float time;
        public float volume = 1;
    }

    [Serializable]
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    [Serializable]
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);

        public static Color Lerp(Color x, Color y, float t) => new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);

        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
    }

    public static class Random
    {
        static System.Random Source = new();

        // Both ends included
        public static float Range(float min, float max) => min + (max - min) * Source.Next(int.MaxValue) / (int.MaxValue - 1f);

        // The maximum excluded
        public static int Range(int min, int max) => Source.Next(min, max);
    }

    public enum FogMode
    {
        Linear = 1,
        Exponential,
        ExponentialSquared
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static FogMode fogMode;
        public static Color fogColor;
        public static float fogStartDistance;
        public static float fogEndDistance;
        public static float fogDensity;
    }

    public class HideInInspector : Attribute
    {
    }

    public class SpaceAttribute : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        List<Action> Listeners = new();

        public void AddListener(Action call) => Listeners.Add(call);

        public void Invoke() => Listeners.ForEach(call => call());
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
