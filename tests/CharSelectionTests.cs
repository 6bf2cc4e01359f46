/*
 * Drives the character selection screen through Play and checks the results. Each test writes
 * prefs, loads the scene and then works the HorizontalScrollSnap script, by sent commands or by
 * direct calls. Unlocks, the selection and cash are read back from the CharUnlocked, SelectedChar
 * and UltraRampAvailCash prefs, along with active objects and printed lines.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Play;

public class CharSelectionTests
{
    /// <summary>
    /// Each pref gets a "pref " prefix and is placed ahead of the load, so the values are written
    /// before the scene starts. For example, Screen("UltraRampAvailCash 700") yields pref
    /// UltraRampAvailCash 700, load CharSelection, wait 0.1.
    /// </summary>
    static Play Screen(params string[] prefs) =>
        new Play(prefs.Select(p => "pref " + p).Concat(new[] { "load CharSelection", "wait 0.1" }).ToArray());

    static string Send(string button) => "send HorizontalScrollSnap ButtonActions " + button;

    [Fact]
    public void FirstRunLocksAllButTheFirstCharacterAndFramesTheSelectedOne()
    {
        var play = Screen("UltraRampAvailCash 700").Do("show");
        Assert.Equal(1, Pref("SelectedChar"));
        Assert.Equal(1, Pref("CharUnlocked1"));
        // Range(2, 7) covers characters 2 through 8. The button and frame arrays are zero-based,
        // so index 0 is character 1 and index 7 is character 8.
        Assert.All(Enumerable.Range(2, 7), i => Assert.Equal(0, Pref("CharUnlocked" + i)));
        // Comparing the whole sequence proves that exactly one frame is active, not merely that
        // the first one is.
        Assert.Equal(new[] { "HorizontalScrollSnap.GreenSelectedFrame[0]" }, Engine.Objects.Where(g => g.activeInHierarchy && g.name.Contains("GreenSelectedFrame")).Select(g => g.name));
        Assert.True(Active("HorizontalScrollSnap.allAvailButtons[0]") && !Active("HorizontalScrollSnap.allBuyButtons[0]"));
        Assert.True(Active("HorizontalScrollSnap.allBuyButtons[7]") && !Active("HorizontalScrollSnap.allAvailButtons[7]"));
        Assert.Contains("text HorizontalScrollSnap.toalCash = 700", play.Lines);
    }

    [Fact]
    public void ADragSnapsToTheNearestButtonOnceItEnds()
    {
        var play = Screen().Do("wait 1");
        Assert.Equal("", Script<HorizontalScrollSnap>().charAvailText.text);
        play.Do("send HorizontalScrollSnap StartDrag", "move HorizontalScrollSnap.panel -1300 0", "wait 0.5");
        var panel = (RectTransform)Object("HorizontalScrollSnap.panel").transform;
        Assert.Equal(-1300, panel.anchoredPosition.x);
        play.Do("send HorizontalScrollSnap EndDrag", "wait 1.5");
        // After EndDrag the panel settles at -1200 within 0.5, with bttn[3] centred. Its text is
        // now filled in where it was empty before the drag.
        Assert.Equal(-1200, panel.anchoredPosition.x, 0.5);
        Assert.Equal("HorizontalScrollSnap.bttn[3]", Script<HorizontalScrollSnap>().CentreButton);
        Assert.Equal("2000", Script<HorizontalScrollSnap>().charAvailText.text);
    }

    [Fact]
    public void RightAndLeftPageThroughTheFourCharacterSets()
    {
        // Three right clicks from set 0 reach set 3, the last one, where only the left button
        // remains. Three left clicks return to set 0, where only the right button remains.
        var play = Screen().Do(Enumerable.Repeat("send HorizontalScrollSnap OnRightBtnClicked", 3).ToArray());
        Assert.True(Active("HorizontalScrollSnap.CharSets[3]") && !Active("HorizontalScrollSnap.CharSets[2]"));
        Assert.True(Active("HorizontalScrollSnap.LeftBtn") && !Active("HorizontalScrollSnap.RightBtn"));
        play.Do(Enumerable.Repeat("send HorizontalScrollSnap OnLeftBtnClicked", 3).ToArray());
        Assert.True(Active("HorizontalScrollSnap.CharSets[0]") && !Active("HorizontalScrollSnap.CharSets[1]"));
        Assert.True(!Active("HorizontalScrollSnap.LeftBtn") && Active("HorizontalScrollSnap.RightBtn"));
    }

    [Fact]
    public void BuyingTakesThePriceOrOpensTheStoreWhenCashIsShort()
    {
        // Buying character 2 from 1500 cash leaves 500, so its price is 1000. Character 3 then
        // costs more than 500, so nothing is unlocked and the store replaces the character panel.
        var play = Screen("UltraRampAvailCash 1500").Do(Send("BuyChar2"), "wait 0.1");
        Assert.Equal(1, Pref("CharUnlocked2"));
        Assert.Equal(500, Pref("UltraRampAvailCash"));
        Assert.True(Active("HorizontalScrollSnap.allAvailButtons[1]") && !Active("HorizontalScrollSnap.allBuyButtons[1]"));
        play.Do(Send("BuyChar3"));
        Assert.Equal(0, Pref("CharUnlocked3"));
        Assert.Equal(500, Pref("UltraRampAvailCash"));
        Assert.True(Active("HorizontalScrollSnap.storeObj") && !Active("HorizontalScrollSnap.charactersObj"));
    }

    [Theory]
    [InlineData(1, "SelectRamp")]
    [InlineData(0, "TutorialScene")]
    public void PickingAnUnlockedCharacterShowsLoadingAndOpensThePreloadedScene(int tutorialDone, string scene)
    {
        var play = Screen("IsTutorialDone " + tutorialDone, "CharUnlocked1 1", "CharUnlocked3 1");
        // Calling ButtonActions directly on an already unlocked character selects it instead of
        // buying it. Anything this call prints is cleared by the next Do, so Lines then hold only
        // the scene change.
        Script<HorizontalScrollSnap>().ButtonActions("BuyChar3");
        Assert.Equal(3, Pref("SelectedChar"));
        Assert.True(Active("HorizontalScrollSnap.loading"));
        play.Do("wait 0.02");
        Assert.Equal(new[] { "scene " + scene }, play.Lines);
    }

    [Fact]
    public void OtherButtonsOpenTheStoreGoBackPayTheVideoAndAskTheStore()
    {
        var play = Screen().Do(Send("Cash"));
        Assert.True(Active("HorizontalScrollSnap.storeObj"));
        play.Do(Send("FreeCash"));
        Assert.Equal(500, Pref("UltraRampAvailCash"));
        Assert.Contains("toast 500 Cash Added Successfully", play.Lines);
        play.Do(Send("UnlockAllChars"), Send("UnlockEverything"));
        // Only the store lines are kept, in order. Both purchases are refused, so no unlock or
        // NoAds pref changes.
        Assert.Equal(new[] { "store product2 refused", "store product8 refused" }, play.Lines.Where(l => l.StartsWith("store")));
        Assert.Equal(0, Pref("CharUnlocked2"));
        Assert.Equal(0, Pref("NoAds"));
        play.Do(Send("Back"));
        Assert.Contains("scene Menu", play.Lines);
    }

    [Fact]
    public void APaidPurchaseOfAllCharactersUnlocksThemAll()
    {
        var play = Screen();
        Store.Pays = true;
        play.Do(Send("UnlockAllChars"));
        Assert.All(Enumerable.Range(1, 8), i => Assert.Equal(1, Pref("CharUnlocked" + i)));
    }

    [Fact]
    public void TheMenusNoAdsPurchaseIsRefused()
    {
        // The menu's NoAds button goes through its own script. A refused product0 gives a failure
        // toast and leaves NoAds at 0.
        var play = new Play("load Menu", "send NewButtonActionsScript ButtonActions NoAds");
        Assert.Contains("store product0 refused", play.Lines);
        Assert.Contains("toast Purchase failed", play.Lines);
        Assert.Equal(0, Pref("NoAds"));
    }
}
