// The host's part (what the Unity player does for the game): boots the scripts on the engine
// stand-in, builds each scene's objects, runs frames and reads one command a line from standard input.
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Console.OutputEncoding = System.Text.Encoding.UTF8;
// Exactly two arguments set width and height; any other count leaves the screen size unchanged,
// and non-numeric values throw before anything boots.
if (args.Length == 2) { Screen.width = int.Parse(args[0]); Screen.height = int.Parse(args[1]); }

// The game's scripts are reached through the assembly that holds SLControl, so the initialize
// hooks are looked up in that assembly.
var game = typeof(SLControl).Assembly;
// The order matters: BeforeSceneLoad hooks run first, and the sceneLoaded handler and the prefab
// are in place before the first load, so that scene's objects are built by Scenes.Build.
Engine.RunInitializeMethods(game, RuntimeInitializeLoadType.BeforeSceneLoad);
SceneManager.sceneLoaded += (scene, mode) => Scenes.Build(scene.name);
Engine.RegisterPrefab("Prefabs/OpTips", Scenes.OpTips());
Engine.LoadSceneNow(Scenes.First);
// AfterSceneLoad hooks run only once the first scene's objects exist; the frame after them lets
// startup scripts settle before any command is read.
Engine.RunInitializeMethods(game, RuntimeInitializeLoadType.AfterSceneLoad);
Engine.Frame();

string line;
// A new line is read only while no quit is pending; ReadLine returns null at end of input, which
// also ends the loop.
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
{
    var a = Host.Parse(line);
    // Blank lines and lines whose first token starts with # are skipped without being echoed.
    if (a.Length == 0 || a[0].StartsWith('#')) continue;
    Console.WriteLine("> " + line.Trim());
    // Any exception, including the argument errors thrown by Host's helpers, is printed, and the
    // loop goes on to the next line.
    try { Host.Run(a); }
    catch (Exception e) { Console.WriteLine($"! {e.Message}"); }
}
// Printed only when the game itself asked to quit, not when input simply ran out.
if (Engine.QuitRequested) Console.WriteLine("quit");

static class Host
{
    /// <summary>COMMAND [PATH] [REST]: a path with spaces is written in double quotes.</summary>
    public static string[] Parse(string line)
    {
        line = line.Trim();
        var parts = new List<string>();
        // At most two tokens are split off, command and path; whatever remains, spaces included,
        // becomes one third element. Example: click "Canvas/Menu Panel" SetActive true gives
        // [click, Canvas/Menu Panel, SetActive true].
        for (int n = 0; n < 2 && line.Length > 0; n++)
        {
            // A quoted token ends at the next quote and an unquoted one at the next space; when
            // neither is found, the token runs to the end of the line.
            int end = line[0] == '"' ? line.IndexOf('"', 1) : line.IndexOf(' ');
            if (end < 0) end = line.Length;
            parts.Add(line[0] == '"' ? line[1..end] : line[..end]);
            // Math.Min keeps the slice in range when the token ended at the end of the line, where
            // end + 1 would pass the length.
            line = line[Math.Min(line.Length, end + 1)..].Trim();
        }
        if (line.Length > 0) parts.Add(line);
        return parts.ToArray();
    }

