// Unity's part: loads the scenes, steps frames of 1/60 s and plays typed commands (see the README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

Host.Start(args);
for (string line; !Host.Done && (line = Console.ReadLine()) != null;) Host.Execute(line);
Host.Execute("quit");

/// <summary>The host's commands, for Program and the tests alike.</summary>
public static class Host
{
    public static bool Done { get; private set; }
    /// <summary>Exceptions thrown by scripts during frames; Unity logs them and goes on, so does the host.</summary>
    public static readonly List<Exception> Errors = new List<Exception>();
    static Dictionary<FieldInfo, object> launch;

    /// <summary>Options: --lang ja|en, --prefs FILE, --seed N, --scene FILE. Loads scene 0 or the file.</summary>
    public static void Start(params string[] args)
    {
        Engine.Reset();
        // A fresh start of the app: the game's static fields as they were at the first start.
        launch ??= typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsInitOnly && !f.IsLiteral).ToDictionary(f => f, f => f.GetValue(null));
        foreach (var (field, value) in launch) field.SetValue(null, value);
        Done = false;
        Errors.Clear();
        UICamera.fallThrough = null;
        UICamera.touchCount = 0;
        string Option(string name) => args.SkipWhile(a => a != name).Skip(1).FirstOrDefault();
        Engine.Language = Option("--lang") == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;
        Engine.PrefsPath = Path.GetFullPath(Option("--prefs") ?? "prefs.json");
        if (Option("--seed") is string seed) UnityEngine.Random.InitState(int.Parse(seed));
        Guard(() => Engine.LoadScene(Option("--scene") is string scene ? Path.GetFullPath(scene) : Engine.SceneNames[0]));
    }

    /// <summary>Runs one command line, prints what it has to say and returns that text.</summary>
    public static string Execute(string line)
    {
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || Done) return "";
        string arg = words.Length > 1 ? words[1].Trim() : "", result = "";
        switch (words[0])
        {
            case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                Frames((int)Math.Round(seconds * 60));
                break;
            case "click": result = Click(arg); break;
            case "swipe" when arg == "right" || arg == "left": result = Swipe(arg == "right" ? 1 : -1); break;
            case "look": result = Look(); break;
            case "escape":
                Engine.KeysHeld.Add(KeyCode.Escape);
                Frames(1);
                Engine.KeysHeld.Remove(KeyCode.Escape);
                break;
            case "pause": case "resume": Guard(() => Engine.SendToAll("OnApplicationPause", words[0] == "pause")); break;
            case "quit": Quit(); break;
            default: result = "unknown command: " + line.Trim() + "\n"; break;
        }
        Console.Write(result);
        return result;
    }

    /// <summary>Steps n frames, stopping once the game has asked to quit.</summary>
    public static void Frames(int n)
    {
        for (; n > 0 && !Done; n--)
        {
            Guard(Engine.Step);
            if (Engine.QuitRequested) Quit();
        }
    }

    static void Guard(Action action)
    {
        try { action(); }
        catch (Exception e)
        {
            foreach (var x in e is AggregateException a ? a.InnerExceptions.ToArray() : new[] { e })
            {
                Errors.Add(x);
                Console.WriteLine("[exception] " + x.GetType().Name + ": " + x.Message + " " + x.StackTrace?.Split('\n')[0].Trim());
            }
        }
    }

    static void Quit()
    {
        if (Done) return;
        Guard(() => Engine.SendToAll("OnApplicationQuit"));
        Done = true;
    }

    // Presses and releases the object as NGUI's camera would: OnPress(true), a frame, OnPress(false), OnClick.
    static string Click(string path)
    {
        var go = Engine.Find(path);
        if (go == null || !go.activeInHierarchy || !Shown(go)) return "not on screen: " + path + "\n";
        if (go.GetComponent<UIButton>() is UIButton button && !button.isEnabled) return "not enabled: " + path + "\n";
        Touch(new Vector2(Screen.width / 2f, Screen.height / 2f));
        Guard(() => go.SendMessage("OnPress", true));
        Frames(1);
        Guard(() => go.SendMessage("OnPress", false));
        Guard(() => go.SendMessage("OnClick"));
        UICamera.touchCount = 0;
        return "";
    }

    // A touch on empty space moved 100 px sideways: the press, then drags a frame apart, then the release.
    static string Swipe(int direction)
    {
        var target = UICamera.fallThrough;
        if (target == null) return "nothing takes the swipe\n";
        var pos = new Vector2(Screen.width / 2f - direction * 50, Screen.height / 3f);
        Touch(pos);
        Guard(() => target.SendMessage("OnPress", true));
        Frames(1);
        Guard(() => target.SendMessage("OnDragStart"));
        for (int i = 0; i < 4 && !Done; i++)
        {
            var delta = new Vector2(direction * 25, 0);
            Touch(pos += delta);
            Guard(() => target.SendMessage("OnDrag", delta));
            Frames(1);
        }
        Guard(() => target.SendMessage("OnPress", false));
        Guard(() => target.SendMessage("OnDragEnd"));
        UICamera.touchCount = 0;
        return "";
    }

    static void Touch(Vector2 pos)
    {
        UICamera.touchCount = 1;
        UICamera.GetTouch(0, true).pos = pos;
        Engine.MousePosition = new Vector3(pos.x, pos.y, 0);
    }

    /// <summary>What the screen shows: scene, open UI, labels, enabled buttons, BGM, hero, enemies, game state.</summary>
    public static string Look()
    {
        var text = new StringBuilder("scene " + Application.loadedLevelName + "\n");
        var ui = UnityEngine.Object.FindObjectOfType<CommonUIManager>();
        if (ui != null) text.Append("ui " + ui.CurrentUIType + "\n");
        // Sprites drawn outside the UI root, such as the splash logo.
        foreach (var s in Engine.RootObjects().Where(g => g.name != "UIRoot" && g.activeInHierarchy).SelectMany(g => g.GetComponentsInChildren<UISprite>()).Where(s => s.enabled))
            text.Append("sprite " + PathOf(s.transform) + ": " + s.spriteName + "\n");
        var root = Engine.Find("UIRoot");
        if (root != null)
        {
            // Labels of one letter or digit each (the tips of a word or a number) are read together, under their parent.
            var labels = root.GetComponentsInChildren<UILabel>().Where(l => l.enabled && l.alpha > 0.001f && Shown(l.gameObject)).ToList();
            var tips = labels.GroupBy(l => l.transform.parent)
                .Where(g => g.Key.Cast<Transform>().Select(c => c.GetComponent<UILabel>()).Where(l => l != null).ToList() is var all
                    && all.Count > 1 && all.All(l => l.text.Length < 2)).ToList();
            foreach (var l in labels)
            {
                var tip = tips.FirstOrDefault(g => g.Contains(l));
                if (tip == null && l.text != "") text.Append("label " + PathOf(l.transform) + ": " + l.text.Replace("\n", " ") + "\n");
                else if (tip != null && tip.First() == l) text.Append("label " + PathOf(tip.Key) + ": " + string.Concat(tip.Select(t => t.text)) + "\n");
            }
            foreach (var b in root.GetComponentsInChildren<UIButton>().Where(b => b.isEnabled && Shown(b.gameObject)))
                text.Append("button " + PathOf(b.transform) + "\n");
        }
        var bgm = UnityEngine.Object.FindObjectOfType<BGMManager>()?.GetComponent<AudioSource>();
        if (bgm != null) text.Append("bgm " + (bgm.isPlaying ? bgm.clip.name + (bgm.pitch != 1 ? " pitch " + bgm.pitch.ToString("0.##") : "") : "none") + "\n");
        var characters = UnityEngine.Object.FindObjectOfType<CharacterManager>();
        if (characters != null && characters.Player != null)
            text.Append($"hero x {characters.Player.transform.position.x:0.##} HP {characters.Player.Status.HP}\n");
        foreach (var e in characters?.EnemyList ?? new List<Enemy>())
            text.Append($"enemy x {e.transform.position.x:0.##} HP {e.Status.HP} limit {e.ActionLimit}\n");
        var game = UnityEngine.Object.FindObjectOfType<GameManager>();
        if (game != null) text.Append("state " + game.State + "\n");
        return text.ToString();
    }

    // As NGUI draws it: not under a panel faded out, and of a centred row (a clipped scroll view) only the centred one.
    static bool Shown(GameObject go)
    {
        for (var t = go.transform; t != null; t = t.parent)
            if (t.GetComponent<UIPanel>() is UIPanel p && p.alpha <= 0.001f
                || t.parent?.GetComponent<UICenterOnChild>() is UICenterOnChild c && c.centeredObject != null && c.centeredObject != t.gameObject) return false;
        return true;
    }

    // The path click takes: names from the root, [n] where siblings share the name.
    static string PathOf(Transform t)
    {
        var path = "";
        for (; t != null; t = t.parent)
        {
            var same = (t.parent != null ? t.parent.Cast<Transform>() : Engine.RootObjects().Select(g => g.transform)).Where(s => s.name == t.name).ToList();
            path = "/" + t.name + (same.Count > 1 ? "[" + same.IndexOf(t) + "]" : "") + path;
        }
        return path.Substring(1);
    }
}
