// Stand-in for the Unity engine's objects, frame loop, maths, camera rays, input and log; no renderer or audio.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public static class EngineHost
{
    public static readonly List<GameObject> Objects = new();
    public static readonly Dictionary<string, float> Axes = new();
    public static string SceneName;

    public static T[] All<T>() => Objects.SelectMany(o => o.components).OfType<T>().ToArray();
    internal static T[] Behaviours<T>() where T : Behaviour => All<T>().Where(b => b.isActiveAndEnabled).ToArray();

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        MonoBehaviour[] live = Behaviours<MonoBehaviour>();
        foreach (MonoBehaviour b in live.Where(b => !b.started))
        {
            b.started = true;
            b.Call("Start");
        }
        foreach (MonoBehaviour b in live.Where(b => b.isActiveAndEnabled))
        {
            b.Call("Update");
        }
    }
}

public class GameObject
{
    public string name;
    internal readonly List<Component> components = new();
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    public Transform transform { get; }
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public GameObject(string name)
    {
        this.name = name;
        components.Add(transform = new Transform { gameObject = this });
        EngineHost.Objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        Wake();
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;

    public void SetActive(bool value)
    {
        activeSelf = value;
        Wake();
    }

    void Wake()
    {
        if (!activeInHierarchy)
        {
            return;
        }
        foreach (Component c in components.Where(c => !c.awoken).ToArray())
        {
            c.awoken = true;
            c.Call("Awake");
        }
        Array.ForEach(transform.children, child => child.gameObject.Wake());
    }

    /// <summary>
    /// Any tag with no active match gives null here, where Unity throws for a tag that is not
    /// defined.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => EngineHost.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
}

public class Component
{
    internal bool awoken, started;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    internal MethodInfo Method(string name) => GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    internal void Call(string name) => Method(name)?.Invoke(this, null);
}

public class Behaviour : Component
{
    public bool enabled { get; set; } = true;
    public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
}

public class MonoBehaviour : Behaviour;

public class Transform : Component
{
    /// <summary>
    /// A plain field: setting it keeps the local values, so the world pose moves, where Unity's
    /// parent setter keeps the world pose.
    /// </summary>
    public Transform parent;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;

    internal Transform[] children => EngineHost.Objects.Select(o => o.transform).Where(t => t.parent == this).ToArray();
    public int childCount => children.Length;
    public Transform GetChild(int index) => children[index];

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 forward => rotation * Vector3.forward;
    public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
    public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 zero => new();
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 forward => new(0, 0, 1);
    public float sqrMagnitude => Dot(this, this);
    public Vector3 normalized => sqrMagnitude > 1e-10f ? this * (1f / MathF.Sqrt(sqrMagnitude)) : zero;
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a - b).sqrMagnitude);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator -(Vector3 a) => a * -1f;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    N.Quaternion q;
    Quaternion(N.Quaternion q) => this.q = q;
    public static Quaternion identity => new(N.Quaternion.Identity);
    public static Quaternion Euler(float x, float y, float z) => new(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));

    // No roll: up is the world's.
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) => Euler(-MathF.Asin(forward.normalized.y) * Mathf.Rad2Deg, Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg, 0f);
    public static Quaternion Inverse(Quaternion rotation) => new(N.Quaternion.Inverse(rotation.q));
    public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.q * b.q);

    public static Vector3 operator *(Quaternion rotation, Vector3 point)
    {
        N.Vector3 v = N.Vector3.Transform(new(point.x, point.y, point.z), rotation.q);
        return new(v.X, v.Y, v.Z);
    }
}

public static class Mathf
{
    public const float Deg2Rad = MathF.PI / 180f;
    public const float Rad2Deg = 180f / MathF.PI;
    public static float Abs(float f) => MathF.Abs(f);
    public static float Sin(float f) => MathF.Sin(f);
    public static float Cos(float f) => MathF.Cos(f);
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    public static float Clamp(float value, float min, float max) => MathF.Min(MathF.Max(value, min), max);
    /// <summary>
    /// Uses a fixed 1e-6 tolerance, where Unity's tolerance scales with the larger value.
    /// </summary>
    public static bool Approximately(float a, float b) => MathF.Abs(a - b) < 1e-6f;
}

public struct Color
{
    public float r, g, b, a;
}

public struct Color32
{
    public byte r, g, b, a;
    public Color32(byte r, byte g, byte b, byte a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
    public static implicit operator Color(Color32 c) => new Color { r = c.r / 255f, g = c.g / 255f, b = c.b / 255f, a = c.a / 255f };
}

public struct Bounds
{
    public Vector3 center, size;
    public Bounds(Vector3 center, Vector3 size) => (this.center, this.size) = (center, size);
    public Vector3 min => center - size * 0.5f;
    public Vector3 max => center + size * 0.5f;
}

public struct Ray
{
    public Vector3 origin, direction;
    public Ray(Vector3 origin, Vector3 direction) => (this.origin, this.direction) = (origin, direction.normalized);
    public Vector3 GetPoint(float distance) => origin + direction * distance;
}

public struct Plane
{
    Vector3 normal;
    float distance;
    public Plane(Vector3 inNormal, Vector3 inPoint) => (normal, distance) = (inNormal.normalized, -Vector3.Dot(inNormal.normalized, inPoint));

    public bool Raycast(Ray ray, out float enter)
    {
        float along = Vector3.Dot(ray.direction, normal);
        enter = Mathf.Approximately(along, 0f) ? 0f : -(Vector3.Dot(ray.origin, normal) + distance) / along;
        return enter > 0f;
    }
}

public class Camera : Behaviour
{
    public float fieldOfView = 60f;
    /// <summary>
    /// A fixed 800 by 600 view, unlike Unity's camera, which takes its size from the screen.
    /// </summary>
    public int pixelWidth = 800, pixelHeight = 600;

    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

    /// <summary>
    /// The ray starts at the camera's position, where Unity starts it on the near clip plane.
    /// </summary>
    public Ray ScreenPointToRay(Vector3 pos)
    {
        float tan = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
        Vector3 view = new((2f * pos.x / pixelWidth - 1f) * tan * pixelWidth / pixelHeight, (2f * pos.y / pixelHeight - 1f) * tan, 1f);
        return new(transform.position, transform.rotation * view);
    }
}

public class Material
{
    public Color color;
}

public class Renderer : Component
{
    public Material material = new();
    public Bounds bounds;
}

public class Collider : Component
{
    /// <summary>
    /// Settable here; Unity's Collider.bounds is read-only and comes from the collider's shape.
    /// </summary>
    public Bounds bounds;
}

public enum AudioRolloffMode
{
    Logarithmic
}

public class AudioSource : Behaviour
{
    public float spatialBlend, minDistance, maxDistance, dopplerLevel, spread, reverbZoneMix;
    public AudioRolloffMode rolloffMode;
}

public static class Input
{
    /// <summary>
    /// Gives the set value unsmoothed, or 0 for an unknown axis, where Unity throws for an axis not
    /// defined in its input settings.
    /// </summary>
    public static float GetAxis(string axisName) => EngineHost.Axes.TryGetValue(axisName, out float value) ? value : 0f;
}

public static class Time
{
    public static float deltaTime { get; internal set; }
}

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
    public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
    public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
}

public class ScriptableObject;

public class Texture2D;

public class HeaderAttribute(string header) : Attribute;

public class SerializeField : Attribute;
