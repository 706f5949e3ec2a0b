// The engine's part of the start: loads the game as a fresh start, runs its frames and turns a
// player's typed commands into input (press, drag, release, click, keys).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Game
{
    /// <summary>Game seconds that run after each command, so that the screens settle.</summary>
    public const float settle = 0.5f;
    public static GameObject main;

    /// <summary>
    /// Starts the game afresh: the project folder holds Assets/Resources, the data folder the
    /// player's preferences and the cloud's copy.
    /// </summary>
    public static void Start(string projectDir, string dataDir)
    {
        EngineLoop.Reset();
        ReloadScripts(typeof(Automata).Assembly);
        Directory.SetCurrentDirectory(projectDir);
        Resources.root = "Assets/Resources";
        Directory.CreateDirectory(dataDir);
        PlayerPrefs.path = Path.Combine(dataDir, "prefs.json");
        PluginScript.cloudPath = Path.Combine(dataDir, "cloud.bin");
        main = Scene.Build();
        EngineLoop.Run(1);
    }

    static Dictionary<FieldInfo, object> firstValues;

    /// <summary>
    /// As the engine does on each start: every static field of the scripts goes back to the value it
    /// had at the first start (a copy of it, for arrays and other objects).
    /// </summary>
    static void ReloadScripts(Assembly scripts)
    {
        if (firstValues == null)
        {
            firstValues = new Dictionary<FieldInfo, object>();
            foreach (var t in scripts.GetTypes())
                if (!t.IsGenericTypeDefinition && !t.Name.StartsWith("<"))
                    foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly) firstValues[f] = Copy(f.GetValue(null));
        }
        foreach (var pair in firstValues) pair.Key.SetValue(null, Copy(pair.Value));
    }

    static object Copy(object v)
    {
        if (v is Array a) return a.Clone();
        if (v == null || v is string || v is Delegate || v.GetType().IsValueType) return v;
        return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
    }

    /// <summary>The folder above the start folder that holds Assets/Resources.</summary>
    public static string FindProject(string from)
    {
        for (var d = new DirectoryInfo(from); d != null; d = d.Parent)
            if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources"))) return d.FullName;
        throw new DirectoryNotFoundException("no Assets/Resources above " + from);
    }

    static bool TakesInput(GameObject g)
    {
        var cam = SuckLess.FindParent<UICamera>(g);
        return g.activeInHierarchy && cam != null && (cam.eventReceiverMask & (1 << g.layer)) != 0;
    }

    static GameObject Find(string name)
    {
        return EngineLoop.SceneObjects().FirstOrDefault(g => g.name == name && TakesInput(g));
    }

    static void Send(GameObject g, string message, object value = null)
    {
        g.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Runs one command and gives what came back.</summary>
    public static string Command(string line)
    {
        try { return Run(line); }
        catch (Exception e) { return "error: " + (e.InnerException ?? e).Message; }
    }

    static string Run(string line)
    {
        var words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "": return "";
            case "click": return Settle(Click(arg));
            case "drag": return Settle(Drag(arg));
            case "key":
                if (arg != "escape") return "unknown key: " + arg;
                Input.PressKey(KeyCode.Escape);
                return Settle("key escape");
            case "wait":
                EngineLoop.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                return "waited " + arg;
            case "show": return Show();
            case "test": return Test();
            case "dict":
                Directory.CreateDirectory("Assets/Resources/allcaps");
                return "dict " + arg + ": " + Loader.CreateBinary(arg).Length + " words";
            case "quit": Application.Quit(); return "quit";
            default: return "unknown command: " + line;
        }
    }

    static string Settle(string result)
    {
        EngineLoop.Run(settle);
        return result;
    }

    static string Click(string name)
    {
        var g = Find(name);
        if (g == null) return "no input: " + name;
        Send(g, "OnPress", true);
        Send(g, "OnPress", false);
        Send(g, "OnClick");
        return "clicked " + name;
    }

    /// <summary>"LETTER SLOT" or "LETTER out": presses a letter, moves it as a finger would, and releases it.</summary>
    static string Drag(string arg)
    {
        var parts = arg.Split(' ');
        if (parts.Length != 2) return "usage: drag LETTER SLOT|out";
        var init = Automata.I.ingame == null ? null : SuckLess.FindFirst<Init>(Automata.I.ingame);
        var dz = init == null ? null : SuckLess.Get<DropZone>(init.dropZone);
        var letters = init == null || init.gs == null ? new Letter[0] : init.gs.Where(l => l.drag != null && TakesInput(l.gameObject)).ToArray();
        bool outside = parts[1] == "out";
        int slot = outside ? -1 : int.TryParse(parts[1], out int s) ? s : -2;
        if (slot < -1 || (dz != null && slot >= dz.targets.Length)) return "no slot: " + parts[1];
        // A letter that already stands in a right slot is taken last, and last of all one in that slot.
        var letter = letters.Where(l => l.letter == parts[0])
            .OrderBy(l => l.index == slot ? 2 : l.index >= 0 && dz.GoodIndex(l.index) ? 1 : 0).FirstOrDefault();
        if (letter == null) return "no input: " + parts[0];

        var go = letter.gameObject;
        var cam = SuckLess.FindParent<Camera>(go);
        var parent = go.transform.parent;
        Vector3 to = outside ? go.transform.localPosition + new Vector3(0, -300, 0) : dz.CenterOf(go, slot);
        bool wasInside = letter.index >= 0;
        Send(go, "OnPress", true);
        EngineLoop.Frame();
        const int steps = 5;
        for (int i = 0; i < steps; i++)
        {
            Vector3 from = cam.WorldToScreenPoint(go.transform.position);
            Vector3 next = cam.WorldToScreenPoint(parent.TransformPoint(Vector3.Lerp(go.transform.localPosition, to, 1f / (steps - i))));
            Send(go, "OnDrag", (Vector2)(next - from));
            EngineLoop.Frame();
        }
        // The zone's trigger, as the physics would tell it.
        var collider = go.GetComponent<Collider>();
        if (outside && wasInside) Send(dz.gameObject, "OnTriggerExit", collider);
        if (!outside && !wasInside) Send(dz.gameObject, "OnTriggerEnter", collider);
        Send(go, "OnPress", false);
        return outside ? "dragged " + parts[0] + " out" : "dragged " + parts[0] + " to " + letter.index;
    }

    /// <summary>The current scene, then each active widget under an active camera.</summary>
    static string Show()
    {
        var sb = new StringBuilder("scene: " + (Automata.I.current == null ? "none" : Automata.I.current.name));
        foreach (var g in OnScreen(main))
        {
            var cam = SuckLess.FindParent<Camera>(g);
            if (!g.activeInHierarchy || cam == null) continue;
            var path = g.name;
            for (var t = g.transform.parent; t != null && t.gameObject != main; t = t.parent) path = t.name + "/" + path;
            var label = g.GetComponent<UILabel>();
            if (label != null) sb.Append("\n" + path + ": \"" + label.text + "\"");
            var sprite = g.GetComponent<UISprite>();
            if (sprite != null) sb.Append("\n" + path + " [" + sprite.spriteName + "] " + sprite.alpha.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
        }
        return sb.ToString();
    }

    /// <summary>The objects under g, siblings from left to right as they stand on the screen.</summary>
    static IEnumerable<GameObject> OnScreen(GameObject g)
    {
        yield return g;
        foreach (Transform t in g.transform.Cast<Transform>().OrderBy(t => t.localPosition.x))
            foreach (var c in OnScreen(t.gameObject)) yield return c;
    }

    /// <summary>The game's own checks, then each language's score of texts.</summary>
    static string Test()
    {
        var sb = new StringBuilder(string.Join("\n", Extend_Testing.RunTests(main)));
        var texts = main.GetComponent<Test_TextContents>();
        string lang = TextManager.GetLang();
        texts.RunTest();
        EngineLoop.Run((texts.langs.Length + 1) * EngineLoop.step);
        for (int i = 0; i < texts.langs.Length; i++)
            sb.Append("\ntexts " + texts.langs[i] + ": " + texts.tests[i].ToString("0", System.Globalization.CultureInfo.InvariantCulture) + "%");
        // The checks leave the last language that they load: back to English, then the one before.
        TextManager.LoadLanguage("string-en");
        TextManager.Instance.SetLanguage(lang);
        return sb.ToString();
    }
}
