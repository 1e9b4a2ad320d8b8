/*
 * Checks gameplay rules by building a fresh Play session, driving it with text commands, and then
 * asserting on component fields, saved prefs and printed HUD text. Most tests begin with Race,
 * which gives one player car on a road with no traffic, already started by a tap. The Play
 * constructor redirects Console and resets prefs, time scale, tilt and the selected vehicle. Tests
 * therefore rely on running one at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    private static Play Race()
    {
        Play play = new Play("race");
        // Traffic is set to zero before time advances, and the tap follows a short wait, so later
        // checks see only the player's car.
        play.Run("set TrafficGenerator vehiclesCount 0", "wait 0.1", "tap");
        return play;
    }

    [Fact]
    public void CarSpeedStaysBetweenItsLimits()
    {
        Play play = Race();
        play.Run("call CarController PressGas", "wait 15");
        Assert.Equal(play.Car.maxSpeed, play.Car.currentSpeed);
        play.Run("call CarController PressBrake", "wait 4");
        // Braking from top speed for 4 s settles at exactly 7, the lower limit. Two seconds of gas
        // and then 5 s of coasting end just under 8.
        Assert.Equal(7, play.Car.currentSpeed);
        play.Run("call CarController PressGas", "wait 2", "call CarController ReleasePedals", "wait 5");
        Assert.InRange(play.Car.currentSpeed, 7.9f, 8f);
    }

    [Fact]
    public void RoadEdgesHoldTheCar()
    {
        Play play = Race();
        play.Run("set CarController rightPressed true", "wait 4");
        // Holding right for 4 s pins x at roadRightX and flags fence contact. A tilt of -1 clears
        // the flag within half a second and later pins the car at the left edge.
        Assert.Equal(play.Car.roadRightX, play.Car.transform.position.x);
        Assert.True(play.Car.isTouchingFence);
        play.Run("set CarController rightPressed false", "tilt -1", "wait 0.5");
        Assert.False(play.Car.isTouchingFence);
        play.Run("wait 3");
        Assert.Equal(play.Car.roadLeftX, play.Car.transform.position.x);
    }

    [Fact]
    public void NitroBoostsWhileItLastsAndStopsBelowTheCutoff()
    {
        Play play = Race();
        play.Run("call CarController SetNitroLevel 0.04", "call CarController RunNitro");
        Assert.False(play.Car.IsNitroRunning);
        // A level of 5 reads back as 1, so the level is capped at 1. The earlier 0.04 was too low
        // for RunNitro to start.
        Assert.Equal("1\n", play.Run("call CarController SetNitroLevel 5", "call CarController GetNitroLevel"));

        play.Run("call CarController RunNitro", "wait 2");
        Assert.True(play.Car.IsNitroRunning);
        Assert.True(play.Car.GetEffectsAudio().isPlaying);
        // While boosting, the reported speed exceeds the base speed by more than 5. Five more
        // seconds drain the level to 0 and stop the effects audio.
        Assert.True(play.Car.GetCurrentSpeed() > play.Car.currentSpeed + 5);
        Assert.True(play.Car.GetNitroLevel() < 0.5f);

        play.Run("wait 5");
        Assert.False(play.Car.IsNitroRunning);
        Assert.Equal(0, play.Car.GetNitroLevel());
        Assert.False(play.Car.GetEffectsAudio().isPlaying);
    }

    [Fact]
    public void EnginePitchRisesThroughEachGear()
    {
        Play play = Race();
        AudioSource engine = play.Car.transform.FindChild("engineAudio").GetComponent<AudioSource>();
        play.Run("set CarController disableUserControl true", "set CarController currentSpeed 6", "wait 0.04");
        // Within a gear, pitch is 1 plus the fraction of that gear's span. Speed 6 in the 0–12
        // gear gives 1.5, and speed 15 in the 12–20 gear gives 3/8 + 1 = 1.375.
        Assert.Equal(6f / 12 + 1, engine.pitch, 4);
        play.Run("set CarController currentSpeed 15", "wait 0.04");
        Assert.Equal((15f - 12) / (20 - 12) + 1, engine.pitch, 4);
    }

    [Fact]
    public void PurchaseNeedsTheWholePriceAndSavesTheUnlock()
    {
        Play play = new Play("race", 1);
        play.Run("wait 0.1");
        VehicleInfo cruiser = play.Get<PoliceCarSelectController>().itemsHolder.GetChild(1).GetComponent<VehicleInfo>();
        PrefsHelper.SetMoney(999);
        // This item costs 1000: 999 fails and leaves the money untouched, while 1000 spends all of
        // it. Clearing isUnlocked and calling Init shows the unlock is read back from saved prefs.
        Assert.False(cruiser.Purchase());
        Assert.Equal(999, PrefsHelper.GetMoney());

        PrefsHelper.SetMoney(1000);
        Assert.True(cruiser.Purchase());
        Assert.Equal(0, PrefsHelper.GetMoney());
        cruiser.isUnlocked = false;
        cruiser.Init();
        Assert.True(cruiser.isUnlocked);
    }

    [Fact]
    public void OnlyAGreaterCountIsARecordAndMoneyIsAlwaysSaved()
    {
        Play play = new Play("police");
        ScoreController score = play.Get<ScoreController>();
        PrefsHelper.SetHighScore(2);
        score.money = 100;
        score.destroyedCarsCount = 2;
        score.OnGameOver();
        // A count equal to the saved high score of 2 is not a record, but 3 is. Each OnGameOver
        // adds the 100, so prefs cleared to 0 end at 200.
        Assert.False(score.IsHighScore());
        score.destroyedCarsCount = 3;
        score.OnGameOver();
        Assert.True(score.IsHighScore());
        Assert.Equal(3, PrefsHelper.GetHighScore());
        Assert.Equal(200, PrefsHelper.GetMoney());
    }

    [Fact]
    public void HudShowsKilometresPerHourAndMoneyFromDistanceAndBonus()
    {
        Play play = Race();
        play.Run("set CarController disableUserControl true", "set CarController currentSpeed 10", "wait 0.1");
        // A speed of 10 shows as 31 km/h. A distance of 120 plus the 100 bonus shows as $700.
        Assert.Contains("lblSpeed: 31 km/h", play.Run("show"));

        play.Run("call GameController AddBonusScore 100", "set CarController currentDistance 120", "wait 1");
        Assert.Contains("lblMessage: +$100", play.Run("show"));
        Assert.Contains("lblMoney: $700", play.Run("show"));
    }

    [Fact]
    public void RoadPartsAreMovedAheadEndToEnd()
    {
        Play play = Race();
        play.Run("call CarController PressGas", "wait 40");
        TerrainPart[] parts = Host.Components().OfType<TerrainPart>().OrderBy(part => part.GetStartPositionZ()).ToArray();
        float z = play.Car.GetCameraTrackPosition().z;
        // After 40 s of gas, the nearest part starts beyond 500, so parts left behind were moved
        // ahead. Each part must start where the previous one ends, to 3 decimals, and the camera z
        // must follow the car's track position.
        Assert.True(parts[0].GetStartPositionZ() > 500);
        Assert.InRange(z, parts[0].GetStartPositionZ(), parts[parts.Length - 1].GetEndPositionZ());

        for (int i = 1; i < parts.Length; i++)
        {
            Assert.Equal(parts[i - 1].GetEndPositionZ(), parts[i].GetStartPositionZ(), 3);
        }

        Assert.Equal(z, play.Get<CameraController1>().transform.position.z);
    }
}
