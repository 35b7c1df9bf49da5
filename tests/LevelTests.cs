/*
 * Drives Level 1 and the DalraRix menu through the EngineTest helpers. StartLevelOne or Boot opens
 * a scene, and Do then runs typed commands in order: taps, key changes, triggers and waits. The
 * asserts read HUD labels, the loaded scene name, saved PlayerPrefs and the log. Each test plays
 * one path (driving, pausing, finishing, crashing or reaching the last level), so every command
 * depends on the ones run before it.
 */
using UnityEngine;
using Xunit;

/// Playing a level (job 13) and what hangs on it: the fade between scenes, the interstitial ad,
/// the unlocked next level (jobs 10 and 15).
public class LevelTests : EngineTest
{
    /// <summary>
    /// Turns a HUD time label of the form "Time: m:ss:cc" into seconds, with the last part counted
    /// as hundredths: "Time: 1:10:50" gives 60 + 10 + 50/100 = 70.5. A label with fewer than three
    /// parts throws IndexOutOfRangeException, and a non-numeric part makes int.Parse throw.
    /// </summary>
    static float Seconds(string timeLabel)
    {
        string[] parts = timeLabel.Replace("Time: ", "").Split(':');
        return int.Parse(parts[0]) * 60 + int.Parse(parts[1]) + int.Parse(parts[2]) / 100f;
    }

    [Fact]
    public void VehicleSpawnsAtTheStartAndDrivesThroughTheGears()
    {
        StartLevelOne();
        Assert.Equal("Level1", Application.loadedLevelName);
        GameObject car = GameObject.Find("Jeep(Clone)");
        // The main camera's follow script must target the spawned Jeep's own CameraTarget child,
        // the same Transform instance.
        Assert.Same(Camera.main.GetComponent<SmoothFollowVehicle>().target, car.transform.Find("CameraTarget"));
        Vector3 start = car.transform.position;
        Do("key up 1", "wait 6");
        // Six seconds of driving must carry the car more than 20 units from its spawn point.
        Assert.True(Vector3.Distance(start, car.transform.position) > 20f);
        Assert.Contains("Speed: ", Label("HUD/Top/Dashboard"));
        Assert.Equal("2", Label("HUD/Bottom/Gear"));
        Assert.True(Seconds(Label("HUD/Top/Time")) > 3f);
        Do("key up 0", "key down 1", "wait 8", "key down 0", "step", "key down 1", "wait 2", "key down 0", "step");
        // After the alternating key commands and a final step, the engine's accelerator must be
        // back at zero.
        Assert.Equal(0f, car.GetComponent<VehicleEngine>().accelerator);
    }

    [Fact]
    public void PauseStopsTheClockUntilResumed()
    {
        StartLevelOne();
        Do("key up 1", "wait 3", "tap HUD/Top/Pause", "key up 0", "wait 1");
        string paused = Label("HUD/Top/Time");
        Do("wait 3");
        // Three seconds spent paused must leave the time label text unchanged.
        Assert.Equal(paused, Label("HUD/Top/Time"));
        Do("tap HUD/LevelControl/Resume", "step", "key up 1", "wait 2");
        // The times are compared through Seconds rather than as text, because the label strings do
        // not sort by time.
        Assert.True(Seconds(Label("HUD/Top/Time")) > Seconds(paused));
    }

    [Fact]
    public void FinishingAwardsStarsUnlocksLevelTwoAndFadesBackToTheMenu()
    {
        StartLevelOne();
        Do("key up 1", "wait 3", "trigger GoldCoin Jeep(Clone)", "trigger EndCollider Jeep(Clone)", "wait 5");
        Assert.Equal("T-Bucks: 510", Label("HUD/Top/Coins"));
        Assert.True(PlayerPrefs.GetInt("Level1Star1") == 1);
        Assert.Equal(1, PlayerPrefs.GetInt("Level2Active"));
        Assert.True(Logged("Ad shown:"));
        Do("tap HUD/LevelControl/Quit", "wait 15");
        Assert.Equal("Menu", Application.loadedLevelName);
        // After quitting to the menu, Level 2 is opened from the level list and run to its
        // FinalStopTrigger.
        Do("tap Home/StartButton", "wait 3", "tap LevelEnabledItem(Clone)#2", "wait 8", "trigger FinalStopTrigger Jeep(Clone)", "wait 25");
        // The label spans three lines joined by CRLF, and 1:10:00 is 70 s in the format Seconds
        // reads.
        Assert.Equal("Beat\r\nTime\r\n1:10:00", Label("HUD/Top/TimeToBeat"));
    }

