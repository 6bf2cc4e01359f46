/*
 * Drives the game's level-clear and level-fail screens through a scripted Play harness and checks
 * the prefs, UI state and log lines that result. Level writes the starting prefs, loads GamePlay
 * and starts the drive, and Cleared adds the goal touch and the wait for the clear panel. Clear
 * and Fail turn a button name into a ButtonActions message for one of the two screen managers.
 * Each test chains steps with Do and then reads the harness's shared state through the statically
 * imported Pref, Text and Active, or reads the Play's recorded Lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class ScreenTests
{
    // Ramp n pays 500 (n + 1) cash in the example's GamePlay scene.
    static Play Level(int selectedRamp, int unlocked, params string[] prefs) =>
        new Play(new[] { "pref IsTutorialDone 1", "pref SelectedChar 1", "pref SelectedRamp " + selectedRamp, "pref TotalRampsUnlocked " + unlocked, "pref CharUnlocked1 1" }
            .Concat(prefs.Select(p => "pref " + p)).Concat(new[] { "load GamePlay", "wait 0.1", "send CharInit StartDrivePress" }).ToArray());

    /// <summary>
    /// Waits 2.1 s after the goal because the clear panel opens between 1.9 s and 2.1 s, as the
    /// first test shows.
    /// </summary>
    static Play Cleared(int selectedRamp, int unlocked, params string[] prefs) =>
        Level(selectedRamp, unlocked, prefs).Do("touch CompleteTriggerCheckerScript", "wait 2.1");

    /// <summary>
    /// Clear drives the level-clear manager and Fail the level-fail manager, so Fail buttons only
    /// have an effect after a fail trigger has fired.
    /// </summary>
    static string Clear(string button) => "send NewLCManagerScript ButtonActions " + button;
    static string Fail(string button) => "send NewLFManagerScript ButtonActions " + button;

    [Fact]
    public void TheGoalOpensTheLevelClearPanelAfterItsDelayAndUnlocksTheNextRamp()
    {
        // Gravity and the IsCompleted pref change at the moment of the goal touch, before any
        // wait.
        var play = Level(3, 3).Do("touch CompleteTriggerCheckerScript");
        Assert.Equal(-40.81f, Physics.gravity.y);
        Assert.Equal(1, Pref("IsCompleted"));
        // The fail trigger is touched after the goal, and the later checks show that it opens no
        // fail panel.
        play.Do("touch FailTriggerChecketScript", "wait 1.9");
        Assert.False(Active("NewLCManagerScript.levelClearObj") || Active("NewLFManagerScript.lfObj"));
        // The clear panel is shut at 1.9 s and open at 2.1 s, which places its delay in that
        // window. TotalRampsUnlocked also rises only then, from 3 to 4.
        play.Do("wait 0.2");
        Assert.Equal(4, Pref("TotalRampsUnlocked"));
        Assert.True(Active("NewLCManagerScript.levelClearObj") && Active("NewLCManagerScript.effetcsObj") && Active("NewLCManagerScript.completeSound"));
        Assert.False(Active("RCC_DashboardInputs") || Active("NewLCManagerScript.allBgSounds[0]") || Active("NewLFManagerScript.lfObj"));
        Assert.Equal(0, Pref("isPlayingTempLevel"));
    }

    [Fact]
    public void AReplayKeepsTheCountAndATempLevelGoesBackToTheRampSelection()
    {
        // Clearing ramp 2 with 5 ramps unlocked is a replay, so the count stays at 5 rather than
        // rising.
        Cleared(2, 5);
        Assert.Equal(5, Pref("TotalRampsUnlocked"));
        // A temp level leaves for ramp selection straight from the goal touch, with no wait and no
        // clear panel.
        var temp = Level(2, 5, "isPlayingTempLevel 1").Do("touch CompleteTriggerCheckerScript");
        Assert.Equal("scene SelectRamp", temp.Lines.Last());
    }

    [Fact]
    public void NoThanksPaysTheRampShowsTheFinalScreenAndReportsIt()
    {
        // Three ramps are unlocked and ramp 3 is cleared, so the count becomes 4. No thanks then
        // adds the 2500 shown in totalText to the 100 already held, which gives 2600.
        var play = Cleared(3, 3, "UltraRampAvailCash 100").Do(Clear("levelClearNoThanks"));
        Assert.Equal(2600, Pref("UltraRampAvailCash"));
        // Each allowed skill and damage pair sums to 1000.
        Assert.Contains((Text("NewLCManagerScript.skillText"), Text("NewLCManagerScript.damageText")), new[] { ("600", "400"), ("400", "600"), ("300", "700") });
        Assert.Equal("2500", Text("NewLCManagerScript.totalText"));
        Assert.True(Active("NewLCManagerScript.lcObj") && !Active("NewLCManagerScript.levelClearObj"));
        Assert.Contains("social score 2600 on leaderboard_cash", play.Lines);
        // Exactly one achievement line is logged, for three ramps.
        Assert.Equal(new[] { "social achievement achievement_3_ramps 100" }, play.Lines.Where(l => l.StartsWith("social achievement")));
        Assert.False(Active("NewLCManagerScript.SharePopUp") || Active("NewLCManagerScript.UnlockCharPopUp"));
        // The level-complete ad appears between 2.9 s and 3.1 s after No thanks. The theory below
        // waits 3.1 s for this reason.
        play.Do("wait 2.9");
        Assert.DoesNotContain("ad LevelComplete shown", play.Lines);
        play.Do("wait 0.2");
        Assert.Contains("ad LevelComplete shown", play.Lines);
    }

    [Theory]
    [InlineData(2, 1, false, null)]
    [InlineData(1, 1, true, "SharePopUp")]
    [InlineData(2, 2, false, "UnlockCharPopUp")]
    public void TheFinalScreenFollowsTheRampCounts(int selectedRamp, int unlocked, bool ad, string popUp)
    {
        // A replay with one ramp unlocked keeps the count at 1; ramp 1 cleared makes 2 ramps, ramp 2 makes 3.
        var play = Cleared(selectedRamp, unlocked).Do(Clear("levelClearNoThanks"), "wait 3.1");
        // Only the replay row, which shows no pop-up, shows skill 200 and damage 300.
        Assert.Equal(popUp == null, Text("NewLCManagerScript.skillText") == "200" && Text("NewLCManagerScript.damageText") == "300");
        Assert.Equal(ad, play.Lines.Contains("ad LevelComplete shown"));
        Assert.Equal(popUp == "SharePopUp", Active("NewLCManagerScript.SharePopUp"));
        Assert.Equal(popUp == "UnlockCharPopUp", Active("NewLCManagerScript.UnlockCharPopUp"));
        Assert.True(Active("NewLCManagerScript.lcObj"));
    }

    [Theory]
    [InlineData(false, 500)]
    [InlineData(true, 7500)]
    public void TripleCashTriplesTheNewestRampsCashAndGivesAReplay500(bool selectedIsNewest, int paid)
    {
        // After the goal of ramp 3 the count is 4, so the ramp reads as the newest only where SelectedRamp is 4.
        var play = Cleared(3, 3).Do(selectedIsNewest ? "pref SelectedRamp 4" : "wait 0", Clear("levelClearDoubleCash"));
        Assert.Contains("toast " + paid + " Cash Added Successfully", play.Lines);
        Assert.Equal(paid, Pref("UltraRampAvailCash"));
        Assert.Equal(paid.ToString(), Text("NewLCManagerScript.totalText"));
        Assert.True(Active("NewLCManagerScript.lcObj"));
    }

    [Theory]
    [InlineData(2, "rateUsObj")]
    [InlineData(5, "rateUsObj")]
    [InlineData(3, "unlockAllVehiclesObj")]
    [InlineData(6, "unlockAllVehiclesObj")]
    [InlineData(4, null)]
    public void PlayOffersRatingOrVehiclesAtTheirCountsElseOpensTheNextRamp(int ramp, string offer)
    {
        // Ramp and count start equal, so the goal raises the count to ramp + 1. Rating is offered
        // after ramps 2 and 5, vehicles after ramps 3 and 6, and after ramp 4 Play selects ramp 5.
        var play = Cleared(ramp, ramp).Do(Clear("levelClearNoThanks"), Clear("Play"));
        if (offer != null) Assert.True(Active("NewLCManagerScript." + offer));
        Assert.Equal(offer == null, play.Lines.Contains("scene SelectRamp"));
        if (offer == null) Assert.Equal(ramp + 1, Pref("SelectedRamp"));
    }

    [Fact]
    public void RatingOpensTheStorePageOnceAndGoesOn()
    {
        // After clearing ramp 2, Play shows the rating offer and RateGame opens the store page. It
        // also sets RateGiven to 1 and SelectedRamp to 3 before loading ramp selection.
        var play = Cleared(2, 2).Do(Clear("levelClearNoThanks"), Clear("Play"), Clear("RateGame"));
        Assert.Contains("url market://details?id=game", play.Lines);
        Assert.Equal(new[] { 1, 3 }, new[] { Pref("RateGiven"), Pref("SelectedRamp") });
        Assert.Equal("scene SelectRamp", play.Lines.Last());
        // Once RateGiven is 1, the rating offer is no longer shown after ramp 2.
        Cleared(2, 2, "RateGiven 1").Do(Clear("levelClearNoThanks"), Clear("Play"));
        Assert.False(Active("NewLCManagerScript.rateUsObj"));
        // RateNoThanks goes straight to ramp selection, even without the final screen having been
        // opened.
        Assert.Equal("scene SelectRamp", Cleared(2, 2).Do(Clear("RateNoThanks")).Lines.Last());
    }

    [Theory]
    [InlineData("CloseUnlockAlVehicles")]
    [InlineData("unlockallrampsnothanks")]
    public void TheVehiclesOffersCloseButtonsLoadGamePlay(string button)
    {
        // Both close buttons reload GamePlay with SelectedRamp already advanced from 3 to 4.
        Assert.Equal("scene GamePlay", Cleared(3, 3).Do(Clear(button)).Lines.Last());
        Assert.Equal(4, Pref("SelectedRamp"));
    }

    [Fact]
    public void VideoButtonsPayTheClearedRampAndLuckyGoesOn()
    {
        // Before the button, No thanks has paid 2500. DoubleCash then pays the cleared ramp 3's
        // 500 × (3 + 1) = 2000 and toasts it once.
        var play = Cleared(3, 3).Do(Clear("levelClearNoThanks"), Clear("DoubleCash"));
        Assert.Equal(2500 + 2000, Pref("UltraRampAvailCash"));
        Assert.Equal(1, play.Lines.Count(l => l == "toast 2000 Cash Added Successfully"));
        // FreeCash adds 500, which brings the total to 5000.
        play.Do(Clear("FreeCash"));
        Assert.Equal(5000, Pref("UltraRampAvailCash"));
        // LuckyDoubleRewaed adds another 2000 and then leaves for ramp selection.
        play.Do(Clear("LuckyDoubleRewaed"));
        Assert.Equal(7000, Pref("UltraRampAvailCash"));
        Assert.Equal("scene SelectRamp", play.Lines.Last());
    }

    [Fact]
    public void TheFinalScreensOtherButtonsSharePurchaseAndNavigate()
    {
        // Share and FShare each log a plain-text SEND intent with a subject and an https link.
        // Only the second one names the Facebook app package.
        var play = Cleared(1, 1).Do(Clear("levelClearNoThanks"), Clear("Share"), "send NewLCManagerScript FShare");
        var intents = play.Lines.Where(l => l.StartsWith("intent action=android.intent.action.SEND type=text/plain")).ToArray();
        Assert.Equal(2, intents.Length);
        Assert.All(intents, i => Assert.Contains("android.intent.extra.SUBJECT=", i));
        Assert.All(intents, i => Assert.Contains("android.intent.extra.TEXT=https://", i));
        Assert.Contains("package=com.facebook.katana", intents[1]);
        Assert.False(Active("NewLCManagerScript.SharePopUp"));
        // Unlock and UnlockAlVehicles both ask for product1 and UnlockEverything asks for
        // product8. The harness refuses every purchase, so the count stays 2. Store only opens the
        // store panel.
        play.Do(Clear("Unlock"), Clear("UnlockAlVehicles"), Clear("UnlockEverything"), Clear("Store"));
        Assert.Equal(new[] { "store product1 refused", "store product1 refused", "store product8 refused" }, play.Lines.Where(l => l.StartsWith("store")));
        Assert.True(Active("NewLCManagerScript.storeObj"));
        Assert.Equal(2, Pref("TotalRampsUnlocked"));
        Assert.Equal("scene SelectRamp", play.Do(Clear("ChangeRamp")).Lines.Last());
        Assert.Equal("scene CharSelection", Cleared(1, 1).Do(Clear("Back")).Lines.Last());
    }

    [Fact]
    public void ThePopUpsCloseAndTheCharacterOneGivesCharacter2()
    {
        // Clearing ramp 1 brings up the share pop-up, and CloseSharePopUp hides it.
        Cleared(1, 1).Do(Clear("levelClearNoThanks"), "send NewLCManagerScript CloseSharePopUp");
        Assert.False(Active("NewLCManagerScript.SharePopUp"));
        // Closing the character pop-up also unlocks character 2 and selects it.
        Cleared(2, 2).Do(Clear("levelClearNoThanks"), "send NewLCManagerScript UnlockCharPopUpClose");
        Assert.False(Active("NewLCManagerScript.UnlockCharPopUp"));
        Assert.Equal(new[] { 1, 2 }, new[] { Pref("CharUnlocked2"), Pref("SelectedChar") });
        // With character 2 already unlocked, clearing ramp 2 shows no character pop-up.
        Cleared(2, 2, "CharUnlocked2 1").Do(Clear("levelClearNoThanks"));
        Assert.False(Active("NewLCManagerScript.UnlockCharPopUp"));
    }

    [Theory]
    [InlineData(2, true)]
    [InlineData(1, false)]
    public void FallingPays500AndShowsTheFailScreen(int unlocked, bool ad)
    {
        // A fail pays 500 at once (100 becomes 600). It also hides the driving controls and the
        // second background sound.
        var play = Level(1, unlocked, "UltraRampAvailCash 100").Do("touch FailTriggerChecketScript");
        Assert.Equal(1, Pref("IsFailed"));
        Assert.Equal(600, Pref("UltraRampAvailCash"));
        Assert.True(Active("NewLFManagerScript.lfObj") && Active("NewLFManagerScript.completeSound") && Active("NewLFManagerScript.lastCamera"));
        Assert.False(Active("NewLCManagerScript.allBgSounds[1]") || Active("RCC_DashboardInputs") || Active("CharInit.characterControls"));
        // The fail ad appears between 1.9 s and 2.1 s, and only in the row with two ramps
        // unlocked. A goal touched after the fail does not open the clear panel.
        play.Do("wait 1.9");
        Assert.DoesNotContain("ad LevelFail shown", play.Lines);
        play.Do("wait 0.2", "touch CompleteTriggerCheckerScript", "wait 2.1");
        Assert.Equal(ad, play.Lines.Contains("ad LevelFail shown"));
        Assert.False(Active("NewLCManagerScript.levelClearObj"));
        // A failed temp level leaves for ramp selection at once.
        var temp = Level(1, unlocked, "isPlayingTempLevel 1").Do("touch FailTriggerChecketScript");
        Assert.Equal("scene SelectRamp", temp.Lines.Last());
    }

    [Fact]
    public void TheSecondFailOffersAllRampsAndOtherwisePlayRetries()
    {
        // On the first fail, Play reloads GamePlay and the same Play goes on in the reloaded
        // scene.
        var play = Level(1, 2).Do("touch FailTriggerChecketScript", Fail("Play"));
        Assert.Equal("scene GamePlay", play.Lines.Last());
        // On the second fail, Play offers all ramps instead of retrying, and FailCount reads 0.
        play.Do("wait 0.1", "send CharInit StartDrivePress", "touch FailTriggerChecketScript", Fail("Play"));
        Assert.True(Active("NewLFManagerScript.UnlockAllrampsObj"));
        Assert.Equal(0, Pref("FailCount"));
        // The all-ramps offer asks for product3, and that purchase is refused, so the count stays
        // 2.
        play.Do(Fail("unlockallramps"));
        Assert.Equal(new[] { "store product3 refused" }, play.Lines.Where(l => l.StartsWith("store")));
        Assert.Equal(2, Pref("TotalRampsUnlocked"));
        // No thanks on the all-ramps offer reloads GamePlay and leaves FailCount at 1.
        Assert.Equal("scene GamePlay", play.Do(Fail("unlockallrampsnothanks")).Lines.Last());
        Assert.Equal(1, Pref("FailCount"));
    }

    [Fact]
    public void TheFailScreensOtherButtonsDoAsOnTheClearScreen()
    {
        // The fail pays 500, FreeCash adds 500 and DoubleCash adds 1500, for 2500 in total.
        var play = Level(1, 3).Do("touch FailTriggerChecketScript", Fail("FreeCash"), Fail("DoubleCash"));
        Assert.Equal(500 + 500 + 1500, Pref("UltraRampAvailCash"));
        // On this screen Unlock asks for product1 and UnlockEverything for product8, and Store
        // opens its panel.
        play.Do(Fail("Unlock"), Fail("UnlockEverything"), Fail("Store"));
        Assert.Equal(new[] { "store product1 refused", "store product8 refused" }, play.Lines.Where(l => l.StartsWith("store")));
        Assert.True(Active("NewLFManagerScript.storeObj"));
        // ChangeVehicle reloads GamePlay, while ChangeRamp and Back on fresh fails go to ramp and
        // character selection.
        Assert.Equal("scene GamePlay", play.Do(Fail("ChangeVehicle")).Lines.Last());
        Assert.Equal("scene SelectRamp", Level(1, 3).Do(Fail("ChangeRamp")).Lines.Last());
        Assert.Equal("scene CharSelection", Level(1, 3).Do(Fail("Back")).Lines.Last());
    }
}
