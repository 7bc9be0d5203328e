// Plain stand-in for the parts of Unity that the scripts call: nothing is drawn or heard, and
// colliders are boxes that touch without pushing each other.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2(float x, float y)
{
    public float x = x, y = y;
    public static Vector2 zero => new(0, 0);
    public static Vector2 up => new(0, 1);
    public static Vector2 down => new(0, -1);
    public Vector2 normalized => ((Vector3)this).normalized;
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static bool operator ==(Vector2 a, Vector2 b) => Vector3.Distance(a, b) < 1e-5f;
    public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
}

public struct Vector3(float x, float y, float z = 0)
{
    public float x = x, y = y, z = z;
    public static Vector3 zero => new(0, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static bool operator ==(Vector3 a, Vector3 b) => Distance(a, b) < 1e-5f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 MoveTowards(Vector3 from, Vector3 to, float step) =>
        Distance(from, to) <= step ? to : from + (to - from).normalized * step;
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

// System.Numerics does the maths; its yaw, pitch and roll turn in Unity's order.
public struct Quaternion(float x, float y, float z, float w)
{
    public float x = x, y = y, z = z, w = w;
    static Quaternion From(System.Numerics.Quaternion q) => new(q.X, q.Y, q.Z, q.W);
    System.Numerics.Quaternion Numeric => new(x, y, z, w);

    public static Quaternion Euler(float x, float y, float z) =>
        From(System.Numerics.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180));

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
        From(System.Numerics.Quaternion.Slerp(a.Numeric, b.Numeric, Mathf.Clamp(t, 0, 1)));
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    public static int FloorToInt(float f) => (int)MathF.Floor(f);
}

public static class Random
{
    /// <summary>
    /// The maximum is never returned here, whereas Unity's float Range can return it.
    /// </summary>
    public static float Range(float min, float max) => min + System.Random.Shared.NextSingle() * (max - min);
}

public static class Time
{
    /// <summary>
    /// deltaTime is fixed at 1/60 s here, whereas Unity measures each frame's length.
    /// </summary>
    public static float deltaTime = 1 / 60f, time;
}

public record struct Color(float r, float g, float b, float a)
{
    public static Color red => new(1, 0, 0, 1);
    public static Color white => new(1, 1, 1, 1);
}

public static class Debug
{
    /// <summary>
    /// Messages go to standard output with a prefix instead of to Unity's console.
    /// </summary>
    public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    public static void LogError(object message) => Console.WriteLine("Error: " + message);
}

public class HeaderAttribute(string header) : Attribute { }

// A destroyed object counts as null, as in Unity.
public class Object
{
    public string name;
    internal bool destroyed;
    static bool Alive(Object o) => (object)o != null && !o.destroyed;
    public static implicit operator bool(Object o) => Alive(o);
    public static bool operator ==(Object a, Object b) => Alive(a) ? (object)a == b : !Alive(b);
    public static bool operator !=(Object a, Object b) => !(a == b);
}

public class GameObject : Object
{
    public string tag;
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public bool CompareTag(string tag) => this.tag == tag;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this, name = name };
        components.Add(component);
        if (component is MonoBehaviour m) { m.Send("Awake"); m.Send("OnEnable"); }
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

// Follows the parent's position alone.
public class Transform : Component
{
    Transform up;
    public Vector3 localPosition, localScale = new(1, 1, 1);
    public Quaternion localRotation = new(0, 0, 0, 1);

    public Transform parent { get => up; set { var world = position; up = value; position = world; } }

    public Vector3 position
    {
        get => up ? up.position + localPosition : localPosition;
        set => localPosition = up ? value - up.position : value;
    }
}

public class MonoBehaviour : Component
{
    bool on = true;
    internal bool started;

    public bool enabled { get => on; set { if (on != value) Send((on = value) ? "OnEnable" : "OnDisable"); } }

    internal void Send(string message, params object[] args) =>
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

    /// <summary>
    /// Each yielded value waits exactly one frame here, whereas Unity honours yield instructions
    /// such as WaitForSeconds.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) { if (routine.MoveNext()) Engine.routines.Add(routine); }

    public void Invoke(string methodName, float time) => Engine.timers.Add((this, methodName, Time.time + time));
}

public enum ForceMode2D { Force, Impulse }

// Mass 1, no drag.
public class Rigidbody2D : Component
{
    public Vector2 linearVelocity;
    public bool isKinematic;
    public float gravityScale = 1;
    Vector2 force;

    public void AddForce(Vector2 f, ForceMode2D mode)
    {
        // An impulse changes the velocity even of a kinematic body here, whereas Unity's AddForce
        // has no effect on one.
        if (mode == ForceMode2D.Impulse) linearVelocity += f; else force += f;
    }

    internal void Step(float dt)
    {
        if (!isKinematic) linearVelocity += (force + Vector2.down * 9.81f * gravityScale) * dt;
        force = Vector2.zero;
        transform.position += (Vector3)(linearVelocity * dt);
    }
}

// A box around the object's position.
public class Collider2D : Component
{
    public bool isTrigger;
    public Vector2 size = new(1, 1);

    internal bool Touches(Collider2D other)
    {
        Vector3 d = transform.position - other.transform.position;
        return MathF.Abs(d.x) < (size.x + other.size.x) / 2 && MathF.Abs(d.y) < (size.y + other.size.y) / 2;
    }
}

public class Collision2D
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
}

public class AudioClip : Object { }

public class AudioSource : Component
{
    public AudioClip clip;
    public bool loop, isPlaying;

    /// <summary>
    /// Nothing is heard; the clip's name is printed instead, and isPlaying stays true until Stop
    /// even when the clip does not loop, whereas Unity clears it once the clip ends.
    /// </summary>
    public void Play() { isPlaying = true; PlayOneShot(clip); }
    public void Stop() => isPlaying = false;
    public void PlayOneShot(AudioClip clip) => Console.WriteLine($"{name} plays {clip.name}");
}
