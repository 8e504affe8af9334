// Stand-in for the Unity engine: the members that the scripts, MicControl and the example call, and the
// frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using N = System.Numerics;

namespace UnityEngine;

public static class Engine
{
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal static readonly List<GameObject> objects = new(), destroyed = new();
    static readonly HashSet<Component> started = new();
    static HashSet<(Collider, Collider)> touching = new();
    internal static bool quit;

    // Runs frames, each one fixed step of 0.02 s, until there have been as many as asked or Application.Quit
    // is called.
    public static void Run(int frames, Action afterFrame = null)
    {
        for (int i = 0; i < frames && !quit; i++)
        {
            Frame();
            afterFrame?.Invoke();
        }
    }

    // Starts afresh as a new program would: no objects, no time, saved values read again.
    public static void Reset()
    {
        Clear();
        quit = false;
        Time.time = 0;
        PlayerPrefs.values = null;
    }

    internal static void Clear()
    {
        objects.Clear();
        started.Clear();
        touching.Clear();
    }

    static void Frame()
    {
        Time.time += Time.deltaTime;
        // Only Start, FixedUpdate, Update and the contact messages are ever sent, so Awake and
        // OnEnable never run, unlike Unity, which calls Awake as soon as a component is added to
        // an active object.
        foreach (var component in Components().Where(started.Add)) Send(component, "Start", null);
        Send("FixedUpdate");
        Physics();
        Send("Update");
        objects.RemoveAll(destroyed.Contains);
        destroyed.Clear();
        SceneManager.LoadPending();
    }

    internal static List<GameObject> Active() => objects.Where(o => o.activeSelf).ToList();

    static List<Component> Components() => Active().SelectMany(o => o.components).ToList();

    static void Send(string message)
    {
        foreach (var component in Components().Where(started.Contains)) Send(component, message, null);
    }

    // Calls the method by its name, as the engine calls its scripts' private methods.
    static void Send(Component component, string message, Collider other)
    {
        var method = component.GetType().GetMethod(message, Members);
        method?.Invoke(component, method.GetParameters().Length == 1 ? new object[] { other } : null);
    }

    static void SendBoth(Collider a, Collider b, string message)
    {
        foreach (var component in a.gameObject.components.ToList()) Send(component, message, b);
        foreach (var component in b.gameObject.components.ToList()) Send(component, message, a);
    }

    // Moves each rigidbody, then sends messages for the boxes that its box overlaps.
    static void Physics()
    {
        var now = new HashSet<(Collider, Collider)>();
        var active = Active();
        var colliders = active.Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToList();
        foreach (var body in active.Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null))
        {
            body.velocity += Vector3.up * (-9.81f * Time.deltaTime);
            // The body only follows its velocity: unlike Unity's physics, boxes that meet are
            // never pushed apart or stopped, and only the messages tell of the contact.
            body.transform.position += body.velocity * Time.deltaTime;
            var box = body.GetComponent<Collider>();
            foreach (var other in colliders.Where(c => box != null && c != box && Overlap(box, c)))
            {
                now.Add((box, other));
                // No exit message is sent when a pair stops overlapping, unlike Unity's
                // OnTriggerExit and OnCollisionExit, and the collision message gets the other
                // Collider where Unity passes a Collision.
                if (!touching.Contains((box, other))) SendBoth(box, other, other.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter");
                if (other.isTrigger) SendBoth(box, other, "OnTriggerStay");
            }
        }
        touching = now;
    }

    static bool Overlap(Collider a, Collider b)
    {
        Vector3 p = a.transform.position, q = b.transform.position;
        return Math.Abs(p.x - q.x) * 2 < a.size.x + b.size.x
            && Math.Abs(p.y - q.y) * 2 < a.size.y + b.size.y
            && Math.Abs(p.z - q.z) * 2 < a.size.z + b.size.z;
    }
}

public class Object
{
    public string name;

