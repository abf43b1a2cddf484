// A plain stand-in for the Unity engine: objects, components, the scene and the engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    /// <summary>
    /// Copies are shallow clones, so a list field is shared with the original, where Unity gives
    /// each copy its own serialized values; Object references inside the copied tree are repointed
    /// to the copies.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copies = new Dictionary<Object, Object>();
        var copy = Copy(original, copies);
        foreach (var item in copies.Values)
        {
            foreach (var field in item.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.GetValue(item) is Object value && copies.TryGetValue(value, out var own))
                {
                    field.SetValue(item, own);
                }
            }
        }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
    {
        var copy = (GameObject)original.MemberwiseClone();
        copies[original] = copy;
        copy.components = original.components.Select(c => (Component)(copies[c] = (Component)c.MemberwiseClone())).ToList();
        copy.transform.children = original.transform.children.Select(c => Copy(c.gameObject, copies).transform).ToList();
        Engine.scene.Add(copy);
        return copy;
    }

    /// <summary>
    /// Takes effect at once, unlike Unity, which destroys at the end of the frame; a destroyed
    /// object also stays usable here, which is how Scenes keeps templates.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj is Component component)
        {
            component.gameObject.components.Remove(component);
        }
        else if (obj is GameObject gameObject)
        {
            Engine.scene.Remove(gameObject);
            gameObject.transform.children.ForEach(c => Destroy(c.gameObject));
        }
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    /// <summary>
    /// Every step waits exactly one frame whatever the routine yields, unlike Unity, which honours
    /// yielded instructions.
    /// </summary>
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            Engine.waiting.Add((this, routine));
        }
    }

    public void Invoke(string methodName, float time) => Engine.invokes.Add((this, Time.time + time, methodName));
}

public class WaitForFixedUpdate
{
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent(Type requiredComponent) : Attribute
{
    public Type m_Type0 = requiredComponent;
}

public class GameObject : Object
{
    public string tag = "Untagged";
    internal List<Component> components = new();
    public Transform transform => (Transform)components[0];

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.scene.Add(this);
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    Component AddComponent(Type componentType)
    {
        foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
        {
            if (!required.m_Type0.IsAbstract && !components.Any(required.m_Type0.IsInstanceOfType))
            {
                AddComponent(required.m_Type0);
            }
        }
        var component = (Component)Activator.CreateInstance(componentType);
        component.gameObject = this;
        components.Add(component);
        return component;
    }
}

public class Transform : Component
{
    Vector3 localPosition;
    Quaternion localRotation = Quaternion.identity;
    Transform parentTransform;
    internal List<Transform> children = new();
    public Vector3 localScale = Vector3.one;

    public Transform parent
    {
        get => parentTransform;
        // Keeps the local position, so the world position moves, unlike Unity's parent setter,
        // which keeps the world position.
        set
        {
            parentTransform = value;
            value?.children.Add(this);
        }
    }

    /// <summary>
    /// Ignores localScale, unlike Unity, where a parent's scale also scales child offsets.
    /// </summary>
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

    public Vector3 forward => rotation * Vector3.forward;

    public Vector3 localEulerAngles
    {
        get => localRotation.eulerAngles;
        set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
    }

    public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation *= Quaternion.Euler(xAngle, yAngle, zAngle);
}

// The host's side: the objects in the scene, and one frame of the engine's loop.
public static class Engine
{
    internal static readonly List<GameObject> scene = new();
    internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> waiting = new();
    internal static readonly List<(MonoBehaviour owner, float due, string method)> invokes = new();
    static readonly HashSet<Component> started = new();
    static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

    public static List<T> All<T>() => scene.SelectMany(g => g.components).OfType<T>().ToList();

    static bool Live(Component c) => scene.Contains(c.gameObject) && c.gameObject.components.Contains(c);

    static void Send(Component c, string message, params object[] args)
    {
        if (Live(c))
        {
            c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);
        }
    }

    static void Collide(Collider self, Collider other) => self.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(c => Send(c, "OnCollisionEnter", new Collision { collider = other }));

    internal static void Clear()
    {
        scene.Clear();
        waiting.Clear();
        invokes.Clear();
        started.Clear();
    }

    public static void Frame()
    {
        var fresh = All<MonoBehaviour>().Where(started.Add).ToList();
        // Awake runs in the first frame after a behaviour appears, just before Start, unlike
        // Unity, which calls Awake on creation.
        fresh.ForEach(c => Send(c, "Awake"));
        fresh.ForEach(c => Send(c, "Start"));
        var running = All<MonoBehaviour>().Where(started.Contains).ToList();
        running.ForEach(c => Send(c, "FixedUpdate"));

        var resumed = waiting.ToList();
        waiting.Clear();
        resumed.Where(w => Live(w.owner)).ToList().ForEach(w => w.owner.StartCoroutine(w.routine));

        All<Rigidbody>().ForEach(body => body.transform.position += body.velocity * Time.fixedDeltaTime);
        var boxes = All<BoxCollider>();
        var now = boxes.SelectMany((a, i) => boxes.Skip(i + 1).Where(b => a.Overlaps(b) && (a.GetComponent<Rigidbody>() ?? b.GetComponent<Rigidbody>()) != null).Select(b => (a, b))).ToHashSet();
        foreach (var (a, b) in now.Except(touching).ToList())
        {
            Collide(a, b);
            Collide(b, a);
        }
        touching = now;

        var due = invokes.Where(i => i.due <= Time.time).ToList();
        invokes.RemoveAll(due.Contains);
        due.ForEach(i => Send(i.owner, i.method));

        running.ForEach(c => Send(c, "Update"));
        Input.keysReleased.Clear();
        Input.axes.Clear();
        Time.time += Time.fixedDeltaTime;
    }
}
