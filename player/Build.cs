using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What a scene file or a prefab holds, built in code: objects, components and their serialized fields.
/// A serialized reference that is left unset gets a blank placeholder of its declared type (a child object named
/// after the field for components and objects, an empty prefab for a field named "...Prefab", a blank asset for
/// sprites, materials, clips and the like), so that only what the code needs to find is set explicitly.
/// </summary>
public static class Build
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>A scene object (or, under a prefab, a part of that prefab).</summary>
    public static GameObject Obj(string name, Transform parent = null, string tag = null)
    {
        GameObject go;
        if (parent != null && EngineHost.IsAsset(parent.gameObject)) {
            go = EngineHost.CreatePrefab(name, parent);
        } else {
            go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
        }
        if (tag != null) go.tag = tag;
        return go;
    }

    public static GameObject Prefab(string name)
    {
        return EngineHost.CreatePrefab(name);
    }

    /// <summary>Adds the component, sets the given fields, and fills the other unset references with placeholders.</summary>
    public static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null || typeof(T) == typeof(Component)) component = go.AddComponent<T>();
        foreach (var (field, value) in fields) Set(component, field, value);
        Wire(component, 2);
        return component;
    }

    public static void Set(object target, string field, object value)
    {
        FieldInfo f = FindField(target.GetType(), field);
        if (f == null) throw new ArgumentException(target.GetType().Name + " has no field " + field);
        f.SetValue(target, value);
    }

    public static object Get(object target, string field)
    {
        return FindField(target.GetType(), field).GetValue(target);
    }

    static FieldInfo FindField(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType) {
            FieldInfo f = t.GetField(name, Fields);
            if (f != null) return f;
        }
        return null;
    }

    static bool Serialized(FieldInfo f)
    {
        if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
        return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
    }

    /// <summary>Placeholders for the unset serialized references of a game component.</summary>
    public static void Wire(Component component, int depth)
    {
        Assembly engine = typeof(UnityEngine.Object).Assembly;
        for (Type t = component.GetType(); t != null && t.Assembly != engine; t = t.BaseType) {
            foreach (FieldInfo f in t.GetFields(Fields)) {
                if (!Serialized(f) || f.GetValue(component) != null) continue;
                object value = Placeholder(f.FieldType, f.Name, component.gameObject, depth);
                if (value != null) f.SetValue(component, value);
            }
        }
    }

    static object Placeholder(Type type, string name, GameObject owner, int depth)
    {
        if (type == typeof(string)) return "";
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
        if (type == typeof(GameObject)) {
            return name.EndsWith("Prefab", StringComparison.OrdinalIgnoreCase) ? Prefab(name) : Obj(name, owner.transform);
        }
        if (typeof(Component).IsAssignableFrom(type)) {
            if (type.IsAbstract || depth <= 0) return null;
            GameObject child = Obj(name, owner.transform);
            Component c = child.GetComponent(type) ?? child.AddComponent(type);
            if (type.Assembly != typeof(UnityEngine.Object).Assembly) Wire(c, depth - 1);
            return c;
        }
        if (typeof(ScriptableObject).IsAssignableFrom(type)) {
            // A data asset: the list of that type in the game's Resources, if there is one.
            bool exists = System.IO.File.Exists(System.IO.Path.Combine(EngineHost.ResourcesFolder, type.Name + ".json"));
            return exists ? Resources.Load(type.Name, type) : null;
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.IsAbstract) {
            UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
        return null;
    }
}
