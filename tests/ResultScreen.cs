/*
 * Checks the result screen: coins earned in a run, hero unlock and level-up prices, how the stage
 * and hero pickers choose what Start runs, the encrypted save, best scores, and the capped total
 * that is reported to the ranking board. See runs commands and returns Host.Look's text. Clear
 * plays a run by swiping until it ends, and Reopened builds a save already past its first run.
 * Tests that play for coins boot with "--seed 1" so the run's outcome is repeatable.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultScreen
{
    /// <summary>
    /// R includes "click ", so these prefixes with a button name appended form complete commands.
    /// </summary>
    const string R = "click UIRoot/UISets/ResultUI/", Stage = R + "StageSelect/", Hero = R + "CharacterSelect/", Help = "click UIRoot/UISets/HelpUI/CloseButton";
    /// <summary>
    /// n is the bracketed index that Look shows for the n-th cloned picker part.
    /// </summary>
    static string Buy(int n) => Hero + "Center/CharacterSelectParts(Clone)[" + n + "]/BuyButton";

    // Runs the lines, then what the screen shows.
    static string See(params string[] lines)
    {
        foreach (var l in lines) Host.Execute(l);
        return Host.Look();
    }

    // Swipes right until the run is over, then waits for the result screen.
    static string Clear()
    {
        // There are at most 60 rounds of a swipe and a second's wait, stopping once the game state
        // is NotPlaying. The eight-second wait lets the result screen come up.
        for (int n = 0; n < 60 && GameManager.Instance.State != GameState.NotPlaying; n++) See("swipe right", "wait 1");
        return See("wait 8");
    }

    // A fresh save whose first run ended at once, opened again: the result screen with what was added.
    static string Reopened(int coins, params string[] args)
    {
        // Coins are added before the quit, so they are in the save. The first boot's arguments are
        // passed again at the restart.
        var prefs = Play.Boot(args);
        GameDataManager.Instance.AddHaveCoin(coins);
        See(Help, "wait 1", "quit");
        Host.Start(args.Concat(new[] { "--prefs", prefs }).ToArray());
        return See("wait 3");
    }

    static string Printed(Action action)
    {
        // Console.Out is restored in finally, so a throwing action does not leave output captured.
        var was = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        try { action(); } finally { Console.SetOut(was); }
        return text.ToString();
    }

    [Fact]
    public void APlayedRunsCoinsLevelTheHeroUpForTheNextRun()
    {
        Play.Boot("--seed", "1");
        See(Help, "wait 4");
        var look = Clear();
        int coins = GameDataManager.Instance.LoadHaveCoin();
        // At least 150 coins are needed for the first level-up below.
        Assert.True(coins >= 150, look);
        Assert.Contains("ui ResultUI", look);
        Assert.Contains("bgm BGM_Result\n", look);
        Assert.Contains("ResultUI/CoinLabel: " + coins + "\n", look);
        // On a fresh save the first run's coins and the power total are equal.
        Assert.Contains("ResultUI/PowerLabel: " + coins + "\n", look);
        Assert.Contains("[0]/StatusLabel: HP90 ATK30", look);

        // Level 3 to 4 costs 150, which is 50 times 3, and the next level shows 200, which is 50
        // times 4. The status goes from HP90 ATK30 to HP120 ATK40.
        look = See(Buy(0), "wait 1");
        Assert.Equal(coins - 150, GameDataManager.Instance.LoadHaveCoin());
        Assert.Contains("ResultUI/CoinLabel: " + (coins - 150) + "\n", look);
        Assert.Contains("[0]/LvLabel: 4\n", look);
        Assert.Contains("[0]/StatusLabel: HP120 ATK40", look);
        Assert.Contains("[0]/BuyButton/Label: Lv Up 200G", look);

        look = See(R + "StartButton", "wait 4");
        Assert.Contains("ui GameUI", look);
        // The next run's hero starts with the levelled HP of 120.
        Assert.Contains("hero x 0 HP 120\n", look);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StartRunsTheCentredStageAndHeroAndTheSaveKeepsThemEncrypted()
    {
        var prefs = Play.Boot("--seed", "1");
        See(Help, "wait 4");
        GameDataManager.Instance.AddHaveCoin(300); // with the run's coins, enough for the Knight
        Clear();
        // Next centres the Knight and Buy(1) unlocks it. Stage Next centres the second stage,
        // which is now listed by name.
        var look = See(Hero + "NextButton", Buy(1), Stage + "NextButton", "wait 1");
        int coins = GameDataManager.Instance.LoadHaveCoin();
        Assert.Contains("StageSelectParts(Clone)[1]/NameLabel: VS CloneGeneral\n", look);
        Assert.Contains("CharacterSelectParts(Clone)[1]/NameLabel: Knight\n", look);

        look = See(R + "StartButton", "wait 4");
        Assert.Contains("ui GameUI", look);
        Assert.Contains("hero x 0 HP 150\n", look);
        Assert.Equal("CloneGeneral", GameDataManager.Instance.LoadSelectedStageKey());
        // The time limit label is parsed as a number and must be above 30.
        Assert.True(float.Parse(look.Split("GameUI/LimitLabel: ")[1].Split('\n')[0]) > 30, look);

        Host.Execute("quit");
        // Once written, the save contains none of these key names or values as plain text.
        var saved = File.ReadAllText(prefs);
        foreach (var plain in new[] { "MONEY", "SELECTED", "Knight", "CloneGeneral", "True" }) Assert.DoesNotContain(plain, saved);
        Host.Start("--prefs", prefs);
        look = See("wait 3");
        Assert.Contains("ui ResultUI", look);
        Assert.Contains("ResultUI/CoinLabel: " + coins + "\n", look);
        Assert.Contains("StageSelectParts(Clone)[1]/NameLabel: VS CloneGeneral\n", look);
        // The restart restores the coins, the centred stage and the Knight at level 5.
        Assert.Contains("CharacterSelectParts(Clone)[1]/LvLabel: 5\n", look);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PartsPlacedInAPickerBeforeItsStartAreAllCleared()
    {
        // Replace changes every occurrence of that exact Center object, so each picker starts with
        // placed children A and B. After start each Center holds only its three built parts.
        var scene = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Game.json");
        var center = "{\"name\":\"Center\",\"components\":[{\"type\":\"UIGrid\",\"cellWidth\":640},{\"type\":\"UICenterOnChild\"}]";
        var json = File.ReadAllText(Path.Combine(Engine.ScenesPath, "Game.json"));
        File.WriteAllText(scene, json.Replace(center + "}", center + ",\"children\":[{\"name\":\"A\"},{\"name\":\"B\"}]}"));
        Reopened(0, "--scene", scene);
        Assert.Equal(3, Engine.Find("UIRoot/UISets/ResultUI/StageSelect/Center").transform.childCount);
        Assert.Equal(3, Engine.Find("UIRoot/UISets/ResultUI/CharacterSelect/Center").transform.childCount);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ALockedStageOrHeroDoesNotStartAndHelpOpens()
    {
        // On reopening, the first stage is centred, and the first item has no Prev button.
        var look = Reopened(0);
        Assert.Contains("ui ResultUI", look);
        Assert.Contains("[0]/NameLabel: VS FatherSoldier\n", look);
        Assert.DoesNotContain("StageSelect/PrevButton", look);

        // The second stage is locked: its name is masked, it shows Locked and no best score, and
        // Start leaves the result screen open.
        look = See(Stage + "NextButton", R + "StartButton", "wait 1");
        Assert.Contains("[1]/NameLabel: VS ???\n", look);
        Assert.Contains("[1]/UnreleasedLabel: Locked\n", look);
        Assert.DoesNotContain("[1]/BestScoreLabel", look);
        Assert.Contains("ui ResultUI", look);

        // The locked Knight shows its 500G unlock price, Start again stays put, and the selected
        // stage is still the first one.
        look = See(Stage + "PrevButton", Hero + "NextButton", R + "StartButton", "wait 1");
        Assert.Contains("CharacterSelectParts(Clone)[1]/NameLabel: ？？？\n", look);
        Assert.Contains("[1]/BuyButton/Label: Get 500G", look);
        Assert.DoesNotContain("[1]/BuyButton\n", look);
        Assert.Contains("ui ResultUI", look);
        Assert.Equal("FatherSoldier", GameDataManager.Instance.LoadSelectedStageKey());

        // Help opened from the result screen closes back to it. Going back to the unlocked hero
        // lets Start enter the game.
        Assert.Contains("ui HelpUI", See(R + "HelpButton", "wait 1"));
        Assert.Contains("ui ResultUI", See(Help, "wait 1"));
        Assert.Contains("ui GameUI", See(Hero + "PrevButton", R + "StartButton", "wait 1"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AHeroUnlocksAtItsPriceAndLevelsAtFiftyTimesItsLevelOnlyWithEnoughCoins()
    {
        // 499 coins is one short of the Knight's 500. The button is disabled, and calling Buy
        // directly changes neither the coins nor the lock.
        var look = Reopened(499);
        See(Hero + "NextButton", "wait 1");
        Assert.StartsWith("not enabled", Host.Execute(Buy(1)));
        var knight = Engine.Find("UIRoot/UISets/ResultUI/CharacterSelect/Center").transform.GetChild(1).GetComponent<CharacterSelectParts>();
        knight.Buy();
        Assert.Equal(499, GameDataManager.Instance.LoadHaveCoin());
        Assert.False(GameDataManager.Instance.LoadCanSelectPlayer("Knight"));

        // One more coin makes exactly 500, which is spent to 0. The Knight starts at Lv5, so its
        // next level costs 250. The Lv5 and Lv7 bonuses carry different colour codes.
        ResultManager.Instance.AddCoin(1);
        look = See(Buy(1), "wait 1");
        Assert.Equal(0, GameDataManager.Instance.LoadHaveCoin());
        Assert.Contains("[1]/NameLabel: Knight\n", look);
        Assert.Contains("[1]/StatusLabel: HP150 ATK50", look);
        Assert.Contains("[222255FF]Lv5 Damage taken x0.75[-] [2222557B]Lv7 Coins x1.25[-]", look);
        Assert.Contains("[1]/BuyButton/Label: Lv Up 250G", look);

        look = See(Hero + "NextButton", "wait 1");
        Assert.Contains("[2]/BuyButton/Label: Get 1500G", look);

        // 350 covers two level-ups of the first hero from 3 to 5: 150 plus 200, leaving 0. Lv5
        // brings its time bonus and a 250G next price.
        ResultManager.Instance.AddCoin(350);
        look = See(Hero + "PrevButton", Hero + "PrevButton", Buy(0), "wait 1", Buy(0), "wait 1");
        Assert.Equal(0, GameDataManager.Instance.LoadHaveCoin());
        Assert.Contains("[0]/LvLabel: 5\n", look);
        Assert.Contains("[222255FF]Lv5 Time +3s[-]", look);
        Assert.Contains("[0]/BuyButton/Label: Lv Up 250G", look);
        Assert.DoesNotContain("[0]/BuyButton\n", look);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheBestScoreOnlyRisesAndThePowerIsTheCappedTotalSentToTheRanking()
    {
        Play.Boot("--seed", "1");
        See(Help, "wait 4");
        var look = Clear();
        int best = GameDataManager.Instance.LoadHighScore("FatherSoldier");
        Assert.True(best > 0);
        // The first cleared run shows as a new record, in place of the score label.
        Assert.Contains("[0]/NewRecordLabel: New Record! " + best + "G\n", look);
        Assert.DoesNotContain("[0]/ScoreLabel", look);

        // With no swipes over 50 seconds the run scores 0. The best score and the power total stay
        // unchanged.
        look = See(R + "StartButton", "wait 50");
        Assert.Contains("ui ResultUI", look);
        Assert.Contains("[0]/ScoreLabel: Score 0G\n", look);
        Assert.Contains("[0]/BestScoreLabel: Best Score " + best + "G\n", look);
        Assert.Contains("ResultUI/PowerLabel: " + best + "\n", look);
        look = See(Stage + "NextButton", "wait 1");
        // A stage never played shows a best score of 0 and no score label.
        Assert.Contains("[1]/BestScoreLabel: Best Score 0G\n", look);
        Assert.DoesNotContain("[1]/ScoreLabel", look);

        // The later, lower 50 is ignored. UpdateAllUI reports the new total, best + 100, to the
        // ranking board under "HighScore".
        GameDataManager.Instance.UpdateHighScore("CloneGeneral", 100);
        GameDataManager.Instance.UpdateHighScore("CloneGeneral", 50);
        Assert.Contains("[ranking] HighScore " + (best + 100), Printed(ResultManager.Instance.UpdateAllUI));
        Assert.Contains("ResultUI/PowerLabel: " + (best + 100) + "\n", Host.Look());
        // int.MaxValue is capped at 999999999, both for the stage and for the total, which would
        // otherwise be larger.
        GameDataManager.Instance.UpdateHighScore("UnDeathMan", int.MaxValue);
        Assert.Equal(999999999, GameDataManager.Instance.LoadHighScore("UnDeathMan"));
        Assert.Equal(999999999, GameDataManager.Instance.LoadTotalHighScore());
        Assert.Empty(Host.Errors);
    }
}