    // Clones the original's object with its components' fields; one that pointed into the original points
    // into the clone.
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        var source = original as GameObject ?? (original as Component).gameObject;
        var clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
        var map = new Dictionary<Object, Object> { [source] = clone, [source.transform] = clone.transform };
        foreach (var component in source.components.Where(c => !(c is Transform)))
        {
            map[component] = clone.Add((Component)Activator.CreateInstance(component.GetType()));
        }
        foreach (var component in source.components)
        {
            for (var type = component.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(Engine.Members | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(component);
                    field.SetValue(map[component], value is Object o && map.TryGetValue(o, out var own) ? own : value);
                }
            }
        }
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        return (T)map[original];
    }

    // Removes the game object at the end of the frame.
    public static void Destroy(Object obj) => Engine.destroyed.Add((GameObject)obj);

    public static T[] FindObjectsOfType<T>() => Engine.Active().SelectMany(o => o.components).OfType<T>().ToArray();
}

public class GameObject : Object
{
    public string tag;
    public bool activeSelf { get; private set; } = true;
    internal readonly List<Component> components = new();
    public Transform transform { get; }

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

    internal Component Add(Component component)
    {
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject Find(string name) => Engine.Active().Find(o => o.name == name);

    public static GameObject FindGameObjectWithTag(string tag) => Engine.Active().Find(o => o.tag == tag);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component { }

// There are no parents, so the local position and rotation are the world's.
public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 localPosition { get => position; set => position = value; }
    public Quaternion localRotation { get => rotation; set => rotation = value; }
    public Vector3 up => rotation * Vector3.up;

    public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
    {
        var turn = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        rotation = relativeTo == Space.World ? turn * rotation : rotation * turn;
    }
}

// A body of mass 1 under gravity: a force changes its velocity by force times the fixed step.
public class Rigidbody : Component
{
    public Vector3 velocity;

    public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
}

// A box of the given size around the object's position; its rotation is ignored.
public class Collider : Component
{
    public Vector3 size = new(1, 1, 1);
    public bool isTrigger;
}

public enum Space { World, Self }

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 up => new(0, 1, 0);
    public static Vector3 right => new(1, 0, 0);
    public static Vector3 forward => new(0, 0, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 v) => v * -1;
    public static Vector3 operator *(Vector3 v, float f) => new(v.x * f, v.y * f, v.z * f);
    public static Vector3 operator /(Vector3 v, float f) => v * (1 / f);
}

// A rotation as a quaternion's four components; the maths is System.Numerics'.
public struct Quaternion
{
    public float x, y, z, w;

    Quaternion(N.Quaternion q) => (x, y, z, w) = (q.X, q.Y, q.Z, q.W);

    N.Quaternion Numerics => new(x, y, z, w);

    public static Quaternion identity => new(N.Quaternion.Identity);

    // Degrees about z, then x, then y.
    public static Quaternion Euler(float x, float y, float z) =>
        new(N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180));

    public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.Numerics * b.Numerics);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var turned = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q.Numerics);
        return new(turned.X, turned.Y, turned.Z);
    }
}

public static class Time
{
    /// <summary>
    /// Always 0.02, unlike Unity, whose deltaTime in Update is the real length of the last frame.
    /// </summary>
    public static float deltaTime => 0.02f;
    public static float time { get; internal set; }
}

public static class Random
{
    static readonly System.Random random = new();

    public static int Range(int min, int max) => random.Next(min, max);

    /// <summary>
    /// The max itself is never returned here, while Unity's float Range can return it.
    /// </summary>
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

// Saved numbers, kept in a text file of key=value lines so that they outlive the program.
public static class PlayerPrefs
{
    const string path = "PlayerPrefs.txt";
    internal static Dictionary<string, int> values;

    static Dictionary<string, int> Values => values ??= File.Exists(path)
        ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
        : new();

    public static int GetInt(string key) => Values.GetValueOrDefault(key);

    public static void SetInt(string key, int value) => Values[key] = value;

    public static void Save() => File.WriteAllLines(path, Values.Select(pair => pair.Key + "=" + pair.Value));
}

public static class Application
{
    public static void Quit() => Engine.quit = true;
}

public class RangeAttribute : Attribute
{
    /// <summary>
    /// The bounds are dropped, unlike Unity's RangeAttribute, which keeps them as min and max.
    /// </summary>
    public RangeAttribute(float min, float max) { }
}

public class RequireComponent : Attribute
{
    /// <summary>
    /// The type is ignored, so AddComponent adds no required component, unlike Unity, which adds
    /// it.
    /// </summary>
    public RequireComponent(Type type) { }
}
