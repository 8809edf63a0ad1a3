// Stand-in for the Unity engine, not a rebuild of it: the members that the scripts call, and a
// PlayerLoop that the host (example/ or a test) plays frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine;

/// <summary>
/// Scene objects and coroutines live in static lists that persist until PlayerLoop.Reset, and the
/// attributes here ignore their arguments.
/// </summary>
public class SerializeField : Attribute { }

public class HideInInspector : Attribute { }

public class Header : Attribute
{
    public Header(string header) { }
}

public class ContextMenu : Attribute
{
    public ContextMenu(string itemName) { }
}

public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

public static class Application
{
    public static string version;
    public static RuntimePlatform platform;
}

public static class Time
{
    public static float deltaTime;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Log(message);
}

public static class PlayerPrefs
{
    /// <summary>
    /// Kept in memory only and lost when the process exits, unlike Unity, which saves prefs to
    /// disk.
    /// </summary>
    private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
    public static bool HasKey(string key) => values.ContainsKey(key);
    public static int GetInt(string key, int defaultValue = 0) => values.GetValueOrDefault(key) as int? ?? defaultValue;
    public static void SetInt(string key, int value) => values[key] = value;
    public static string GetString(string key) => values.GetValueOrDefault(key) as string ?? "";
    public static void SetString(string key, string value) => values[key] = value;
    public static void DeleteAll() => values.Clear();
}

public struct Vector3
{
    public float x, y, z;
    public static Vector3 zero => new Vector3();
    public static Vector3 one => new Vector3 { x = 1, y = 1, z = 1 };
}

public class AsyncOperation
{
    internal Task task = Task.CompletedTask;
    public bool isDone => task.IsCompleted;
}

// A destroyed object compares equal to null, as in Unity.
public class Object
{
    internal bool destroyed;

    public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    /// <summary>
    /// Does nothing, unlike Unity, which keeps the object across scene loads; a scene load here
    /// destroys nothing anyway.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) { }

    /// <summary>
    /// Also returns components on inactive objects, unlike Unity, which skips them by default.
    /// </summary>
    public static T FindObjectOfType<T>() where T : Object => PlayerLoop.Live.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Destroys at once, unlike Unity, which waits until the end of the frame.
    /// </summary>
    public static void Destroy(Object obj) => DestroyImmediate(obj);

    public static void DestroyImmediate(Object obj)
    {
        obj.destroyed = true;
        if (obj is Component component)
        {
            component.gameObject.components.Remove(component);
            PlayerLoop.Live.Remove(component);
            return;
        }
        GameObject gameObject = (GameObject)obj;
        gameObject.transform.children.ToList().ForEach(child => DestroyImmediate(child.gameObject));
        gameObject.transform.SetParent(null);
        gameObject.components.ToList().ForEach(DestroyImmediate);
    }

    /// <summary>
    /// The copy's serialized fields (public or [SerializeField]) point at the copies inside it.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Transform parent)
    {
        Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
        GameObject copy = Copy(original, copies);
        copy.transform.SetParent(parent);
        foreach (Component component in copies.Keys.OfType<Component>())
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(field => field.IsPublic || field.IsDefined(typeof(SerializeField))))
            {
                object value = field.GetValue(component);
                field.SetValue(copies[component], value is Object reference ? copies.GetValueOrDefault(reference, reference) : value);
            }
        }
        // Awake runs on every copied behaviour even under an inactive object, unlike Unity, which
        // waits until the object is active.
        copies.Values.OfType<MonoBehaviour>().ToList().ForEach(behaviour => behaviour.Call("Awake"));
        return copy;
    }

    private static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
    {
        GameObject copy = new GameObject(original.name);
        copy.SetActive(original.activeSelf);
        copies[original] = copy;
        copies[original.transform] = copy.transform;
        original.components.ForEach(component => copies[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType())));
        original.transform.children.ForEach(child => Copy(child.gameObject, copies).transform.SetParent(copy.transform));
        return copy;
    }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
    }

    public string name { get; }

    public Transform transform { get; }

    public bool activeSelf { get; private set; } = true;

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        T component = Attach(new T());
        (component as MonoBehaviour)?.Call("Awake");
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    internal T Attach<T>(T component) where T : Component
    {
        component.gameObject = this;
        components.Add(component);
        PlayerLoop.Live.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
}

public sealed class Transform : Component
{
    internal readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Vector3 localScale;

    public Transform parent { get; private set; }

    public void SetParent(Transform newParent)
    {
        parent?.children.Remove(this);
        parent = newParent;
        newParent?.children.Add(this);
    }
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            PlayerLoop.Coroutines.Add((this, routine));
        }
    }

    internal void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
}

public static class PlayerLoop
{
    internal static readonly List<Component> Live = new List<Component>();
    internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> Coroutines = new List<(MonoBehaviour, IEnumerator)>();

    /// <summary>
    /// Start once on each active component, Update, then the coroutines that wait for nothing unfinished.
    /// </summary>
    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        // Only activeSelf is checked, so a behaviour under an inactive parent still gets Start and
        // Update, unlike Unity, which uses activeInHierarchy.
        MonoBehaviour[] behaviours = Live.OfType<MonoBehaviour>().Where(behaviour => behaviour.gameObject.activeSelf).ToArray();
        foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => behaviour != null && !behaviour.started))
        {
            behaviour.started = true;
            behaviour.Call("Start");
        }
        behaviours.Where(behaviour => behaviour != null).ToList().ForEach(behaviour => behaviour.Call("Update"));
        foreach ((MonoBehaviour owner, IEnumerator routine) in Coroutines.ToArray())
        {
            if (owner == null || !(routine.Current is AsyncOperation operation && !operation.isDone) && !routine.MoveNext())
            {
                Coroutines.Remove((owner, routine));
            }
        }
    }

    /// <summary>
    /// Ends play: destroys every object with a component and goes back to scene 0.
    /// </summary>
    public static void Reset()
    {
        Live.ToList().ForEach(component => Object.DestroyImmediate(component.gameObject));
        Coroutines.Clear();
        SceneManagement.SceneManager.LoadSceneAsync(0);
    }
}
