// Stand-in for the Unity engine (UnityEngine and its UI, SceneManagement, EventSystems and
// Advertisements namespaces): only the members the scripts call, plus Engine, the host's frame loop.
// No rendering, physics or assets; rotations are handed on to System.Numerics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using N = System.Numerics;

namespace UnityEngine
{
    /// <summary>
    /// The host's side: runs frames over the current scene and keeps every line the game printed.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static readonly List<string> Log = new List<string>();

        public static void Print(string line)
        {
            Log.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>
        /// A fresh start: no saved values, time running, input released and an empty scene.
        /// </summary>
        public static void Reset()
        {
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            Input.Release();
            SceneManager.Objects = new List<GameObject>();
            Log.Clear();
        }

        /// <summary>
        /// Runs this many seconds in frames, each frame's deltaTime scaled by timeScale. Each frame,
        /// each enabled MonoBehaviour on each active object gets Start once, then Update; each one
        /// on an active object, enabled or not, then runs its due coroutines and invokes.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int frame = 0; frame < Math.Round(seconds / FrameTime); frame++)
            {
                Time.deltaTime = FrameTime * Time.timeScale;
                var scene = SceneManager.Objects;
                foreach (var go in scene.ToArray())
                {
                    foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                    {
                        if (go.activeSelf && SceneManager.Objects == scene) mb.Step();
                    }
                }
                Input.Release();
            }
        }
    }

    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Only a GameObject can be copied in this stub, since any other original leaves source
        /// null; Unity also accepts a component, clones its whole object and returns the copy of
        /// that component.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.SetActive(source.activeSelf);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                copy.components.Add(c.CopyTo(copy));
            }
            return copy as T;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            SceneManager.Objects.Add(this);
        }

        /// <summary>
        /// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
        /// behaviours and stops their coroutines on deactivation.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return SceneManager.Objects.Where(o => o.activeSelf && o.tag == tag).ToArray();
        }

        /// <summary>
        /// Calls the named method, public or not, on each MonoBehaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
            {
                mb.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal virtual Component CopyTo(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        class Routine { public IEnumerator Body; public float Wait; }
        class Repeat { public string Method; public float Due; public float Rate; }

        // Frame times added up in floats fall a hair short of whole seconds.
        const float Tolerance = 1e-4f;
        bool started;
        List<Routine> routines = new List<Routine>();
        List<Repeat> repeats = new List<Repeat>();

        public static void print(object message) { Debug.Log(message); }

        /// <summary>
        /// Runs the coroutine to its first yield now; the rest runs in later frames.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { Body = routine };
            routines.Add(r);
            Resume(r);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            routines.RemoveAll(r => r.Body == routine);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            repeats.Add(new Repeat { Method = methodName, Due = time, Rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            repeats.RemoveAll(r => r.Method == methodName);
        }

        void Resume(Routine r)
        {
            // Any yielded value other than WaitForSeconds resumes the next frame here; in Unity,
            // yielding an IEnumerator runs it as a nested coroutine and waits for it to end.
            if (!r.Body.MoveNext()) routines.Remove(r);
            else r.Wait = r.Body.Current is WaitForSeconds w ? w.Seconds : 0;
        }

        /// <summary>
        /// Only Start and Update are sent by name here; Unity also sends Awake, OnEnable,
        /// FixedUpdate and LateUpdate, which this stub never calls.
        /// </summary>
        internal void Step()
        {
            if (enabled)
            {
                if (!started)
                {
                    started = true;
                    Call("Start", null);
                }
                Call("Update", null);
            }
            // Paused: no scaled wait or invoke comes due, however short.
            if (Time.deltaTime == 0) return;
            foreach (var r in routines.ToArray())
            {
                r.Wait -= Time.deltaTime;
                if (r.Wait <= Tolerance && routines.Contains(r)) Resume(r);
            }
            foreach (var r in repeats)
            {
                for (r.Due -= Time.deltaTime; r.Due <= Tolerance; r.Due += r.Rate) Call(r.Method, null);
            }
        }

        internal void Call(string methodName, object value)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            var args = method.GetParameters().Length == 0 ? null : new[] { value };
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal override Component CopyTo(GameObject owner)
        {
            var c = (MonoBehaviour)base.CopyTo(owner);
            c.started = false;
            c.routines = new List<Routine>();
            c.repeats = new List<Repeat>();
            return c;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Quaternion localRotation { get => rotation; set => rotation = value; }
        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        public void LookAt(Transform target) { LookAt(target.position); }

        /// <summary>
        /// Turns forward toward the point, keeping up up.
        /// </summary>
        public void LookAt(Vector3 worldPosition)
        {
            var direction = N.Vector3.Normalize(worldPosition - position);
            rotation = N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(N.Vector3.Zero, -direction, N.Vector3.UnitY));
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = Quaternion.AngleAxis(angle * Mathf.Deg2Rad, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void RotateAround(Vector3 axis, float angle)
        {
            rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 up => new Vector3(0, 1, 0);

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => N.Vector3.Add(a, b);
        public static Vector3 operator -(Vector3 a, Vector3 b) => N.Vector3.Subtract(a, b);
        public static Vector3 operator *(Vector3 a, float d) => (N.Vector3)a * d;
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => N.Quaternion.Identity;

        internal static Quaternion AngleAxis(float radians, Vector3 axis) => N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), radians);

        public static implicit operator N.Quaternion(Quaternion q) => new N.Quaternion(q.x, q.y, q.z, q.w);
        public static implicit operator Quaternion(N.Quaternion q) => new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W };
        public static Quaternion operator *(Quaternion a, Quaternion b) => N.Quaternion.Multiply(a, b);
        public static Vector3 operator *(Quaternion q, Vector3 v) => N.Vector3.Transform(v, q);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public class Camera : Behaviour { }
    public class Canvas : Behaviour { }
    public class MeshRenderer : Behaviour { }
    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject { get; }

        public Collision(GameObject other) { gameObject = other; }
    }

    /// <summary>
    /// Holds a velocity that forces change; nothing moves the body (collisions come from the host).
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1;
        public Vector3 velocity;

        /// <summary>
        /// The whole force goes into velocity at once and isKinematic is ignored; in Unity a
        /// kinematic body takes no force, and the default force mode is applied in the physics
        /// step.
        /// </summary>
        public void AddForce(Vector3 force) { velocity = velocity + force * (Engine.FrameTime / mass); }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public RuntimeAnimatorController runtimeAnimatorController;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out var value) && value; }
    }

    public class RuntimeAnimatorController : Object { }

    public static class Resources
    {
        /// <summary>
        /// No assets here: a blank controller placeholder under that name.
        /// </summary>
        public static Object Load(string path) { return new RuntimeAnimatorController { name = path }; }
    }

    public enum KeyCode { C, F }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// The host presses a key or moves an axis for the coming frame.
        /// </summary>
        public static void Press(KeyCode key) { keys.Add(key); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void Release()
        {
            keys.Clear();
            axes.Clear();
        }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var value) ? value : 0; }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    /// <summary>
    /// Waits this much scaled game time, and at least one frame.
    /// </summary>
    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return values.TryGetValue(key, out var value) ? value : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void Save() { }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("Log: " + message); }
    }

    public static class Application
    {
        /// <summary>
        /// No browser here: the address is printed.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("Open URL: " + url); }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static List<GameObject> Objects = new List<GameObject>();

        /// <summary>
        /// Ends the current scene: its objects are no longer run or found. The host builds the next.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            // Takes effect at once, so the running frame stops stepping the old scene's objects;
            // Unity finishes the current frame and completes the load in the next one.
            Objects = new List<GameObject>();
            Engine.Print("Load scene: " + sceneName);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem { }
}

namespace UnityEngine.Advertisements
{
    /// <summary>
    /// Ad service stand-in: shows no ad.
    /// </summary>
    public static class Advertisement
    {
        public static void Show() { Engine.Print("Unity ad (none shown here)"); }
    }
}
