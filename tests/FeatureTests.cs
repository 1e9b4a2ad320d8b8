/*
 * Plays whole scenes through Play, whose script lines (wait, tap, key, call, set, show) step
 * scaled time and drive controllers. The tests then check the labels that show prints, the loaded
 * level, stored prefs and the lines gathered in play.log. The script lines name controllers,
 * methods and fields as strings, so the compiler does not check them. PlayerPrefs lives in static
 * memory, so values written in one step are read by scenes that the same test loads later, as with
 * Host.LoadLevel.
 */
using UnityEngine;
using Xunit;

public class FeatureTests
{
    [Fact]
    public void MainMenuOpensTheShopReachesTheLinksAndExits()
    {
        Play play = new Play("race", 0);
        // Loading must be shown at once on the click, while level 1 is loaded only after the
        // further half second.
        play.Run("wait 0.1", "call MenuController OnPlayClicked");
        Assert.Contains("dialogLoading: Loading...", play.Run("show"));
        play.Run("wait 0.5");
        Assert.Equal(1, Application.loadedLevel);

        play = new Play("race", 0);
        // The link buttons are checked only through the lines that reach play.log, since the
        // Android calls do nothing but log.
        play.Run("call MenuController OnWebClicked", "call MenuController OnFacebookClicked", "call MenuController OnMoreGamesClicked");
        Assert.Contains("goToUrl(http://ixmelix.com?os=android)", play.log.ToString());
        Assert.Contains("goToUrl(https://www.facebook.com/ixmelix.racing)", play.log.ToString());
        Assert.Contains("goToMoreApps()", play.log.ToString());
        // Escape on the main menu ends the application, which shows as Host.quit.
        play.Run("key Escape");
        Assert.True(Host.quit);
    }

