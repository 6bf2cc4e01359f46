/*
 * Checks two-player races through Play. Race runs optional opponent setup, switches on the
 * multiplayer prefs, loads GamePlay and presses start drive. Tests then read the photon lines,
 * which side is master client, where the car spawns and which GameManagerMultiPlayer panels are
 * active.
 */
using UnityEngine;
using Xunit;
using static Play;

public class RaceTests
{
    /// <summary>
    /// The first commands run in the constructor, and the following Do clears their output.
    /// Race("opponent waits") thus puts a waiting racer in place without its lines showing.
    /// </summary>
    static Play Race(params string[] first) => new Play(first).Do("pref IsPlayingMultiPlayerMode 1", "pref multiPlayerSelectedVehicle 2",
        "load GamePlay", "wait 0.1", "send CharInit StartDrivePress");

    [Fact]
    public void WithNobodyWaitingThePlayerOpensARoomAndWaitsForTheOther()
    {
        var play = Race();
        Assert.True(Active("CharInit.loadingObj"));
        play.Do("wait 0.1");
        // With nobody waiting, the player opens the room, becomes master client and spawns at x 0;
        // a joiner spawns at x 6 instead.
        Assert.Equal(new[] { "photon connected", "photon no room to join", "photon opened a room of 2", "scene GameManagerMultiPlayer" }, play.Lines.GetRange(0, 4));
        Assert.True(PhotonNetwork.isMasterClient);
        Assert.Equal(0, Object("Car2(Clone)").transform.position.x);
        Assert.True(Active("GameManagerMultiPlayer.waitingForAnotherPlayer") && !Active("GameManagerMultiPlayer.rcc_Canvas"));
        play.Do("opponent joins", "wait 2");
        Assert.Contains("Other player arrived", play.Lines);
        Assert.True(Active("Opponent"));
    }

    [Fact]
    public void JoiningAWaitingRacerStartsTheCountdown()
    {
        var play = Race("opponent waits").Do("wait 0.1");
        Assert.Contains("photon joined a room of 2", play.Lines);
        Assert.False(PhotonNetwork.isMasterClient);
        var car = Object("Car2(Clone)");
        Assert.Equal(6, car.transform.position.x);
        Assert.False(Active("GameManagerMultiPlayer.waitingForAnotherPlayer") || Active("GameManagerMultiPlayer.startGameMultiplayer"));
        // The countdown is hidden at 0.1 seconds and shown by 0.88. By 1.38 it has given way to
        // the driving canvas.
        play.Do("wait 0.78");
        Assert.True(Active("GameManagerMultiPlayer.startGameMultiplayer") && !Active("GameManagerMultiPlayer.rcc_Canvas"));
        play.Do("wait 0.5");
        Assert.True(!Active("GameManagerMultiPlayer.startGameMultiplayer") && Active("GameManagerMultiPlayer.rcc_Canvas"));
        Assert.Same(car.transform, Script<GameManagerMultiPlayer>().RCC_Camera.playerCar);
    }

    [Theory]
    [InlineData(null, "lcobj")]
    [InlineData("Opponent", "lfObj")]
    public void TheFirstCarAtTheFinishWinsAndTheRaceEnds(string car, string panel)
    {
        var play = Race().Do("wait 0.1", "opponent joins", "touch CompleteTriggerCheckerMultiPlayer " + car);
        // Only a finish with no object named writes a score line. Either way, just one result
        // panel shows, the room is left and the multiplayer pref is cleared.
        Assert.Equal(car == null, play.Lines.Contains("photon player score 1"));
        Assert.True(Active("GameManagerMultiPlayer." + panel) && !Active("GameManagerMultiPlayer.rcc_Canvas"));
        Assert.False(Active("GameManagerMultiPlayer.lcobj") && Active("GameManagerMultiPlayer.lfObj"));
        Assert.Null(PhotonNetwork.room);
        Assert.Equal(0, Pref("IsPlayingMultiPlayerMode"));
        Assert.False(Active("CompleteTriggerCheckerMultiPlayer"));
        play.Do("wait 3.1");
        Assert.Contains("ad LevelComplete shown", play.Lines);
    }

    [Fact]
    public void ALeavingRacerIsToldToThePlayer()
    {
        var play = Race().Do("wait 0.1", "opponent joins", "opponent leaves");
        Assert.Contains("toast One of the player has left the game", play.Lines);
    }
}
