/*
 * Checks when the promotion screen opens after a run and what each of its three kinds does: a
 * rewarded movie, a house ad and a review request. PromotionUtility keeps static state:
 * RewardLimit counts runs until the next promotion, and CurrentPromotionType is the kind shown
 * last. Tests set both right after boot to force a given turn. CanShowPromotion moves to the next
 * kind in the order RequestReview, Reward, HouseAd, passes over kinds that cannot show, and a show
 * leaves the limit at 4. Run plays one round, and Out captures what the game printed while it ran.
 */
using System;
using System.IO;
using Xunit;
using P = PromotionUtility;
using T = PromotionUtility.PromotionType;

public class Promotion
{
    /// <summary>
    /// Help is the help screen's close button, which starts the first run on a fresh save. Start is
    /// the result screen's start button, used for later runs.
    /// </summary>
    const string UI = "UIRoot/UISets/PromotionUI/", Help = "UIRoot/UISets/HelpUI/CloseButton", Start = "UIRoot/UISets/ResultUI/StartButton";

    // A fresh game with the runs still to play before a promotion and the type shown last.
    static string Boot(int limit, T last = T.RequestReview, string lang = "en")
    {
        var prefs = Play.Boot("--lang", lang);
        // These are set after boot, so they govern the end of the first run.
        P.RewardLimit = limit; P.CurrentPromotionType = last;
        return prefs;
    }

    // What the game printed (logs, ads, analytics, URLs) while the commands ran.
    static string Out(params string[] lines)
    {
        // Console.Out is restored in finally, even if a command throws.
        var w = new StringWriter(); var o = Console.Out;
        Console.SetOut(w);
        try { foreach (var l in lines) Host.Execute(l); } finally { Console.SetOut(o); }
        return w.ToString();
    }

    // One run, lost to time after the given swipes; returns what was printed.
    static string Run(string button, int swipes = 0)
    {
        // After the click, three seconds pass before any swipe. Each swipe gets a second, and the
        // final 38 seconds let the run end on time and the next screen appear.
        var log = Out("click " + button, "wait 3");
        for (int i = 0; i < swipes; i++) log += Out("swipe right", "wait 1");
        return log + Out("wait 38");
    }

    static UIType Ui => CommonUIManager.Instance.CurrentUIType;