    [Fact]
    public void CarShopBrowsesBuysAndLoadsTheChosenCar()
    {
        Play play = new Play("police", 1);
        // Previous from the starting car shows a cost of 3000, and two steps forward show a car
        // costing 1000, the one that the purchase checks below use.
        play.Run("wait 0.1", "call PoliceCarSelectController OnPreviousItemClicked");
        Assert.Contains("lblCost: Cost: 3000", play.Run("show"));
        play.Run("call PoliceCarSelectController OnNextItemClicked", "call PoliceCarSelectController OnNextItemClicked");
        Assert.Contains("lblCost: Cost: 1000", play.Run("show"));

        play.Run("call PoliceCarSelectController OnBuyClicked");
        Assert.Contains("lblPurchaseMessage: Not enough money!", play.Run("show"));
        Assert.True(play.Get<PoliceCarSelectController>().imgLockpad.activeSelf);

        // With 1500 stored, buying the 1000 car leaves 1500 - 1000 = $500 and shows the Next
        // button. Next then loads level 2 with that car, whose id is cruiser.
        PrefsHelper.SetMoney(1500);
        play.Run("call PoliceCarSelectController OnOkClicked", "call PoliceCarSelectController OnBuyClicked");
        Assert.Contains("lblPurchaseMessage: Car unlocked!", play.Run("show"));
        Assert.Contains("lblMoney: $500", play.Run("show"));
        Assert.True(play.Get<PoliceCarSelectController>().btnNext.activeSelf);

        play.Run("call PoliceCarSelectController OnNextClicked", "wait 0.6");
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal("cruiser", play.Car.GetComponent<VehicleInfo>().id);

        // In a fresh shop scene, Escape goes back to level 0, the main menu.
        play = new Play("police", 1);
        play.Run("wait 0.1", "key Escape");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void EndlessRaceDrivesAndCrashesIntoTraffic()
    {
        Play play = new Play("race");
        // Traffic is off, so the car waits for a tap at z 0 with nothing ahead.
        play.Run("set TrafficGenerator vehiclesCount 0", "wait 1");
        Assert.Contains("lblReady: READY: tap to start", play.Run("show"));
        Assert.Equal(0, play.Car.transform.position.z);

        // After the tap, gas with left held for 1.5 s must give more than 9 in currentSpeed, a
        // negative x, and a label of 30 to 39 km/h.
        play.Run("tap", "call CarController PressGas", "set CarController leftPressed true", "wait 1.5");
        Assert.True(play.Car.currentSpeed > 9);
        Assert.True(play.Car.transform.position.x < 0);
        Assert.Matches("lblSpeed: 3[0-9] km/h", play.Run("show"));

        // Above the last gear ratio the car goes on.
        play.Car.gearRatio = new float[] { 12, 20 };
        play.Run("set CarController leftPressed false", "wait 10");
        // At more than 20, half a second must cover more than 20 * 0.5 = 10 along z.
        float z = play.Car.transform.position.z;
        play.Run("wait 0.5");
        Assert.True(play.Car.currentSpeed > 20);
        Assert.True(play.Car.transform.position.z > z + 10);
        // With one vehicle let in and PutAhead(3), the car must crash within 1.1 s. The screen
        // must then show no destroyed cars and the money earned, the same money must be stored,
        // and an interstitial call must be logged.
        play.Run("set TrafficGenerator vehiclesCount 1", "wait 0.1");
        play.PutAhead(3);
        play.Run("wait 1.1");
        string screen = play.Run("show");
        Assert.Contains("lblGameOverTitle: Crashed", screen);
        Assert.Contains("lblGameOverResult: Destroyed: 0 cars!", screen);
        int money = play.Get<ScoreController>().money;
        Assert.True(money > 0);
        Assert.Contains("lblMoney: $" + money, screen);
        Assert.Equal(money, PrefsHelper.GetMoney());
        Assert.Contains("showInterstitial()", play.log.ToString());
    }

    [Fact]
    public void BettingRaceCountsDownAndPaysTheWinner()
    {
        Play play = new Play("betting");
        // The countdown must read 3 at 0.1 s, 2 a second later and GO! two seconds after that.
        Assert.Contains("lblCountDown: 3", play.Run("wait 0.1", "show"));
        Assert.Contains("lblCountDown: 2", play.Run("wait 1", "show"));
        Assert.Contains("lblCountDown: GO!", play.Run("wait 2", "show"));
        AIController opponent = play.Get<RacerGameController>().comController;
        play.Run("call CarController PressGas", "wait 2");
        Assert.True(opponent.carController.currentSpeed > 12);
        Assert.True(play.Get<LevelIndicatorsController>().comPlayerProgress.value > 0.1f);
        Assert.True(play.Get<LevelIndicatorsController>().playerProgress.value > 0.1f);

        // Gas at GO! wins the race for +$200. In the second race the gas comes 10 s late, the
        // player loses, and the result shows -$100 while the stored money stays 0.
        play.Run("wait 20");
        string screen = play.Run("show");
        Assert.Contains("lblRaceFinishedTitle: YOU WIN!", screen);
        Assert.Contains("lblRaceFinishedResult: +$200", screen);
        Assert.Equal(200, PrefsHelper.GetMoney());

        play = new Play("betting");
        play.Run("wait 10", "call CarController PressGas", "wait 20");
        Assert.Contains("lblRaceFinishedTitle: YOU LOSE!", play.Run("show"));
        Assert.Contains("lblRaceFinishedResult: -$100", play.Run("show"));
        Assert.Equal(0, PrefsHelper.GetMoney());

        // Giving up from the pause menu shows the same -$100 and returns to level 0 after 1.1 s.
        play = new Play("betting");
        play.Run("wait 4", "call RacerGameController OnPauseClicked", "call RacerGameController OnPauseQuit");
        Assert.Contains("lblPauseGiveUpMessage: -$100", play.Run("show"));
        play.Run("wait 1.1");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void PoliceChaseRamsCriminalsUntilItHitsTraffic()
    {
        Play play = new Play("police");
        // OnGameStart is called directly, so no tap is needed, and the start prompt must be gone.
        play.Run("set TrafficGenerator vehiclesCount 1", "wait 0.5", "call PoliceGameController OnGameStart");
        Assert.DoesNotContain("TAP TO START", play.Run("show"));

        // A criminal at PutAhead(3) is rammed with traffic turned off: it is deactivated, counts
        // as one destroyed car and gives a 400 bonus, shown as +400.
        TrafficVehicleController criminal = play.PutAhead(3);
        criminal.GetComponent<CriminalController>().SetCriminal(true);
        play.Run("set TrafficGenerator vehiclesCount 0", "wait 0.1");
        Assert.False(criminal.gameObject.activeSelf);
        Assert.Equal(1, play.Get<ScoreController>().destroyedCarsCount);
        Assert.Equal(400, play.Get<ScoreController>().bonusScore);
        Assert.Contains("lblMessage: +400", play.Run("show"));

        // The siren toggles: the first click turns the red light and the siren audio on, and the
        // second turns the lights off.
        play.Run("call UIPoliceController OnSirenClicked");
        Assert.True(play.Car.transform.FindChild("redLight").gameObject.activeSelf);
        Assert.True(play.Car.transform.FindChild("policeSirenAudio").GetComponent<AudioSource>().isPlaying);
        play.Run("call UIPoliceController OnSirenClicked");
        Assert.False(play.Car.transform.FindChild("blueLight").gameObject.activeSelf);

        // Hitting a vehicle that is not a criminal ends the chase, and the one destroyed car
        // becomes the stored high score.
        play.Run("set TrafficGenerator vehiclesCount 1", "wait 0.1");
        play.PutAhead(3).GetComponent<CriminalController>().SetCriminal(false);
        play.Run("wait 1.2");
        string screen = play.Run("show");
        Assert.Contains("lblGameOverTitle: Crashed!", screen);
        Assert.Contains("lblGameOverResult: Destroyed: 1 cars!", screen);
        Assert.Equal(1, PrefsHelper.GetHighScore());
        Assert.Equal(play.Get<ScoreController>().money, PrefsHelper.GetMoney());
    }

    [Fact]
    public void ShooterDestroysCriminalsAndLosesHealthOnTraffic()
    {
        Play play = new Play("shooter");
        play.Run("set TrafficGenerator vehiclesCount 1", "wait 0.5", "call PoliceGameController OnGameStart");
        // With no weapon upgrade stored, the selected damage equals the initial weapon level.
        Assert.Equal(VehicleInfo.INIT_WEAPON_LEVEL, CriminalDamageController.SELECTED_WEAPON_DAMAGE_VALUE);

        TrafficVehicleController criminal = play.PutAhead(15);
        criminal.GetComponent<CriminalController>().SetCriminal(true);
        // Firing for 0.1 s at a criminal 15 ahead takes three hits of that damage off its 100
        // health. After 0.3 s more it must be gone, with a 400 bonus.
        play.Run("set TrafficGenerator vehiclesCount 0", "set UIShooterController IsFiring true", "wait 0.1");
        Assert.Equal(100 - 3 * VehicleInfo.INIT_WEAPON_LEVEL, criminal.GetComponent<CriminalDamageController>().health);
        play.Run("wait 0.3");
        Assert.False(criminal.gameObject.activeSelf, play.log.ToString());
        Assert.Equal(400, play.Get<ScoreController>().bonusScore);

        play.Run("set UIShooterController IsFiring false", "set TrafficGenerator vehiclesCount 1", "wait 0.1");
        play.PutAhead(5).GetComponent<CriminalController>().SetCriminal(false);
        // With a non-criminal at 5 ahead and half a second of fire, the player's health must fall
        // to 100 - 2 * 15 = 70, as the health bar shows. Firing for 2.5 s more ends the game with
        // the car PAUSED.
        play.Run("set UIShooterController IsFiring true", "wait 0.5", "set UIShooterController IsFiring false", "wait 0.1");
        Assert.Equal(100 - 2 * 15, play.Car.GetComponent<ShooterController>().health);
        Assert.Contains("healthBar: 70", play.Run("show"));
        play.Run("set UIShooterController IsFiring true", "wait 2.5");
        Assert.Equal(CarController.State.PAUSED, play.Car.state);
        Assert.Contains("lblGameOverTitle: Crashed", play.Run("show"));
    }

    [Fact]
    public void PauseResumeAndQuitToTheMenu()
    {
        Play play = new Play("race");
        // Escape pauses the race: a second later the car has not moved, its state is PAUSED and
        // the music has stopped.
        play.Run("wait 0.1", "tap", "wait 0.5", "key Escape");
        float z = play.Car.transform.position.z;
        Assert.Contains("lblPaused: PAUSED", play.Run("wait 1", "show"));
        Assert.Equal(z, play.Car.transform.position.z);
        Assert.Equal(CarController.State.PAUSED, play.Car.state);
        Assert.False(play.Get<InGameMusicController>().audio.isPlaying);

        // Resume must move the car and the music again. The pause button sets timeScale to 0, and
        // quitting must put it back to 1, since deltaTime is scaled by it and the next scene would
        // stand still.
        play.Run("call UIController OnResumeClicked", "wait 0.5");
        Assert.True(play.Car.transform.position.z > z);
        Assert.True(play.Get<InGameMusicController>().audio.isPlaying);
        play.Run("call UIController OnPauseClicked");
        Assert.Equal(0, Time.timeScale);
        play.Run("call UIController OnQuitClicked", "wait 0.1");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(1, Time.timeScale);

        // With music off in the prefs, level 2 has no InGameMusicController, and the game's own
        // music source does not play.
        PrefsHelper.SetMusicOn(false);
        Host.LoadLevel(2);
        play.Run("wait 0.1", "tap", "wait 0.1");
        Assert.Null(play.Get<InGameMusicController>());
        Assert.False(GameObject.Find("game").GetComponent<GameController>().musicController.audio.isPlaying);
    }

    [Fact]
    public void StoredUpgradesRaiseSpeedBrakesAndDamage()
    {
        Play play = new Play("shooter");
        // Upgrade levels are written straight to PlayerPrefs, and level 2 is rebuilt so that the
        // car reads them. Speed level 2 gives maxSpeed 36, brakes level 1 gives -12, and weapon
        // level 3 adds 18 to the damage.
        PlayerPrefs.SetInt("vehicle_interceptor_SPEED", 2);
        PlayerPrefs.SetInt("vehicle_interceptor_BRAKES", 1);
        PlayerPrefs.SetInt("vehicle_interceptor_WEAPON", 3);
        Host.LoadLevel(2);
        play.Run("wait 0.1");
        Assert.Equal(36, play.Car.maxSpeed);
        Assert.Equal(-12, play.Car.GetBrakeDeceleration());
        Assert.Equal(VehicleInfo.INIT_WEAPON_LEVEL + 18, CriminalDamageController.SELECTED_WEAPON_DAMAGE_VALUE);
    }

    [Fact]
    public void LeaderboardCallsReachTheAndroidSide()
    {
        Play play = new Play("race", 0);
        // Each NativeHandler call must reach the Android class once, in this order, with its
        // arguments joined by ", " as the logging does.
        NativeHandler.signIn();
        NativeHandler.submitScore(42, "top_cops");
        NativeHandler.showLeaderboard("top_cops");
        NativeHandler.signOut();
        string calls = "AndroidJavaClass com.ixmelix.unity.NativeHandler.";
        Assert.Contains(calls + "signIn()\n" + calls + "submitScore(42, top_cops)\n" + calls + "showLeaderboard(top_cops)\n" + calls + "signOut()", play.log.ToString());
    }
}