    public static void Run(string[] a)
    {
        // Arg turns a missing argument into an error that names the command, instead of an index
        // error.
        string Arg(int i) => a.Length > i ? a[i] : throw new ArgumentException($"{a[0]} needs more arguments");
        switch (a[0])
        {
            case "click": Click(Arg(1), Arg(2)); break;
            // type with no text sets an empty string.
            case "type": Type(Arg(1), a.Length > 2 ? a[2] : ""); break;
            // The name must match a KeyCode member exactly, since this Enum.Parse overload is
            // case-sensitive.
            case "key": Input.PressKey(Enum.Parse<KeyCode>(Arg(1))); Engine.Frame(); break;
            case "mouse": Input.MoveMouse(F(Arg(1)), F(Arg(2))); Engine.Frame(); break;
            case "collide": Collide(Arg(1), Arg(2)); break;
            case "wait": Engine.RunFrames(F(Arg(1))); break;
            // show also finds hidden objects, so inactive panels can be inspected.
            case "show": Show(Find(Arg(1), true)); break;
            // tree starts from every root object; Tree itself drops inactive branches.
            case "tree": foreach (var g in Engine.AllObjects.Where(g => g.transform.parent == null)) Tree(g, 0); break;
            default: throw new ArgumentException($"unknown command {a[0]}");
        }
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>An active object by name or path; with inactive, also objects that are hidden.</summary>
    static GameObject Find(string path, bool inactive = false)
    {
        // GameObject.Find is tried first. Only with inactive does a search over all objects
        // follow, taking the first whose name, full path or path tail matches; for example,
        // "Panel/Close" matches "Canvas/Panel/Close".
        var g = GameObject.Find(path);
        if (g == null && inactive)
            g = Engine.AllObjects.FirstOrDefault(o => o.name == path || PathOf(o) == path || PathOf(o).EndsWith("/" + path));
        return g ?? throw new ArgumentException($"no {(inactive ? "" : "active ")}object {path}");
    }

    /// <summary>
    /// Recurses up through the parents to build a slash-joined path from the root; for a root
    /// object the path is just its name.
    /// </summary>
    static string PathOf(GameObject g) => g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;

    /// <summary>
    /// A UI event: METHOD [ARG] on the object's component (or its parents', as a button calls the
    /// script of its panel), or a property of a component (a toggle's isOn), or the object's own
    /// SetActive (which may open a hidden panel).
    /// </summary>
    static void Click(string path, string rest)
    {
        // The split is done once, so an argument may contain spaces: "SetText hello world" gives
        // method SetText and arg "hello world". With no argument, arg stays null.
        var parts = rest.Split(' ', 2);
        string method = parts[0], arg = parts.Length > 1 ? parts[1] : null;
        // SetActive acts on the object itself and can reach hidden objects; any argument other
        // than the exact text false, including none, activates it.
        if (method == "SetActive") { Find(path, true).SetActive(arg != "false"); Engine.Frame(); return; }
        var target = Find(path);
        // Only a disabled Button on the target itself blocks the click.
        if (target.GetComponent<Button>() is Button b && !b.enabled) throw new ArgumentException($"{path} is disabled");
        // The search walks from the target up through its parents, checking each component in
        // order. The first MonoBehaviour with a method of that name, or else a component with a
        // writable property of that name, takes the click.
        for (var t = target.transform; t != null; t = t.parent)
            foreach (var c in t.gameObject.GetComponents<Component>())
            {
                var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                var p = c.GetType().GetProperty(method);
                if (m != null && c is MonoBehaviour mb)
                {
                    var ps = m.GetParameters();
                    // Only the first parameter gets a value, converted from the text with
                    // invariant culture; a method without parameters is called with null
                    // arguments.
                    Engine.Call(mb, method, ps.Length == 0 ? null : new[] { Convert.ChangeType(arg, ps[0].ParameterType, CultureInfo.InvariantCulture) });
                }
                else if (p != null && p.CanWrite) p.SetValue(c, Convert.ChangeType(arg, p.PropertyType, CultureInfo.InvariantCulture));
                else continue;
                // Reached only after a call or a property set, since components that match neither
                // are skipped by continue.
                Engine.Frame();
                return;
            }
        throw new ArgumentException($"no {method} on {path}");
    }

    static void Type(string path, string text)
    {
        var g = Find(path);
        // The text goes to the InputField when there is one, and otherwise to the object's Text.
        if (g.GetComponent<InputField>() is InputField f) f.text = text;
        else g.GetComponent<Text>().text = text;
        Engine.Frame();
    }

    static void Collide(string path, string rest)
    {
        // rest is OTHER [Y]: the other object's path, then an optional height for this object
        // before the hit.
        var parts = rest.Split(' ');
        var g = Find(path);
        var other = Find(parts[0]);
        // Only y is replaced; x and z keep their current values.
        if (parts.Length > 1) g.transform.position = new Vector3(g.transform.position.x, F(parts[1]), g.transform.position.z);
        // Every MonoBehaviour on the object gets both the 3D and the 2D collision message, each
        // carrying the other object.
        foreach (var mb in g.GetComponents<Component>().OfType<MonoBehaviour>())
        {
            Engine.Call(mb, "OnCollisionEnter", new object[] { new Collision(other) });
            Engine.Call(mb, "OnCollisionEnter2D", new object[] { new Collision2D(other) });
        }
        Engine.Frame();
    }

    static void Show(GameObject g)
    {
        var t = g.transform;
        // Prints local, not world, position, scale and rotation.
        var s = $"{PathOf(g)}: active={g.activeInHierarchy} pos={t.localPosition} scale={t.localScale} rot={t.localEulerAngles}";
        // The tag is shown only when it is not the default Untagged.
        if (g.tag != "Untagged") s += $" tag={g.tag}";
        // Each recognized component appends its own fields; components of other types add nothing.
        foreach (var c in g.GetComponents<Component>())
            s += c switch
            {
                InputField f => $" input=\"{f.text}\"",
                Text x => $" text=\"{x.text}\"",
                Image i => $" sprite={(i.sprite ? i.sprite.name : "none")} color={i.color}",
                RawImage r => $" texture={(r.texture ? $"{((Texture2D)r.texture).width}x{((Texture2D)r.texture).height}" : "none")}",
                CanvasGroup cg => $" alpha={cg.alpha} blocks={cg.blocksRaycasts}",
                Canvas cv => $" scaleFactor={cv.scaleFactor}",
                Slider sl => $" value={sl.value}",
                Toggle tg => $" isOn={tg.isOn}",
                Button b => $" enabled={b.enabled}",
                AudioSource au => $" clip={(au.clip ? au.clip.name : "none")} playing={au.isPlaying} volume={au.volume}",
                Camera cam => $" orthographic={cam.orthographic}",
                _ => "",
            };
        Console.WriteLine(s);
    }

    static void Tree(GameObject g, int depth)
    {
        // An inactive object hides its whole subtree from the listing.
        if (!g.activeInHierarchy) return;
        // Transform is left out because every object has one; an object with no other component
        // prints its name alone.
        var comps = string.Join(", ", g.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name));
        Console.WriteLine($"{new string(' ', depth * 2)}{g.name}{(comps == "" ? "" : $" [{comps}]")}");
        for (int i = 0; i < g.transform.childCount; i++) Tree(g.transform.GetChild(i).gameObject, depth + 1);
    }
}
