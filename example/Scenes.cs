// The host's part: each scene's objects, named as the scripts find them, with the values a
// designer sets in the editor. Scenes with no scripts here load empty.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    public const string First = "sceneInit";

    public static void Build(string name)
    {
        switch (name.ToLowerInvariant())
        {
            case "sceneinit": Init(); break;
            case "scenestartmenu": StartMenu(); break;
            case "scenechoosechapters": ChooseChapters(); break;
            case "scenemystery_charpter1_child": Chapter1(); break;
            case "scenepintu": Pintu(); break;
            case "scenemystery_charpter2": Chapter2(); break;
        }
    }

    static void Init()
    {
        var gc = Go("GameController");
        Add<SLControl>(gc);
        Add<InitialController>(gc);
    }

    /// <summary>The OpTips prefab: a panel with a Text child.</summary>
    public static GameObject OpTips()
    {
        var tips = Go("OpTips");
        Txt("Text", tips);
        return tips;
    }

    static GameObject Go(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y);
        if (!active) g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Adds a component with its fields set as in the editor; unset strings are "" and unset arrays
    /// empty, as the engine's serialization leaves them.
    /// </summary>
    static T Add<T>(GameObject g, params (string field, object value)[] fields) where T : Component, new()
    {
        var c = g.AddComponent<T>();
        foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
            {
                if (f.FieldType == typeof(string) && f.GetValue(c) == null) f.SetValue(c, "");
                else if (f.FieldType.IsArray && f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            }
        foreach (var (name, value) in fields)
        {
            var f = typeof(T).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) f.SetValue(c, value);
            else typeof(T).GetProperty(name).SetValue(c, value);
        }
        return c;
    }

    static Text Txt(string name, GameObject parent, string text = "", bool active = true)
    {
        var t = Add<Text>(Go(name, parent, active));
        t.text = text;
        return t;
    }

    static InputField Field(string name, GameObject parent)
    {
        var g = Go(name, parent);
        return Add<InputField>(g, ("textComponent", Txt("Text", g)));
    }

    static Image Img(string name, GameObject parent, bool active = true, float x = 0, float y = 0) =>
        Add<Image>(Go(name, parent, active, x, y));

    static GameObject[] Many(string prefix, int n, GameObject parent, bool active = true) =>
        Enumerable.Range(1, n).Select(i => Img(prefix + i, parent, active).gameObject).ToArray();
}
