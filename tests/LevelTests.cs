/*
 * Checks the GamePlay scene through Play. Level writes default prefs for a finished tutorial,
 * character 2 and ramp 3, then loads the scene. Tests then press start drive, touch triggers and
 * wait. They check which objects are active, where the character stands, what the RCC camera
 * follows and which prefs change. Some tests load the level a second time to compare ramps.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class LevelTests
{
    /// <summary>
    /// Extra prefs come after the defaults, so a repeated key such as SelectedRamp 2 is written
    /// last and overrides ramp 3.
    /// </summary>
    static Play Level(params string[] prefs) =>
        new Play(new[] { "pref IsTutorialDone 1", "pref SelectedChar 2", "pref SelectedRamp 3", "pref TotalRampsUnlocked 4" }
            .Concat(prefs.Select(p => "pref " + p)).Concat(new[] { "load GamePlay", "wait 0.1" }).ToArray());

    /// <summary>
    /// The vehicle is looked up afresh on each use, so this returns null once it is gone, as after
    /// getting down.
    /// </summary>
    static GameObject Car => Object("CharInit.playerVehicle");

    [Fact]
    public void LevelStartShowsTheSelectedCharacterVehicleAndRamp()
    {
        // Gravity is set to an odd value first, so the -9.81 read later shows that loading the
        // level resets it.
        Physics.gravity = new Vector3(0, -40.81f, 0);
        Level();
        // Selections are one-based and arrays zero-based: character 2 is AllChars[1] and ramp 3 is
        // Allramps[2]. Each name is also passed as the failure message.
        Assert.All(new[] { "CharInit.AllChars[1]", "CharInit.allPlayerControls[1]", "CharInit.AllVehiclesClasses[0]", "CharInit.Allramps[2]", "CharInit.allRampControls[2]" },
            name => Assert.True(Active(name), name));
        Assert.False(Active("CharInit.AllChars[0]") || Active("CharInit.Allramps[0]"));
        Assert.Equal(5, Object("CharInit.AllChars[1]").transform.localPosition.z);
        Assert.Equal(-9.81f, Physics.gravity.y);
        Level("SelectedRamp 2");
        Assert.Equal(40, Object("CharInit.AllChars[1]").transform.position.x);
    }

    [Fact]
    public void ATempLevelOffRamp2SpawnsTheC1CarWithItsCameraAndCanvas()
    {
        (RCC_Settings.Instance.autoReset, GameManager.SelectedVehicle) = (false, null);
        var play = Level("isPlayingTempLevel 1");
        var car = Object("C1(Clone)");
        // The formatted strings are compared rather than the vectors, so tiny float differences in
        // the spawn position do not fail the test.
        Assert.Equal(new Vector3(681, 2358.38f, 471.8f).ToString(), car.transform.position.ToString());
        Assert.Same(car.transform, RCC_Camera.obj.playerCar);
        Assert.Equal("C1(Clone)", GameManager.SelectedVehicle);
        Assert.Same(car.transform.Find("All Audio Sources").gameObject, LevelComplete.playercarsounds);
        Assert.True(RCC_Settings.Instance.autoReset);
        Assert.True(Active("CharInit.allAudios[3]") && Active("RVehicleStarter.mobilecontrols") && Active("RVehicleStarter.carcamera"));
        Assert.False(Active("CharInit.characterControls") || Active("CharInit.AllChars[1]") || Active("CharInit.playercanvas"));
        // The player canvas is still hidden 0.35 seconds on and shown by 0.45, so it turns on in
        // between.
        play.Do("wait 0.35");
        Assert.False(Active("CharInit.playercanvas"));
        play.Do("wait 0.1");
        Assert.True(Active("CharInit.playercanvas"));
        Level("isPlayingTempLevel 1", "SelectedRamp 2");
        Assert.True(Active("CharInit.AllChars[1]"));
        Assert.Null(Object("C1(Clone)"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void StartDrivePressPutsTheCharacterInTheCar(int tutorialDone)
    {
        Level("IsTutorialDone " + tutorialDone).Do("send CharInit StartDrivePress");
        Assert.False(Active("CharInit.rootOfPlayer"));
        Assert.Same(Car.transform, RCC_Camera.obj.playerCar);
        // With the tutorial done, the car audio, car1 and the tutorial controls come on; otherwise
        // controlsObj does.
        Assert.Equal(tutorialDone == 1, Active("CharInit.allAudios[3]"));
        Assert.Equal(tutorialDone == 1, Active("CharInit.car1") && Active("TutorialManagerScript.controls"));
        Assert.Equal(tutorialDone == 0, Active("CharInit.controlsObj"));
    }

    [Fact]
    public void TheFirstArrivalParksTheCarForInstructionsAndGetDownPutsTheCharacterOut()
    {
        // No StartInit pref is written, so this is the first arrival. The car is frozen in place
        // and the dashboard is hidden until the instructions are closed. Getting down then removes
        // the car, places the character at x 50 and writes StartInit 1.
        var play = Level().Do("send CharInit StartDrivePress", "touch InitTrigger");
        Assert.True(Active("InitTrigger.GetDownBtn") && Active("InitTrigger.InstPopUp") && !Active("RCC_DashboardInputs"));
        Assert.Equal(RigidbodyConstraints.FreezePosition, Car.GetComponent<Rigidbody>().constraints);
        play.Do("send InitTrigger InstOkBtnClicked");
        Assert.True(!Active("InitTrigger.InstPopUp") && Active("RCC_DashboardInputs") && Active("RCC_Camera"));
        play.Do("send InitTrigger OnGetDownBtnClicked");
        Assert.Null(Car);
        Assert.Equal(50, Object("CharInit.AllChars[1]").transform.position.x);
        Assert.True(Active("CharInit.characterControls") && !Active("InitTrigger.GetDownBtn"));
        Assert.Equal(1, Pref("StartInit"));
    }

    [Fact]
    public void ALaterArrivalLetsTheCharacterOutAndOpensTheCarChoiceAfterTwoSeconds()
    {
        // Touching the trigger with the character alone changes nothing. Only the driven arrival
        // with StartInit 1 shows the level and vehicles, stands the character at x 60 and raises
        // StartInit to 2. The car choice popup then appears between 1.9 and 2.1 seconds.
        var play = Level("StartInit 1", "SelectedRamp 2").Do("touch InitTrigger CharInit.AllChars[1]");
        Assert.False(Active("InitTrigger.Level1") || Active("InitTrigger.AllVehicles[0]"));
        play.Do("send CharInit StartDrivePress", "touch InitTrigger");
        Assert.True(Active("InitTrigger.Level1") && Active("InitTrigger.AllVehicles[2]") && Active("CharInit.characterControls"));
        Assert.Equal(60, Object("CharInit.AllChars[1]").transform.position.x);
        Assert.Equal(2, Pref("StartInit"));
        play.Do("wait 1.9");
        Assert.False(Active("InitTrigger.ChooseCarPopUp"));
        play.Do("wait 0.2");
        Assert.True(Active("InitTrigger.ChooseCarPopUp"));
        play.Do("send InitTrigger CloseCarChoosePopUp");
        Assert.False(Active("InitTrigger.ChooseCarPopUp"));
    }

    [Fact]
    public void TheAnimatedPartCarriesTheCarAfterASecond()
    {
        var play = Level().Do("send CharInit StartDrivePress", "touch MakeAnimTrueScript");
        // The car is parented to the animated object and fully frozen, with the camera at height 4
        // and distance 12. The animator turns on between 1 and 1.2 seconds later.
        Assert.Same(Object("MakeAnimTrueScript.objToAnim").transform, Car.transform.parent);
        Assert.Equal(RigidbodyConstraints.FreezeAll, Car.GetComponent<Rigidbody>().constraints);
        Assert.False(Active("RCC_DashboardInputs"));
        Assert.Equal((4f, 12f), (RCC_Camera.obj.TPSHeight, RCC_Camera.obj.TPSDistance));
        var animator = Object("MakeAnimTrueScript.objToAnim").GetComponent<Animator>();
        play.Do("wait 1");
        Assert.False(animator.enabled);
        play.Do("wait 0.2");
        Assert.True(animator.enabled);
    }

    [Fact]
    public void TheExplosionShowsUnparentedAndItsTriggerHides()
    {
        Level().Do("send CharInit StartDrivePress", "touch Explosion");
        Assert.True(Active("Explosion.ExplosionOBj") && !Active("Explosion"));
        // A null parent means the explosion stays active in the hierarchy, whatever happens to the
        // now hidden trigger.
        Assert.Null(Object("Explosion.ExplosionOBj").transform.parent);
    }

    [Theory]
    [InlineData("PlayChallenge")]
    [InlineData("CloseChallenge")]
    public void TheChallengeOfferSwapsInTheChallengeRampOnlyWhenPlayed(string choice)
    {
        var play = Level().Do("send CharInit StartDrivePress", "touch NewChallengeModeControllerScript");
        Assert.True(Active("NewChallengeModeControllerScript.challengeCanvas") && !Active("RCC_DashboardInputs"));
        play.Do("send NewChallengeModeControllerScript ButtonActions " + choice);
        // Either choice closes the offer and brings the dashboard back. Only playing swaps the
        // current ramp and its controllers for the challenge ramp, and the offer is marked shown
        // in both cases.
        bool played = choice == "PlayChallenge";
        Assert.True(!Active("NewChallengeModeControllerScript.challengeCanvas") && Active("RCC_DashboardInputs"));
        Assert.Equal(played, Active("NewChallengeModeControllerScript.challengeModeRamp"));
        Assert.Equal(!played, Active("NewChallengeModeControllerScript.currentRamp") && Active("NewChallengeModeControllerScript.currentRampControllers"));
        Assert.Equal(1, Pref("isnewchallengeshown"));
    }

    [Theory]
    [InlineData("ChallengeModeLCControllerScript", 1000)]
    [InlineData("ChallengeModeLFControllerScript", 0)]
    public void AClearedChallengePays1000AndEitherEndReloadsTheLevel(string trigger, int cash)
    {
        var play = Level().Do("send CharInit StartDrivePress", "touch " + trigger);
        Assert.Equal(cash, Pref("UltraRampAvailCash"));
        Assert.Equal(cash > 0, play.Lines.Contains("toast 1000 Cash Added Successfully"));
        // The cleared trigger pays 1000 with a toast, while the failed one pays nothing. Both end
        // by reloading GamePlay as the last printed line.
        Assert.Equal("scene GamePlay", play.Lines.Last());
    }
}