    [Fact]
    public void FallingOffTheCliffIsGameOverAndRetryReloadsTheLevel()
    {
        StartLevelOne();
        Do("key up 1", "wait 3", "trigger Cliff/Drop Jeep(Clone)", "wait 6");
        // Going over the drop must log the removal of all four wheels.
        Assert.True(Logged("WheelsToRemove: 4"));
        Assert.Equal(4007.906f, GameObject.Find("HUD/GameFailedHeading").transform.localPosition.y);
        Assert.Equal(2998.64f, GameObject.Find("HUD/LevelControl/Retry").transform.localPosition.y);
        Assert.Contains("Speed: 0 mph", Label("HUD/Top/Dashboard"));
        // Retry must reload Level 1 and spawn a new Jeep clone.
        Do("tap HUD/LevelControl/Retry", "wait 20");
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("Jeep(Clone)"));
    }

    [Fact]
    public void DalraRixMenuStartsALevelWithItsOwnHudAndFinish()
    {
        Boot("DalraRix");
        GameObject.Find("CamHintRot1").transform.position = new Vector3(10f, 2f, 0f);   // a view off the home spot
        Do("tap NextMenuButton", "wait 2", "tap PreviousMenuButton", "wait 4");   // the credits hide MainMenu for good
        // Whatever the starting view, the menu camera must end on CamHintRot4 after the next and
        // previous taps.
        Assert.Equal(GameObject.Find("CamHintRot4").transform.position, Camera.main.transform.position);
        Assert.Equal("Level 1", GameObject.Find("UIRoot/LevelSelect/LevelSelectClippedPanel/Grid/LevelEnabledItem(Clone)/LevelName").GetComponent<UILabel>().text);
        Do("tap LevelEnabledItem(Clone)", "wait 30");
        Assert.Equal("Level1", Application.loadedLevelName);
        DALRARIXHud hud = GameObject.Find("UI Root (2D)Hud").GetComponent<DALRARIXHud>();
        Assert.False(hud.LevelCompletedHeading.activeSelf);
        // EndCollider is hit twice, once by the car and once by its crash collider, so that a
        // single finish can be checked to count only once.
        Do("key up 1", "wait 3", "trigger EndCollider Jeep(Clone)", "trigger EndCollider Jeep(Clone)/crashcolliders/CrashCollider", "wait 8");
        Assert.True(hud.LevelCompletedHeading.activeSelf);
        // Exactly one LevelCompleted analytics line may appear despite the two triggers.
        Assert.Single(log.FindAll(line => line.Contains("GA event: LevelCompleted:Level1")));
        Assert.Equal(1, PlayerPrefs.GetInt("Level2Active"));
    }

    [Fact]
    public void DalraRixLastLevelShowsItsStarsOnTheAllLevelsCompletedScreen()
    {
        Boot("DalraRix");
        GoToLevel(10);
        Do("key up 1", "wait 3", "trigger EndCollider Jeep(Clone)", "wait 8");
        // Finishing the tenth level must show the AllLevelsCompleted panel with at least one Star
        // clone inside it.
        Assert.True(GameObject.Find("UI Root (2D)Hud/HUD/LevelControl/AllLevelsCompleted").activeSelf);
        Assert.NotNull(GameObject.Find("UI Root (2D)Hud/HUD/LevelControl/AllLevelsCompleted/Star(Clone)"));
    }
}
