/*
 * Checks how the game answers to the device: the not-capable message, a slow benchmark, memory
 * warnings and the level's quality stages. The frame rate comes from EngineHost.BaseFrameTime and
 * FrameTimePerRenderer, the cost of each frame and of each renderer, which EngineTest's Dispose
 * puts back after every test.
 */
using UnityEngine;
using Xunit;

public class DeviceTests : EngineTest
{
    [Fact]
    public void DeviceNotCapableExitQuitsAndContinueStays()
    {
        Boot();
        ClientInteraction.DisplayDeviceNotCapable();
        Assert.Equal("Device not capable", ClientInteraction.Instance.TitleLabel.text);
        // Accept is the continue choice: it closes the message and requests no quit. Cancel is the
        // exit choice and sets QuitRequested.
        Commands.Run("tap ClientAcceptButton");
        Assert.False(Application.QuitRequested);
        Assert.False(ClientInteraction.Instance.ClientMessageRoot.activeSelf);
        ClientInteraction.DisplayDeviceNotCapable();
        Commands.Run("tap ClientCancelButton");
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void SlowDeviceEndsTheBenchmarkAndGoesOnToTheMenu()
    {
        // At a 13 fps base the benchmark stops early, yet the boot must still log its cubes and
        // reach the menu.
        EngineHost.BaseFrameTime = 1f / 13f;
        Boot();
        Assert.True(Logged("cubes created."));
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void MemoryWarningsAreCountedOnceEach()
    {
        Boot();
        // Only the first low-memory warning is counted, so the second must not log another
        // "MemoryWarning:1:" line.
        Commands.Run("send GameEngine ReceivedMemoryWarning low");
        Assert.Equal("FirstMemoryWarningReceived", PlayerPrefs.GetString("MemoryWarningStatus"));
        Assert.True(Logged("MemoryWarning:1:Menu"));
        Commands.Run("send GameEngine ReceivedMemoryWarning low");
        Assert.Single(log, line => line.Contains("MemoryWarning:1:"));
    }

    [Fact]
    public void LevelQualityFollowsTheFrameRate()
    {
        StartLevelOne();
        // At 12 fps the level must drop terrain detail distance to 40 and raise pixel error to 50.
        // At 60 fps, with renderers costing nothing, it must return to 80 and 5.
        EngineHost.BaseFrameTime = 1f / 12f;
        Do("wait 20");
        Assert.Equal(40f, Terrain.activeTerrain.detailObjectDistance);
        Assert.Equal(50f, Terrain.activeTerrain.heightmapPixelError);
        EngineHost.BaseFrameTime = 1f / 60f;
        EngineHost.FrameTimePerRenderer = 0f;
        Do("wait 20");
        Assert.Equal(80f, Terrain.activeTerrain.detailObjectDistance);
        Assert.Equal(5f, Terrain.activeTerrain.heightmapPixelError);
    }

    [Fact]
    public void QualityStagesKeepToTheirFlagsAndGoOneStepPastShadows()
    {
        StartLevelOne();
        // Steps until the fade has loaded Level 2, so that the lamp, the shafts and the flag below
        // belong to the new scene.
        LevelLoadFade.FadeAndLoadLevel("Level2", Color.black, 1f);
        while (Application.loadedLevelName != "Level2") EngineHost.Step();
        new GameObject("Lamp", typeof(Light)).light.shadows = LightShadows.Hard;
        SunShafts shafts = Camera.main.gameObject.AddComponent<SunShafts>();
        Optimization optimization = GameObject.Find("Optimization").GetComponent<Optimization>();
        // With the SunShafts flag off, 40 fps must settle the stages at DetailDistance1. At 60 fps
        // the added shafts must end disabled with zero intensity, even with a hard-shadowed lamp
        // in the scene.
        optimization.SunShafts = false;
        EngineHost.BaseFrameTime = 1f / 40f;
        EngineHost.FrameTimePerRenderer = 0f;
        Do("wait 20");
        Assert.Equal(Optimization.enumCurrentOptimization.DetailDistance1, optimization.currentOptimization);
        EngineHost.BaseFrameTime = 1f / 60f;
        Do("wait 20");
        Assert.False(shafts.enabled);
        Assert.Equal(0f, shafts.sunShaftIntensity);
    }
}
