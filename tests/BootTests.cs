/*
 * Boots the game from the Loading scene and checks what start-up leaves behind: the loaded menu,
 * the benchmark's log, the settings fetched from the server, a single engine object in charge, and
 * reset progress after a game version upgrade.
 */
using UnityEngine;
using Xunit;

public class BootTests : EngineTest
{
    [Fact]
    public void BootsThroughBenchmarkAndServerSettingsIntoTheMenu()
    {
        Boot();
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.True(Logged("cubes created."));
        // Assert.Single fails on zero "Restart" lines as well as on two, so the boot must log it
        // exactly once.
        Assert.Single(log, line => line == "Restart");
        Assert.Equal("2", GameEngine.GetSettingBlock("Game Settings Version"));
        Assert.Equal(2, PlayerPrefs.GetInt("Server Settings Version"));
        Assert.NotNull(GameObject.Find("GameEngine"));
    }

    [Fact]
    public void SecondEngineLeavesTheFirstInCharge()
    {
        Boot();
        GameObject engine = GameEngine.ThisGameObject;
        new GameObject("Engine").AddComponent<GameEngine>();
        Do("step");
        Assert.Same(engine, GameEngine.ThisGameObject);
    }

    [Fact]
    public void UpgradedGameVersionWipesProgress()
    {
        PlayerPrefs.SetString("Game Version", "0.9");
        PlayerPrefs.SetInt("Coins", 12345);
        Boot(seconds: 10f);
        Assert.True(Logged("Game version has changed due to upgrade."));
        Assert.Equal("1.0", PlayerPrefs.GetString("Game Version"));
        Assert.Equal(500, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void ServerNoticeIsShownOnceAcrossFetches()
    {
        Boot();
        Assert.Single(log, line => line.Contains("ClientMessage:Viewed:1"));
        int fetches = log.FindAll(line => line == "Succeeded downloading levelpack.").Count;
        // Pausing and resuming fetches the level pack one more time, yet notice 1 must not be
        // shown again, and its Message1 flag must stay 1.
        Do("pause", "resume", "wait 5");
        Assert.Equal(fetches + 1, log.FindAll(line => line == "Succeeded downloading levelpack.").Count);
        Assert.Single(log, line => line.Contains("ClientMessage:Viewed:1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Message1"));
    }
}
