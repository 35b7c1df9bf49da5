// The player's scene registry and the helpers its scene builders share: named objects, scripts on
// them, and blank placeholders for what the inspector would reference (art, labels, buttons).
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    public static bool DebugMode;
    public static GameBehaviour.enumGameName Variant;
    public const int LevelCount = 20;

    public static void Register(string variant)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Variant = (GameBehaviour.enumGameName)Enum.Parse(typeof(GameBehaviour.enumGameName), variant);
        EngineHost.RegisterScene("Loading", BuildLoading);
        EngineHost.RegisterScene("Menu", BuildMenu);
        EngineHost.RegisterScene("EmptyScene", BuildEmptyScene);
        for (int level = 1; level <= LevelCount; level++)
        {
            int n = level;
            EngineHost.RegisterScene("Level" + n, () => BuildLevel(n));
        }
    }

    /// A new object under a parent (or at the root) with the given components.
    public static GameObject Obj(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    public static TextAsset Text(string file)
    {
        return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", file))) { name = file };
    }

    /// Gives every public reference of a script that the scene leaves empty a blank placeholder,
    /// as missing art is here: an object named after the field (under the script's object), with
    /// the engine or package component the field's type names; a silent clip; a blank texture.
    public static void Fill(Component script)
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object value = f.GetValue(script);
            if (f.IsNotSerialized || (value is UnityEngine.Object o ? (bool)o : value != null)) continue;
            object placeholder = Placeholder(f.FieldType, f.Name, script.transform);
            if (placeholder != null) f.SetValue(script, placeholder);
        }
    }

    static object Placeholder(Type type, string name, Transform parent)
    {
        if (type == typeof(string)) return string.Empty;
        if (type == typeof(GameObject)) return Obj(name, parent);
        if (type == typeof(Transform)) return Obj(name, parent).transform;
        if (type == typeof(AudioClip)) return new AudioClip(name, 1f);
        if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(1, 1) { name = name };
        if (type == typeof(Material)) return new Material((Shader)null) { name = name };
        if (type == typeof(AnimationCurve)) return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        bool gameScript = type.Assembly == typeof(GameEngine).Assembly;
        if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !gameScript) return Obj(name, parent).AddComponent(type);
        return null;
    }
}
