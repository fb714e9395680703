/*
 * Drives the booted game through Host commands to check the help screen's paging and where closing
 * it leads, the tutorial animations on the help pages, the mute buttons and how they persist, the
 * settings window's outgoing links, button press feedback, when the save is written, and start-up
 * scene setup. Every test begins from a fresh temporary save through Play.Boot. Some go on through
 * ToResult, which quits and restarts on the same save so the game opens on the result screen
 * rather than in a first run. Said and Do capture console output, which is how audio, URL and SDK
 * lines are seen. Host.Look gives a text snapshot of the screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class HelpAndSettings
{
    /// <summary>
    /// Both are path prefixes that button names are appended to, so each ends with a slash.
    /// </summary>
    const string Help = "UIRoot/UISets/HelpUI/", Win = "UIRoot/UISets/ResultUI/Window/";

    /// <summary>
    /// Console.Out is swapped for a StringWriter only while the action runs and is restored in
    /// finally, so a failing assertion inside the action does not leave later output captured.
    /// </summary>
    static string Said(Action a)
    {
        var o = Console.Out; var w = new StringWriter();
        Console.SetOut(w);
        try { a(); } finally { Console.SetOut(o); }
        return w.ToString();
    }

    /// <summary>
    /// Runs the lines in order and returns everything they printed, including Host's refusals such
    /// as "not on screen: ..." for a hidden button.
    /// </summary>
    static string Do(params string[] lines) => Said(() => { foreach (var l in lines) Host.Execute(l); });

    // A save past its first game, booted to the result screen.
    static string ToResult(params string[] args)
    {
        var prefs = Play.Boot(args);
        // On a fresh save, closing help starts the first run, and quitting during it writes the
        // save.
        Do("click " + Help + "CloseButton", "wait 1", "quit");
        // The first boot's arguments are passed again, together with the same save, so settings
        // such as language carry over to the restart.
        Host.Start(args.Concat(new[] { "--prefs", prefs }).ToArray());
        // Three seconds lets the splash pass, as Play.Boot also allows.
        Host.Execute("wait 3");
        return prefs;
    }

    /// <summary>
    /// Only the save is passed, so any argument given at first boot is not repeated.
    /// </summary>
    static void Restart(string prefs) { Host.Start("--prefs", prefs); Host.Execute("wait 3"); }
    /// <summary>
    /// The mute tests tell muted from unmuted by these sprite names.
    /// </summary>
    static string Icon(string button) => Engine.Find(Win + button + "/Icon").GetComponent<UISprite>().spriteName;

    [Fact]
    public void HelpIsPagedWithItsArrowsAndLeadsIntoARunFirstAndToTheResultScreenAfter()
    {
        var prefs = Play.Boot();
        // A fresh boot opens help on page 1 of 3, where the Prev button is not offered.
        var look = Host.Look();
        Assert.Contains("HelpUI/PageNo: 1/3", look);
        Assert.DoesNotContain("button " + Help + "PrevButton", look);
        // Two Next clicks reach the last page, and Look then lists only the current page.
        Do("click " + Help + "NextButton", "click " + Help + "NextButton");
        look = Host.Look();
        Assert.Contains("HelpUI/PageNo: 3/3", look);
        Assert.Contains("Pages/2: An enemy moves", look);
        Assert.DoesNotContain("Pages/0:", look);
        // On the last page Next is hidden, so Host refuses the click and prints only the refusal.
        Assert.Equal("not on screen: " + Help + "NextButton\n", Do("click " + Help + "NextButton"));
        Do("click " + Help + "PrevButton");
        Assert.Contains("HelpUI/PageNo: 2/3", Host.Look());
        // Closing help on a fresh save goes into a run. After the restart the save opens on the
        // result screen, and help opened from there closes back to it.
        Do("click " + Help + "CloseButton", "wait 1");
        Assert.Equal(UIType.GameUI, CommonUIManager.Instance.CurrentUIType);
        Do("quit");
        Restart(prefs);
        Do("click UIRoot/UISets/ResultUI/HelpButton", "wait 1");
        Assert.Contains("ui HelpUI", Host.Look());
        Do("click " + Help + "CloseButton", "wait 1");
        Assert.Equal(UIType.ResultUI, CommonUIManager.Instance.CurrentUIType);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Runs once per language. The two strings are the Info label's text for counter value "0" and
    /// for every other value.
    /// </summary>
    [Theory]
    [InlineData("ja", "動く！危険！", "動かない、安全")]
    [InlineData("en", "Move! Danger!", "It does not work, safety")]
    public void TheTutorialAnimationsRunOnThePages(string lang, string danger, string safe)
    {
        Play.Boot("--lang", lang);
        // Resolves a child of the help pages by relative path.
        Transform P(string p) => Engine.Find(Help + "Pages/" + p).transform;
        var info = P("2/Info").GetComponent<UILabel>();
        Assert.Equal(safe, info.text);
        var swipe = new HashSet<string>(); var press = new HashSet<float>(); var turns = new List<string>();
        var danced = false;
        // The 480 frames are stepped one at a time. The sets record which states appeared at all,
        // while turns records each change of the counter label in order.
        for (int i = 0; i < 480; i++)
        {
            Host.Frames(1);
            // Each entry pairs the player's x with the finger sprite, so every position must be
            // seen with both finger frames.
            swipe.Add(P("0/Player").localPosition.x + " " + P("0/Finger").GetComponent<UISprite>().spriteName);
            press.Add(P("1/Player").localPosition.x);
            var no = P("2/Turn/No").GetComponent<UILabel>().text;
            // Appending only on change means the label checks below run once per new counter
            // value. The danger text is in red only when the counter reads "0".
            if (turns.LastOrDefault() != no)
            {
                turns.Add(no);
                Assert.Equal(no == "0" ? danger : safe, info.text);
                Assert.Equal(no == "0" ? new Color(1, 0.2f, 0.2f, 1) : new Color(0.2f, 0.4f, 1, 1), info.color);
            }
            // True if the counter's TweenScale was enabled on any sampled frame.
            danced |= P("2/Turn/No").GetComponent<TweenScale>().enabled;
        }
        // Superset needs every listed state to have appeared at least once and allows extra
        // states.
        Assert.Superset(new HashSet<string> { "100 button_icon79", "100 button_icon80", "0 button_icon79", "0 button_icon80" }, swipe);
        Assert.Superset(new HashSet<float> { 0, 50, 100, 150 }, press);
        // The first five values show the countdown from 3 to 0 and then the wrap back to 3.
        Assert.Equal("3 2 1 0 3", string.Join(" ", turns.Take(5)));
        Assert.True(danced);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MuteButtonsSilenceAtOnceSwapTheirIconsAndStayMutedAfterARestart()
    {
        var prefs = ToResult();
        Do("click UIRoot/UISets/ResultUI/SettingButton", "wait 1");
        // Icons 8 and 7 are the unmuted state on a save that has never been muted.
        Assert.Equal("button_icon8 button_icon7", Icon("BGMButton") + " " + Icon("SEButton"));
        // The BGM click stops the music at once. The SE click, made right after, already plays no
        // sound.
        Do("click " + Win + "BGMButton");
        Assert.Contains("bgm none", Host.Look());
        Assert.DoesNotContain("[audio]", Do("click " + Win + "SEButton"));
        Assert.Equal("button_icon10 button_icon9", Icon("BGMButton") + " " + Icon("SEButton"));
        // After the quit and restart, both mute states are read back from the save, and opening
        // the window makes no sound.
        Do("quit");
        Restart(prefs);
        Assert.Contains("bgm none", Host.Look());
        Assert.DoesNotContain("[audio]", Do("click UIRoot/UISets/ResultUI/SettingButton", "wait 1"));
        Assert.Equal("button_icon10 button_icon9", Icon("BGMButton") + " " + Icon("SEButton"));
        // Unmuting starts the result BGM at once and swaps the icon back.
        Assert.Contains("[audio] BGM_Result", Do("click " + Win + "BGMButton"));
        Assert.Equal("button_icon8", Icon("BGMButton"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheWindowsLinksOpenThroughTheBrowserAndItsButtonClosesIt()
    {
        ToResult();
        // The settings window is not open yet, so its buttons are refused.
        Assert.Equal("not on screen: " + Win + "AppsButton\n", Do("click " + Win + "AppsButton"));
        Do("click UIRoot/UISets/ResultUI/SettingButton", "wait 1");
        // Each link button prints one OpenURL line, in click order. Other printed lines are
        // filtered out.
        var said = Do("click " + Win + "AppsButton", "click " + Win + "ReviewButton", "click " + Win + "TwitterButton", "click " + Win + "MailButton");
        var urls = said.Split('\n').Where(l => l.StartsWith("OpenURL ")).ToList();
        Assert.Equal(4, urls.Count);
        Assert.Equal("OpenURL https://play.google.com/store/apps/developer?id=sample.developer", urls[0]);
        Assert.StartsWith("OpenURL https://play.google.com/store/apps/details?id=", urls[1]);
        Assert.Equal("OpenURL https://twitter.com/sample_developer", urls[2]);
        // The body is taken after "&body=", six characters long, and unescaped. It holds device,
        // OS, version and language lines, and the language reads English for this boot without
        // --lang.
        var body = Uri.UnescapeDataString(urls[3].Substring(urls[3].IndexOf("&body=") + 6));
        Assert.StartsWith("OpenURL mailto:sample.developer@mail.example?subject=", urls[3]);
        Assert.Equal("\n\n------------------\n\nDevice   : " + SystemInfo.deviceName + "\nOS       : " + SystemInfo.operatingSystem + "\nVer      : 1.0\nLanguage : English\n", body);
        // Half a second after closing, the window is gone from Look and its close button is
        // disabled.
        Do("click " + Win + "CloseButton", "wait 0.5");
        Assert.DoesNotContain(Win, Host.Look());
        Assert.False(Engine.Find(Win + "CloseButton").GetComponent<UIButton>().isEnabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ButtonsShrinkBounceBackTintSoundAndWorkOnlyOnTheirOwnScreen()
    {
        Play.Boot();
        var next = Engine.Find(Help + "NextButton");
        // A click plays SE_Button, scales the button to 0.9 and darkens its tint right away.
        Assert.Contains("[audio] SE_Button", Do("click " + Help + "NextButton"));
        Assert.Equal(0.9f, next.transform.localScale.x, 3);
        Assert.True(next.GetComponent<UISprite>().color.r < 1);
        // Ten frames later the scale overshoots past 1. Twenty frames after that it has settled at
        // 1, the TweenScale has been removed and the tint is white again.
        Host.Frames(10);
        Assert.True(next.transform.localScale.x > 1);
        Host.Frames(20);
        Assert.Equal(1f, next.transform.localScale.x, 3);
        Assert.Null(next.GetComponent<TweenScale>());
        Assert.Equal(Color.white, next.GetComponent<UISprite>().color);
        // One frame after help closes, its buttons are disabled rather than hidden, so Host
        // answers "not enabled".
        Do("click " + Help + "CloseButton");
        Host.Frames(1);
        Assert.Equal("not enabled: " + Help + "NextButton\n", Do("click " + Help + "NextButton"));
    }

    [Fact]
    public void PrefsAreWrittenOnQuitAndPauseCoinsAtOnceAndEscapeQuits()
    {
        var prefs = ToResult();
        // This restart comes with no quit or pause, and the BGM mute clicked before it is lost.
        Do("click UIRoot/UISets/ResultUI/SettingButton", "wait 1", "click " + Win + "BGMButton");
        Restart(prefs);
        Assert.Contains("bgm BGM_Result", Host.Look());
        // The coin added before a pause survives the restart, so pausing writes the save.
        GameDataManager.Instance.AddHaveCoin(120);
        Do("pause");
        Restart(prefs);
        Assert.Equal(120, GameDataManager.Instance.LoadHaveCoin());
        // The mute is followed by escape, which ends the game (Host.Done). The restart shows the
        // mute was written.
        Do("click UIRoot/UISets/ResultUI/SettingButton", "wait 1", "click " + Win + "BGMButton", "escape");
        Assert.True(Host.Done);
        Restart(prefs);
        Assert.Contains("bgm none", Host.Look());
    }

    [Fact]
    public void CloudsDriftTheScreenIsFittedTheBackgroundFindsItsCameraAndTheAdSdkStarts()
    {
        var said = Said(() => ToResult());
        const string sdk = "[android] jp.co.adtechstudio.AdtechStudioSDKUnityBridge.";
        Assert.Contains(sdk + "initialize", said);
        Assert.Contains(sdk + "setParam cid, YOUR_CID", said);
        Assert.Contains(sdk + "launchIfNeeded", said);
        // Every cloud child starts active. Two seconds later each one's x is lower than before, so
        // all of them drift left.
        var clouds = Engine.Find("UIRoot/Clouds").transform.Cast<Transform>().ToList();
        Assert.All(clouds, c => Assert.True(c.gameObject.activeSelf));
        var xs = clouds.Select(c => c.localPosition.x).ToList();
        Host.Execute("wait 2");
        Assert.All(clouds, c => Assert.True(c.localPosition.x < xs[clouds.IndexOf(c)]));
        // The background Canvas is bound to BGCamera. UIAdjuster reports 640/1136, about 0.5634,
        // and at that aspect the result screen keeps unit scale.
        Assert.Equal(Engine.Find("BGCamera").GetComponent<Camera>(), Engine.Find("BG").GetComponent<Canvas>().worldCamera);
        Assert.Equal(640f / 1136, Engine.Find("UIRoot").GetComponent<UIAdjuster>().CurrentAspectRate, 4);
        Assert.Equal(Vector3.one, Engine.Find("UIRoot/UISets/ResultUI").transform.localScale);
    }
}
