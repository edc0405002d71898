// A plain stand-in for the Unity engine, not Unity: only what src/, the example and the tests call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
#pragma warning disable CS0660, CS0661

namespace UnityEngine
{
public class Object
{
    internal bool gone;

    // As in Unity, a destroyed object equals null.
    public static bool operator ==(Object a, Object b) => (a?.gone ?? true) && (b?.gone ?? true) || ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    /// <summary>
    /// Destroying a component here removes its whole GameObject, unlike Unity, which removes only
    /// that component.
    /// </summary>
    public static void Destroy(Object o) => Engine.doomed.Add(o as GameObject ?? ((Component)o).gameObject);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        var source = original as GameObject ?? (original as Component).gameObject;
        var copy = (GameObject)source.MemberwiseClone();
        var map = new Dictionary<Object, Object> { [source] = copy };
        copy.components = source.components.Select(c => map[c] = (Component)c.MemberwiseClone()).Cast<Component>().ToList();
        // Fields that referred to the original or its components now refer to the copies.
        foreach (var c in copy.components)
        {
            foreach (var f in c.GetType().GetFields(Engine.Members))
            {
                if (f.GetValue(c) is Object o && map.TryGetValue(o, out var n))
                {
                    f.SetValue(c, n);
                }
            }
            if (c is Animator a)
            {
                a.parameters = new(a.parameters);
            }
        }
        // The rotation argument is ignored here, unlike Unity, which gives the copy that rotation.
        copy.transform.position = position;
        Engine.scene.Add(copy);
        return (T)map[original];
    }
}

public class GameObject : Object
{
    public string name;
    public string tag = "Untagged";
    internal List<Component> components = new();

    // A prefab is kept out of the scene: it is not found and does not run.
    public GameObject(string name, bool prefab = false)
    {
        this.name = name;
        AddComponent<Transform>();
        if (!prefab)
        {
            Engine.scene.Add(this);
        }
    }

    public Transform transform => GetComponent<Transform>();
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public void SendMessage(string methodName, object value)
    {
        // A method name that no script has is skipped silently here, while Unity by default logs
        // an error for a message with no receiver.
        components.OfType<MonoBehaviour>().ToList().ForEach(c => Engine.Method(c, methodName)?.Invoke(c, new[] { value }));
    }

    public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.name == name);
    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(g => g.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool started;
}

public class Transform : Component
{
    public Vector3 position;
    public Vector3 forward = new Vector3(0, 0, 1);
    public void LookAt(Transform target) => LookAt(target.position);
    public void LookAt(Vector3 point) => forward = (point - position).normalized;
}

public enum ForceMode { Acceleration }

public class Rigidbody : Component
{
    public Vector3 velocity;
    public Vector3 angularVelocity;
    public void MovePosition(Vector3 position) => transform.position = position;
    /// <summary>
    /// angularVelocity never turns the transform here, while Unity rotates the body by it.
    /// </summary>
    public void AddTorque(Vector3 torque, ForceMode mode) => angularVelocity += torque * Time.fixedDeltaTime;
}

// Every collider is a sphere around its object's position.
public class Collider : Component
{
    public float radius = 0.5f;
    public bool isTrigger;
}

public class Collision
{
    public GameObject gameObject;
}

// A trigger counts how often it was set.
public class Animator : Component
{
    public Dictionary<string, int> parameters = new();
    public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
    public void SetTrigger(string name) => parameters[name] = parameters.GetValueOrDefault(name) + 1;
}

public static class Time
{
    /// <summary>
    /// deltaTime is a constant equal to fixedDeltaTime here; in Unity it varies from frame to
    /// frame.
    /// </summary>
    public const float deltaTime = 0.02f, fixedDeltaTime = 0.02f;
    public static float time { get; internal set; }
}

public static class Input
{
    public static Dictionary<string, float> axes = new();
    /// <summary>
    /// GetAxis returns the set value with no smoothing, the same as GetAxisRaw, unlike Unity's
    /// GetAxis, which eases toward the input.
    /// </summary>
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static float GetAxisRaw(string axisName) => GetAxis(axisName);
}

public static class Random
{
    static readonly System.Random random = new();
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public record struct Vector2(float x, float y);

public struct Quaternion
{
    public static Quaternion identity => default;
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";

