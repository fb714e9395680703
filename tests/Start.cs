/*
 * Boots the real start-up path on a new prefs file: the splash shows a logo and the Game scene
 * opens on help. After one run, the same prefs make the next start land on the result screen.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Start
{
    [Fact]
    public void AFreshSaveBootsThroughTheLogoToHelpAndAPlayedOneToTheResultScreen()
    {
        var prefs = Play.NewPrefs();
        Host.Start("--prefs", prefs);
        Assert.Equal("Splash", Application.loadedLevelName);
        Host.Execute("wait 1.5");
        Assert.Contains("sprite Logo: Black", Host.Look());
        Host.Execute("wait 1.5");
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal(UIType.HelpUI, CommonUIManager.Instance.CurrentUIType);
        Assert.Empty(Host.Errors);

        Host.Execute("click UIRoot/UISets/HelpUI/CloseButton");
        Host.Execute("wait 1");
        Host.Execute("quit");
        // Restarting with the same prefs file keeps the save written by the first start.
        Host.Start("--prefs", prefs);
        Host.Execute("wait 3");
        Assert.Equal(UIType.ResultUI, CommonUIManager.Instance.CurrentUIType);
        Assert.Contains("button UIRoot/UISets/ResultUI/StartButton", Host.Look());
        Assert.Empty(Host.Errors);
    }
}