    [Fact]
    public void YesPlaysTheMovieAndThenTheRewardCoinsFlyIntoTheOwnedCoins()
    {
        // With a limit of 1 the first run ends in a promotion. With RequestReview shown last, that
        // turn is Reward.
        Boot(1);
        MovieAdManager.Instance.CanPlay(); // prepared, as an earlier Reward turn skipped for want of a movie leaves it
        Run(Help, 8);
        // The reward is the score times 3.5, truncated. For example a score of 40 gives 140, shown
        // as "140G".
        int score = GameManager.Instance.Score, reward = (int)(score * 3.5f);
        Assert.True(score > 0);
        Assert.Equal(UIType.PromotionUI, Ui);
        Assert.Contains("label " + UI + "RewardUI/Value: " + reward + "G", Host.Look());
        var log = Out("click " + UI + "YesButton", "wait 3");
        Assert.Contains("[analytics] Promotion_Reward {IsPushedYes: True}", log);
        // The movie's finish is printed before the banner ad.
        Assert.True(log.IndexOf("OnFinishedPlaying") < log.IndexOf("[ad] banner"));
        Assert.Equal(UIType.ResultUI, Ui);
        // The owned coins are the run's score plus the reward.
        Assert.Equal(score + reward, GameDataManager.Instance.LoadHaveCoin());
        Assert.Contains("label UIRoot/UISets/ResultUI/CoinLabel: " + (score + reward), Host.Look());
        // With IsRewardUp the value doubles, for example from 140 to 280.
        P.IsRewardUp = true;
        Assert.Equal(reward * 2, P.GetRewardValue());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AHouseAdShowsInThePlayersLanguageOnceAndYesOpensItsUrl()
    {
        // The first house ad not yet shown is TileGarden, and its texts follow the ja setting.
        var prefs = Boot(1, lang: "ja");
        Run(Help);
        var look = Host.Look();
        Assert.Contains("label " + UI + "HouseAdUI/Title: タイルガーデン", look);
        Assert.Contains("label " + UI + "HouseAdUI/Info: タイルを並べて庭を育てるパズル", look);
        var log = Out("click " + UI + "YesButton", "wait 1");
        Assert.Contains("[analytics] Promotion_HouseAd {IsPushedYes: True}", log);
        Assert.Contains("OpenURL https://example.com/tile-garden", log);
        Assert.Equal(UIType.ResultUI, Ui);
        Host.Execute("quit");
        // The restart passes no --lang, so the next house ad appears in English. TileGarden is
        // skipped because its showing was saved, which leaves PaperRocket.
        Host.Start("--prefs", prefs);
        Host.Execute("wait 3");
        // A limit of 1 with Reward shown last makes the next run's turn a house ad.
        P.RewardLimit = 1; P.CurrentPromotionType = T.Reward;
        Run(Start);
        look = Host.Look();
        Assert.Contains("label " + UI + "HouseAdUI/Title: Paper Rocket", look);
        Assert.Contains("label " + UI + "HouseAdUI/Info: How far can a paper rocket fly?", look);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheReviewRequestShowsOnceAndYesOpensTheStore()
    {
        // With HouseAd shown last, the next turn is the review request. It is marked shown as soon
        // as it is displayed, before Yes is clicked.
        Boot(1, T.HouseAd);
        Run(Help);
        Assert.Contains("label " + UI + "ReviewUI/Text: Would you rate this game?", Host.Look());
        Assert.True(SettingDataManager.Instance.IsShownRequestReview());
        var log = Out("click " + UI + "YesButton", "wait 1");
        Assert.Contains("[analytics] Promotion_RequestReview {IsPushedYes: True}", log);
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", log);
        Assert.Equal(UIType.ResultUI, Ui);
    }

    [Fact]
    public void TheTypesComeInTurnSkippingWhatCannotShow()
    {
        Boot(0);
        Assert.True(P.CanShowPromotion()); // no movie prepared yet: Reward skipped
        Assert.Equal(T.HouseAd, P.CurrentPromotionType);
        Assert.Equal("TileGarden", P.TargetHouseAdInfo.Key);
        // The show reset the limit to 4.
        Assert.Equal(4, P.RewardLimit);
        // While the limit is above 0, the call returns false and leaves the limit unchanged.
        Assert.False(P.CanShowPromotion());
        Assert.Equal(4, P.RewardLimit);
        // Forcing the limit to 0 each time shows the turn order wrapping around.
        foreach (var type in new[] { T.RequestReview, T.Reward, T.HouseAd })
        {
            P.RewardLimit = 0;
            Assert.True(P.CanShowPromotion());
            Assert.Equal(type, P.CurrentPromotionType);
        }
        var setting = SettingDataManager.Instance;
        // Marking TileGarden shown makes the next house ad PaperRocket.
        setting.SaveShownHouseAd("TileGarden");
        P.RewardLimit = 0; P.CurrentPromotionType = T.Reward;
        Assert.True(P.CanShowPromotion());
        Assert.Equal("PaperRocket", P.TargetHouseAdInfo.Key);
        // With both house ads and the review request shown, only Reward is left to choose.
        setting.SaveShownHouseAd("PaperRocket");
        setting.SaveShownRequestReview();
        P.RewardLimit = 0;
        Assert.True(P.CanShowPromotion());
        Assert.Equal(T.Reward, P.CurrentPromotionType);

        // A fresh boot has no movie prepared, and once everything else is marked shown, no kind
        // can show.
        Boot(0);
        SettingDataManager.Instance.SaveShownHouseAd("TileGarden");
        SettingDataManager.Instance.SaveShownHouseAd("PaperRocket");
        SettingDataManager.Instance.SaveShownRequestReview();
        Assert.False(P.CanShowPromotion());
    }

    [Fact]
    public void EveryFourthRunOrEveryRunWithEveryRewardOpensAPromotionElseTheInterstitialOnceStageTwoIsOpen()
    {
        // With a limit of 4, the first run ends on the result screen with a banner. There is no
        // interstitial until the second stage is made selectable.
        Boot(4);
        var log = Run(Help);
        Assert.Equal(UIType.ResultUI, Ui);
        Assert.Contains("[ad] banner", log);
        Assert.DoesNotContain("[ad] interstitial", log);
        GameDataManager.Instance.SetCanSelectStage("CloneGeneral");
        // Runs two and three each end on the result screen. Run four ends in a promotion and has
        // no interstitial. Reward is passed over, so the promotion is a house ad.
        Assert.Contains("[ad] interstitial", Run(Start));
        Assert.Equal(UIType.ResultUI, Ui);
        Run(Start);
        Assert.Equal(UIType.ResultUI, Ui);
        log = Run(Start);
        Assert.Equal(UIType.PromotionUI, Ui);
        Assert.DoesNotContain("[ad] interstitial", log);
        // No is recorded with IsPushedYes False and goes back to the result screen.
        Assert.Contains("[analytics] Promotion_HouseAd {IsPushedYes: False}", Out("click " + UI + "NoButton", "wait 1"));
        Assert.Equal(UIType.ResultUI, Ui);

        // Ninja is unlocked with a growth count of 4, UpdateAllUI refreshes the picker, and two
        // Next clicks centre Ninja. From here each run opens a promotion, taking RequestReview and
        // then Reward in turn.
        GameDataManager.Instance.SetCanSelectPlayer("Ninja");
        GameDataManager.Instance.SaveGrowthCount("Ninja", 4);
        ResultManager.Instance.UpdateAllUI();
        Host.Execute("click UIRoot/UISets/ResultUI/CharacterSelect/NextButton");
        Host.Execute("click UIRoot/UISets/ResultUI/CharacterSelect/NextButton");
        foreach (var type in new[] { T.RequestReview, T.Reward })
        {
            Run(Start);
            Assert.Equal("Ninja", GameDataManager.Instance.LoadSelectedPlayerKey());
            Assert.Equal(UIType.PromotionUI, Ui);
            Assert.Equal(type, P.CurrentPromotionType);
            int coins = GameDataManager.Instance.LoadHaveCoin();
            Host.Execute("click " + UI + "NoButton");
            Host.Execute("wait 3");
            Assert.Equal(UIType.ResultUI, Ui);
            // Declining the Reward promotion adds no coins.
            Assert.Equal(coins, GameDataManager.Instance.LoadHaveCoin());
        }
        Assert.Empty(Host.Errors);
    }
}