    // Turns the direction and moves the length toward b's by the fraction t.
    public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
    {
        float la = a.magnitude, lb = b.magnitude, w = MathF.Acos(Math.Clamp((a.x * b.x + a.y * b.y + a.z * b.z) / (la * lb), -1, 1));
        var d = MathF.Sin(w) > 1e-4f ? (a * MathF.Sin((1 - t) * w) * (1 / la) + b * MathF.Sin(t * w) * (1 / lb)) * (1 / MathF.Sin(w)) : (a + (b - a) * t).normalized;
        return d * (la + (lb - la) * t);
    }
}

// The host loop: a frame is one physics step of 0.02 s.
public static class Engine
{
    public static List<GameObject> scene = new();
    internal static HashSet<GameObject> doomed = new();
    static HashSet<(Collider a, Collider b)> touching = new();
    static HashSet<string> errors = new();
    static int frame;

    public static void Clear()
    {
        (scene, doomed, touching, Input.axes) = (new(), new(), new(), new());
        Time.time = frame = 0;
    }

    public static void Run(float seconds)
    {
        for (var n = MathF.Round(seconds / Time.fixedDeltaTime); n > 0; n--)
        {
            foreach (var b in Scripts(false))
            {
                b.started = true;
                Call(b, "Start");
            }
            if (frame > 0)
            {
                Scripts(true).ForEach(b => Call(b, "FixedUpdate"));
                Physics();
            }
            Scripts(true).ForEach(b => Call(b, "Update"));
            All<AI.NavMeshAgent>().ForEach(a => a.Move());
            foreach (var g in doomed)
            {
                scene.Remove(g);
                g.gone = true;
                g.components.ForEach(c => c.gone = true);
            }
            doomed.Clear();
            Time.time = ++frame * Time.fixedDeltaTime;
        }
    }

    static void Physics()
    {
        // Bodies move only by their velocity, with no gravity, unlike a Unity Rigidbody, which
        // uses gravity by default.
        All<Rigidbody>().ForEach(r => r.transform.position += r.velocity * Time.fixedDeltaTime);
        // Spheres that begin to overlap meet as triggers when either is one, else they collide.
        var colliders = All<Collider>();
        var now = colliders.SelectMany((a, i) => colliders.Skip(i + 1).Where(b => a.gameObject != b.gameObject
            && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius).Select(b => (a, b))).ToHashSet();
        foreach (var (a, b) in now.Except(touching))
        {
            // Any two overlapping colliders meet here, even with no Rigidbody on either, whereas
            // Unity sends these messages only when one of them has a Rigidbody.
            Meet(a, b, a.isTrigger || b.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter");
        }
        foreach (var (a, b) in touching.Except(now).Where(p => (p.a.isTrigger || p.b.isTrigger) && !p.a.gone && !p.b.gone))
        {
            Meet(a, b, "OnTriggerExit");
        }
        touching = now;
    }

    static void Meet(Collider a, Collider b, string message)
    {
        foreach (var (self, other) in new[] { (a, b), (b, a) })
        {
            object value = message == "OnCollisionEnter" ? new Collision { gameObject = other.gameObject } : other;
            self.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Call(s, message, value));
        }
    }

    static List<T> All<T>() => scene.SelectMany(g => g.components).OfType<T>().ToList();
    static List<MonoBehaviour> Scripts(bool started) => All<MonoBehaviour>().Where(b => b.started == started).ToList();
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal static MethodInfo Method(object o, string name) => o.GetType().GetMethod(name, Members);

    // An exception in a script is printed once, and the frame goes on.
    static void Call(MonoBehaviour b, string name, params object[] args)
    {
        try
        {
            Method(b, name)?.Invoke(b, args);
        }
        catch (TargetInvocationException e)
        {
            var text = $"{b.GetType().Name}.{name}: {e.InnerException.Message}";
            if (errors.Add(text))
            {
                Console.WriteLine(text);
            }
        }
    }
}
}

namespace UnityEngine.AI
{
// Walks straight to its destination while not stopped: there is no mesh.
public class NavMeshAgent : Component
{
    public bool isStopped;
    public float speed = 3.5f;
    Vector3? destination;
    public void SetDestination(Vector3 target) => destination = target;

    internal void Move()
    {
        if (!isStopped && destination is Vector3 target)
        {
            var d = target - transform.position;
            transform.position += d.normalized * MathF.Min(d.magnitude, speed * Time.deltaTime);
        }
    }
}
}
