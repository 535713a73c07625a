// Scene building: what Unity's scene and prefab files hold, made in code. Objects are made
// inactive, their fields are set, and Wake activates them, so Awake sees a filled object as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

static class SceneBuilder
{
    static readonly List<GameObject> roots = new List<GameObject>();

    // A top-level scene object, asleep until Wake.
    public static GameObject Root(string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        roots.Add(go);
        foreach (var c in components) go.AddComponent(c);
        return go;
    }

    public static GameObject Go(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        foreach (var c in components) go.AddComponent(c);
        return go;
    }

    public static GameObject Go(string name, GameObject parent, params Type[] components) => Go(name, parent.transform, components);

    // A field the inspector shows, private [SerializeField] ones included, looked up through the base types.
    public static FieldInfo Field(object target, string field)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return f;
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    // Sets a field the inspector would set.
    public static T Set<T>(T target, string field, object value)
    {
        Field(target, field).SetValue(target, value);
        return target;
    }

    // Activates the roots made since the last Wake, in the order they were made.
    public static void Wake()
    {
        var made = roots.ToArray();
        roots.Clear();
        foreach (var go in made) if (go) go.SetActive(true);
    }
}
