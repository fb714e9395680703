/*
 * End-to-end tests that boot the game and drive it with Host.Execute text commands and
 * Host.Frames. They assert on the text snapshots that look returns, on manager singletons and on
 * saved data. Begin, Forward and ToResult carry a run from a fresh save through its turns to the
 * result screen. Hit and Coins overwrite ability lists on live characters and each measure one
 * effect, HP lost or score gained. Pattern reads an enemy's actions turn by turn.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class Run
{
    /// <summary>
    /// Look lines print full paths, so assertions join this prefix with the child name.
    /// </summary>
    const string G = "UIRoot/UISets/GameUI/";
    static GameManager Game => GameManager.Instance;
    static GameDataManager Data => GameDataManager.Instance;
    static CharacterManager Chars => CharacterManager.Instance;

    /// <summary>
    /// Runs each command in order and joins what each returns, so the result holds the snapshot of
    /// every look among them.
    /// </summary>
    static string Do(params string[] lines) => string.Concat(lines.Select(Host.Execute));

    // A fresh save, changed by save before help closes into the first run, waited to "go".
    static void Begin(Action save, params string[] args)
    {
        Play.Boot(args);
        save?.Invoke();
        Do("click UIRoot/UISets/HelpUI/CloseButton");
        // Waits at most 600 frames; if WaitTap never comes the loop just ends and later assertions
        // catch it.
        for (int i = 0; i < 600 && Game.State != GameState.WaitTap; i++) Host.Frames(1);
    }

    // Swipes right a second a turn until the run ends; what look showed on the way.
    static string Forward()
    {
        var seen = "";
        // At most 50 turns; state is checked before each swipe, so no swipe is sent after play
        // stops.
        for (int i = 0; i < 50 && Game.State != GameState.NotPlaying; i++) seen += Do("swipe right", "wait 1", "look");
        return seen;
    }

    static void ToResult()
    {
        for (int i = 0; i < 900 && CommonUIManager.Instance.CurrentUIType != UIType.ResultUI; i++) Host.Frames(1);
        Do("wait 1");
    }

    /// <summary>
    /// Parsed from the label text on each read, e.g. "30.00" gives 30; float.Parse throws on
    /// anything else.
    /// </summary>
    static float Limit => float.Parse(Engine.Find(G + "LimitLabel").GetComponent<UILabel>().text);

    [Fact]
    public void TheHeroDropsInWalksFightsAndBeatsTheBossToClearTheFirstStage()
    {
        Play.Boot("--seed", "2");
        Do("click UIRoot/UISets/HelpUI/CloseButton", "wait 0.8");
        Assert.InRange(Chars.Player.transform.position.y, 0.1f, 9.9f);
        while (Limit == 0) Host.Frames(1);
        Host.Frames(15);
        Assert.InRange(Limit, 0.01f, 29.99f);
        Host.Frames(30);
        var look = Host.Look();
        Assert.Contains("label UIRoot/ReadyLabel: READY", look);
        Assert.Contains(G + "LimitLabel: 30.00", look);
        Assert.Equal(GameState.NotPlaying, Game.State);
        Do("wait 0.6");
        look = Host.Look();
        Assert.Contains("bgm BGM_Game\n", look);
        Assert.InRange(Limit, 28f, 29.99f);
        Assert.Contains("HPLabel: 90", look);

        // Each swipe is one turn and takes one from the enemy's limit whichever way the hero goes:
        // 4 after moving right to x 1, 3 after moving back to x 0.
        look = Do("swipe right", "wait 1", "look");
        Assert.Contains("hero x 1 HP 90\nenemy x 7 HP 10 limit 4\n", look);
        Assert.Contains("EnemyStatusUI(Clone)/LimitBack/LimitLabel: 4", look);
        look = Do("swipe left", "wait 1", "look");
        Assert.Contains("hero x 0 HP 90\nenemy x 7 HP 10 limit 3\n", look);
        Assert.Equal(Enumerable.Range(-3, 17), UnityEngine.Object.FindObjectsOfType<Floor>().Select(f => (int)Math.Round(f.transform.position.x)).OrderBy(x => x));

        // Across the remaining turns the snapshots must show 20 coins, a 15-damage number, the
        // warning, boss music and some enemy line at HP 90; only enemy lines carry a limit, so
        // that is not the hero's HP.
        var seen = Forward();
        Assert.Contains(G + "CoinLabel: 20\n", seen);
        Assert.Contains("DamageLabel(Clone)/Grid: 15", seen);
        Assert.Contains(G + "WarningLabel/Text: WARNING", seen);
        Assert.Contains("bgm BGM_Boss", seen);
        Assert.Contains("HP 90 limit", seen);
        Assert.True(Chars.Player.Status.HP > 0);
        Assert.Contains(G + "ClearLabel: CLEAR", Do("wait 2.5", "look"));
        // Clearing the first stage saves it as cleared, unlocks CloneGeneral but not UnDeathMan,
        // and counts one BoxMan clear.
        Assert.True(Data.LoadIsClearStage("FatherSoldier"));
        Assert.True(Data.LoadCanSelectStage("CloneGeneral"));
        Assert.False(Data.LoadCanSelectStage("UnDeathMan"));
        Assert.Equal(1, Data.LoadBoxManClearCount());
        ToResult();
        Assert.Equal(220, Game.Score);
        Assert.Equal(220, Data.LoadHaveCoin());
        Assert.Equal(220, Data.LoadHighScore("FatherSoldier"));
        Assert.Contains("bgm BGM_Result\n", Host.Look());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheStartingHeroFallsToTheSecondStagesBossAndIsRescuedToTheResultScreen()
    {
        // Unlocks and selects CloneGeneral before help closes, so the run is on that stage.
        Begin(() => { Data.SetCanSelectStage("CloneGeneral"); Data.SaveSelectedStageKey("CloneGeneral"); }, "--seed", "3");
        // An enemy at HP 240, the CloneGeneral figure from the status test, beats the hero.
        Assert.Contains("HP 240 limit", Forward());
        Assert.Equal(0, Chars.Player.Status.HP);
        Host.Frames(20);
        var at = Chars.Player.transform.position;
        // x % 1 is the fractional part, so the hero stops half-way between whole positions, at
        // height 1.
        Assert.Equal((0.5f, 1f), (at.x % 1, at.y));
        Assert.True(Game.LimitRate > 0);
        // The score is taken before LOSE shows and must later equal both the saved coins and the
        // high score.
        int score = Game.Score;
        Assert.True(score > 0);
        var look = Do("wait 2.7", "look");
        Assert.Contains(G + "LoseLabel: LOSE", look);
        Assert.Contains("bgm none", look);
        Assert.True(Chars.EnemyList[0].transform.position.x > Chars.Player.transform.position.x + 3);
        Do("wait 1.5");
        Assert.True(Game.Rescue.gameObject.activeSelf);
        ToResult();
        Assert.Equal(score, Data.LoadHaveCoin());
        Assert.Equal(score, Data.LoadHighScore("CloneGeneral"));
        Assert.False(Data.LoadIsClearStage("CloneGeneral"));
        Assert.Equal(0, Data.LoadBoxManClearCount());
        Do("click UIRoot/UISets/ResultUI/StartButton");
        for (int i = 0; i < 600 && Game.State != GameState.WaitTap; i++) Host.Frames(1);
        Assert.Equal(GameState.WaitTap, Game.State);
        Assert.Contains("HPLabel: 90\n", Host.Look());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TimeRunsOutWithTheBigCountAndFasterMusicAndATurnUnderWayFinishesFirst()
    {
        Begin(null);
        Do("swipe right", "wait 1");
        while (Limit > 9.5f) Host.Frames(1);
        Assert.Contains("bgm BGM_Game pitch 1.2", Host.Look());
        while (Limit > 4.5f) Host.Frames(1);
        var look = Host.Look();
        Assert.Contains("bgm BGM_Game pitch 1.4", look);
        Assert.Contains(G + "LimitLabel/Big: 5", look);
        while (Limit > 0.1f) Host.Frames(1);
        Assert.Contains(G + "LimitLabel/Big: 1", Host.Look());
        // A swipe with under 0.1 s left starts a turn that is still playing when the label reads
        // 0.00. Play stops only after that turn ends, and x 2 shows both swipes moved the hero.
        Do("swipe right");
        Host.Frames(2);
        Assert.Equal("0.00", Engine.Find(G + "LimitLabel").GetComponent<UILabel>().text);
        Assert.Equal(GameState.PlayingTurn, Game.State);
        Do("wait 0.5");
        Assert.Equal(GameState.NotPlaying, Game.State);
        Assert.Equal(2f, Chars.Player.transform.position.x);
        look = Host.Look();
        Assert.Contains(G + "TimeUpLabel: TIMEUP", look);
        Assert.DoesNotContain("Big", look);
        Assert.Contains("hero x 2 HP 90", look);
        ToResult();
        Assert.Equal(0, Data.LoadHaveCoin());
        Assert.False(Data.LoadIsClearStage("FatherSoldier"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheHerosLevelHpAttackAbilitiesAndTimeComeFromTheDataAndItsGrowth()
    {
        // Two growth steps saved for BoxMan, with Japanese text, give the stats below.
        Begin(() => Data.SaveGrowthCount("BoxMan", 2), "--lang", "ja");
        var s = Chars.Player.Status;
        Assert.Equal((5, 150, 50, "ボックスマン"), (s.Lv, s.HP, s.ATK, s.Name));
        Assert.Equal(new[] { "ClearCountCoinUp", "LimitUp" }, s.AbilityKeyList);
        Assert.InRange(Limit, 32f, 33f);
        Assert.Contains("hero x 0 HP 150", Host.Look());
        var e = new GameObject("e").AddComponent<CharacterStatus>();
        e.Init("CloneGeneral", StaticDataManager.Instance.GetDetailData(StaticDataType.EnemyData, "CloneGeneral"), false);
        Assert.Equal((8, 240, 80, false), (e.Lv, e.HP, e.ATK, e.IsPlayer));
    }

    // The target's HP drop from battles of a and t holding those abilities ("_" between).
    static int Hit(Character a, Character t, string aKeys, string tKeys, int battles = 1)
    {
        // RemoveEmptyEntries turns "" into no abilities and "A_B" into A then B; both lists are
        // replaced, not added to.
        a.Status.AbilityKeyList.Clear();
        a.Status.AbilityKeyList.AddRange(aKeys.Split('_', StringSplitOptions.RemoveEmptyEntries));
        t.Status.AbilityKeyList.Clear();
        t.Status.AbilityKeyList.AddRange(tKeys.Split('_', StringSplitOptions.RemoveEmptyEntries));
        int hp = t.Status.HP;
        // Each battle must return 0.6f; HP is read before the first battle and 13 frames after the
        // last, so several battles add up.
        for (int i = 0; i < battles; i++) Assert.Equal(0.6f, BattleManager.Instance.PlayBattle(a, t));
        Host.Frames(13);
        return hp - t.Status.HP;
    }

    [Fact]
    public void DamageIsHalfTheAttackWithEachAbilityApplyingInTurnAndRounded()
    {
        Begin(null, "--seed", "5");
        Do("swipe right", "wait 1");
        Character p = Chars.Player, e = Chars.EnemyList[0];
        e.GetComponent<EnemyActionSelecter>().Init("EnvyPrince"); // ten actions: the badge stays small, not flipped
        Host.Frames(1);
        Assert.All(UnityEngine.Object.FindObjectsOfType<EnemyStatusUI>(), ui => Assert.InRange(ui.transform.localScale.x, 0.19f, 1.4f));
        // A level column of 1000 (the column that gives CloneGeneral Lv 8) gives the enemy enough
        // HP to outlast every hit before the last.
        e.Status.Init("X", new BasicData.Detail { List = new() { "X", "1000", "False" } }, false);
        Assert.Equal(15, Hit(p, e, "", ""));
        Assert.Equal(30, Hit(p, e, "DamageUp", ""));
        Assert.Equal(11, Hit(p, e, "", "DamageDown"));
        Assert.Equal(8, Hit(p, e, "", "DamageBigDown"));
        Assert.Equal(6, Hit(p, e, "", "DamageDown_DamageBigDown"));
        Assert.Equal(22, Hit(p, e, "DamageBothUp", ""));
        Assert.Equal(22, Hit(p, e, "", "DamageBothUp"));
        Assert.Equal(24, Hit(p, e, "DamageUp", "DamageBigDown_DamageBothUp"));
        Assert.Equal(15, Hit(p, e, "DamageDown_DamageZero", "DamageUp"));
        // 200 full hits of 15 would drop 3000 HP, and each zeroed battle takes 15 off that, so a
        // drop of 2850 counts 10.
        int zeros = (15 * 200 - Hit(p, e, "", "DamageZero", 200)) / 15;
        Assert.InRange(zeros, 2, 25);
        // The expected HP is read before Hit runs: SelfDamageUp on the target costs all of it in
        // one battle, while the hero keeps 90.
        Assert.Equal(e.Status.HP, Hit(p, e, "", "SelfDamageUp"));
        Assert.True(e.Status.IsDie);
        Assert.Equal(90, p.Status.HP);
        Assert.Empty(Host.Errors);
    }

    // Coins the run gains when an enemy of that key falls to the hero holding those abilities.
    static int Coins(string key, string keys, int hits = 1)
    {
        var list = Chars.Player.Status.AbilityKeyList;
        list.Clear();
        list.AddRange(keys.Split('_', StringSplitOptions.RemoveEmptyEntries));
        // Taken from the map pool, placed two units right of the hero at y 0 and registered before
        // any hit.
        var e = MapManager.Instance.MapObjectPool.Get(MapObjectType.Enemy).GetComponent<Enemy>();
        e.Init(key);
        e.transform.position = new Vector3(Chars.Player.transform.position.x + 2, 0, 0);
        Chars.SetEnemy(e);
        int score = Game.Score;
        // hits - 1 one-point blows come before the 9999 blow; 90 frames pass before the score is
        // compared.
        for (int i = 1; i < hits; i++) e.ApplyDamage(1);
        e.ApplyDamage(9999);
        Host.Frames(90);
        return Game.Score - score;
    }

    [Fact]
    public void EnemiesDropLevelTimesTwentyCoinsThatTheHerosAbilitiesChangeInTurn()
    {
        Begin(null, "--seed", "6");
        Assert.Equal(100, Coins("RotSurgeon", ""));
        Assert.Equal(125, Coins("RotSurgeon", "CoinUp_CoinBigUp"));
        Assert.Equal(150, Coins("RotSurgeon", "CoinBigUp"));
        Assert.Equal(375, Coins("RotSurgeon", "CoinUp_HitCoin"));
        Assert.Equal(100, Coins("RotSurgeon", "HitCoin", 2));
        Assert.Equal(400, Coins("RotSurgeon", "FewActionCoinUp_ManyHPCoinUp"));
        for (int i = 0; i < 10; i++) Data.IncreaseBoxManClearCount();
        Assert.Equal(110, Coins("RotSurgeon", "ClearCountCoinUp"));
        float rate = Game.LimitRate;
        // Uses the limit rate at this moment, doubled and cut by the int cast, e.g. rate 0.5 gives
        // 100.
        Assert.Equal((int)(100 * rate * 2f), Coins("RotSurgeon", "ManyLimitCoinUp"));
        var p = Chars.Player;
        p.Status.AbilityKeyList.Add("DamageCoin");
        int score = Game.Score;
        // With DamageCoin, losing 60 HP adds 150; ManyHPCoinUp below is tested on the hurt hero.
        p.ApplyDamage(60);
        Host.Frames(90);
        Assert.Equal(150, Game.Score - score);
        Assert.Equal(66, Coins("RotSurgeon", "ManyHPCoinUp"));
        p.Status.AbilityKeyList.Clear();
        p.Status.AbilityKeyList.Add("MoveBigCoin");
        // One baseline covers both swipes: MoveBigCoin's move right adds 3, and the MoveCoin move
        // left adds nothing further.
        score = Game.Score;
        Do("swipe right", "wait 1.5");
        Assert.Equal(3, Game.Score - score);
        p.Status.AbilityKeyList[0] = "MoveCoin";
        Do("swipe left", "wait 1.5");
        Assert.Equal(3, Game.Score - score);
        Assert.Equal(187, Coins("RotSurgeon", "FewActionCoinUp"));
        Assert.Equal(Game.Score, int.Parse(Host.Look().Split('\n').First(l => l.StartsWith("label " + G + "CoinLabel: ")).Split(": ")[1]));
        Assert.Empty(Host.Errors);
    }

    static string Pattern(string key, int turns)
    {
        var s = new GameObject(key).AddComponent<EnemyActionSelecter>();
        s.Init(key);
        var r = "";
        // Appends the first letter of each chosen action's enum name; the for-loop step then
        // counts the action limit down before the next pick.
        for (int i = 0; i < turns; i++, s.DecreaseActionLimit(false)) r += s.GetNextActon().ToString()[0];
        return r;
    }

    [Fact]
    public void EachEnemyKeyRestsAndStepsInItsOwnPattern()
    {
        Play.Boot();
        Assert.Equal("IIIIRIIIIR", Pattern("SonSoldier", 10));
        Assert.Equal("IIIIRIIIRIIRIRRIIIIR", Pattern("CloneSoldier", 20));
        Assert.Equal("IIIRIIRIRRIIIR", Pattern("CloneGeneral", 14));
        Assert.Equal("IIIRRIIIRR", Pattern("FakeSurgeon", 10));
        Assert.Equal("IIRRIIRR", Pattern("RotSurgeon", 8));
        Assert.Equal("IIRARIIARAIIRAR", Pattern("UnDeathMan", 15));
    }
}
