// Stand-in for the Unity engine (not rebuilt): only what the game's scripts and Play call.
// Engine.Step is Unity's loop: one call runs one fixed step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : new Vector3();
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static float Angle(Vector3 from, Vector3 to)
        {
            float m = from.magnitude * to.magnitude;
            return m < 1e-10f ? 0 : MathF.Acos(Math.Clamp(Dot(from, to) / m, -1f, 1f)) * Quaternion.Rad2Deg;
        }
        public static float SignedAngle(Vector3 from, Vector3 to, Vector3 axis) =>
            Angle(from, to) * (Dot(axis, Cross(from, to)) < 0 ? -1 : 1);
        public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
        {
            float m = current.magnitude, a = Angle(current, target) * Quaternion.Deg2Rad;
            m += Math.Clamp(target.magnitude - m, -maxMagnitudeDelta, maxMagnitudeDelta);
            if (a <= maxRadiansDelta) return m * target.normalized;
            Vector3 axis = Cross(current, target);
            if (axis.magnitude < 1e-6f) axis = up;
            return m * (Quaternion.AngleAxis(maxRadiansDelta * Quaternion.Rad2Deg, axis) * current).normalized;
        }
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        internal const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            axis = axis.normalized;
            float s = MathF.Sin(angle * Deg2Rad / 2);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(angle * Deg2Rad / 2));
        }
        // Unity's order: about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, new Vector3(0, 0, 1));
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
        public Vector3 eulerAngles => new Vector3(
            Deg(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1f, 1f))),
            Deg(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
            Deg(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
        static float Deg(float radians) => (radians * Rad2Deg + 360) % 360;
    }

    public class HideInInspector : Attribute { }

    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (Dead(a) && Dead(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool Dead(Object o) => o is null || o.destroyed;
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Unlike Unity, which clones the whole hierarchy and wakes only active objects, this stub
        /// copies only the object's own components and calls Awake on every MonoBehaviour even when
        /// the clone is inactive.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var g = new GameObject(original.name + "(Clone)");
            g.components = original.components.Select(c => c.Clone(g)).ToList();
            g.transform = g.GetComponent<Transform>();
            g.transform.position = position;
            g.transform.rotation = rotation;
            g.SetActive(original.activeSelf);
            foreach (var b in g.components.OfType<MonoBehaviour>()) b.Awaken();
            return g;
        }

        /// <summary>
        /// Unity delays destruction to the end of the frame and also destroys children; here the
        /// object leaves Engine.Objects and counts as null at once, and children are untouched.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject g)
            {
                Engine.Objects.Remove(g);
                g.components.ForEach(c => c.destroyed = true);
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// Filters on activeSelf, whereas Unity also skips objects under an inactive parent.
        /// </summary>
        public static T[] FindObjectsOfType<T>() =>
            Engine.Objects.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().ToArray();
        public static T FindAnyObjectByType<T>() => FindObjectsOfType<T>().FirstOrDefault();
        public static T FindObjectOfType<T>() => FindAnyObjectByType<T>();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component Clone(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// Unlike Unity, where setting parent keeps the world position, this field keeps the local
        /// position, and localScale never enters the position math.
        /// </summary>
        public Transform parent;  // children follow their parent
        public Vector3 localPosition, localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 forward
        {
            get => rotation * new Vector3(0, 0, 1);
            set => rotation = Quaternion.Euler(-MathF.Asin(value.normalized.y) * Quaternion.Rad2Deg,
                MathF.Atan2(value.x, value.z) * Quaternion.Rad2Deg, 0);
        }
        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }
    }

    public class MonoBehaviour : Component
    {
        bool awake, started;
        public void Invoke(string methodName, float time) =>
            Engine.Invokes.Add((this, methodName, Engine.Steps + (int)MathF.Round(time / Time.fixedDeltaTime)));

        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        internal void Awaken() { if (!awake) { awake = true; Call("Awake"); } }
        internal void Begin() { if (!started && !destroyed) { started = true; Call("Start"); } }
    }

    public static class Engine
    {
        public static List<GameObject> Objects = new List<GameObject>();
        internal static List<(MonoBehaviour target, string method, int step)> Invokes = new List<(MonoBehaviour, string, int)>();
        internal static int Steps;

        public static void Step()
        {
            if (SceneManagement.SceneManager.pending)
            {
                SceneManagement.SceneManager.pending = false;
                Objects.ToList().ForEach(Object.Destroy);
                Invokes.Clear();
                SceneManagement.SceneManager.sceneBuilder();
            }
            Steps++;
            var all = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var b in all) b.Awaken();
            foreach (var b in all) b.Begin();
            // Only FixedUpdate runs each step; Unity's Update and LateUpdate are never called by
            // this loop.
            foreach (var b in all)
                if (!b.destroyed && b.gameObject.activeSelf) b.Call("FixedUpdate");
            foreach (var i in Invokes.Where(i => i.step <= Steps).ToList())
            {
                Invokes.Remove(i);
                if (!i.target.destroyed) i.target.Call(i.method);
            }
            Input.HeldSteps++;
        }
    }

    public static class Time
    {
        public static float fixedDeltaTime => 0.02f;
        public static float time => Engine.Steps * fixedDeltaTime;
    }

    public static class Random
    {
        static System.Random R = new System.Random();
        /// <summary>
        /// Seeds System.Random, so a seed gives other numbers than the same seed in Unity, and the
        /// float Range never returns its upper bound, which Unity's can.
        /// </summary>
        public static void InitState(int seed) => R = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => R.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)R.NextDouble() * (maxInclusive - minInclusive);
    }

    public enum KeyCode { None, W, S, A, D, Space, L, Tab, F }

    public static class Input
    {
        // The key that Play holds down, and for how many steps it has been held.
        public static KeyCode Held;
        public static int HeldSteps;
        /// <summary>
        /// Only one key can be held at a time, unlike Unity.
        /// </summary>
        public static bool GetKey(KeyCode key) => key == Held;
        public static bool GetKeyDown(KeyCode key) => key == Held && HeldSteps == 0;
    }
}
