/*
 * Drives the booted game through its advert, billboard and rating flows with EngineTest's scripted
 * commands (taps, waits, tilts), then checks the log, the UI labels and PlayerPrefs. Several tests
 * change a setting by editing the GameSettings preference, a text where each block is a "#Name
 * Start#" line followed by its value line. string.Replace changes nothing when the exact header
 * and old value are absent, so such a test then fails at a later assert and not at the edit.
 */
using UnityEngine;
using Xunit;

/// The ad broker, billboard campaigns and the rating prompt (jobs 9, 15 and 16).
public class AdvertisingTests : EngineTest
{
    /// <summary>
    /// An advert is watched from the FreeTBucks screen; the log names the network that showed it,
    /// and the T-Bucks label must then read the paid total. The rate button's store link is read
    /// from the OpenURL log line.
    /// </summary>
    [Fact]
    public void RewardedVideoGoesToTheHighestPriorityNetworkAndPays()
    {
        Boot();
        Do("tap Home/FreeTBucksButton", "wait 2", "tap FreeTBucks/ViewAdvertButton", "wait 5");
        Assert.True(Logged("Ad shown: AdColony"));
        Assert.Equal("T-Bucks: 550", Label("UIRoot/Home/TBucks"));
        Assert.False(Advertising.ShowingAdvert);
        Do("tap FreeTBucks/RateButton", "wait 1");
        Assert.True(Logged("OpenURL: http://127.0.0.1/app/id100000001"));
    }

    /// <summary>
    /// The first fade, with the interval start lowered from 3 to 0, must show only the Unity Ads
    /// picture zone. Once TotalNumberOfLevelSessions is set to 3, the next fade must show the
    /// AdColony video.
    /// </summary>
    [Fact]
    public void FadesShowVideoAdvertsOnlyAfterTheFirstLevels()
    {
        Boot();
        PlayerPrefs.SetString("GameSettings", PlayerPrefs.GetString("GameSettings").Replace("#Video Advert Interval Start#\n3", "#Video Advert Interval Start#\n0"));
        LevelLoadFade.FadeAndLoadLevel("Menu", Color.black, 1f);
        Do("wait 15");
        Assert.True(Logged("Ad shown: Unity Ads (zone pictureZone)"));
        Assert.False(Logged("Ad shown: AdColony"));
        PlayerPrefs.SetInt("TotalNumberOfLevelSessions", 3);
        LevelLoadFade.FadeAndLoadLevel("Menu", Color.black, 1f);
        Do("wait 15");
        Assert.True(Logged("Ad shown: AdColony"));
    }

    /// <summary>
    /// The billboard's texture must be set, and accepting its message opens the campaign site. The
    /// fallback URL is then changed to another address, and after a trip through Level 6 back to
    /// Level 1 the last "Open URL:" line must still be the campaign's site. FindLast gives null
    /// when no such line was logged, which also fails.
    /// </summary>
    [Fact]
    public void BillboardShowsTheCampaignAndOpensItsSite()
    {
        StartLevelOne();
        Material billboard = GameObject.Find("Billboard").renderer.material;
        Assert.NotNull(billboard.mainTexture);
        Do("tap Billboard", "step");
        Assert.Equal("HillClimbGear billboard tapped.", ClientInteraction.Instance.TitleLabel.text);
        Do("tap ClientAcceptButton");
        Assert.True(Logged("OpenURL: http://127.0.0.1/"));
        PlayerPrefs.SetString("GameSettings", PlayerPrefs.GetString("GameSettings").Replace("Fallback URL Start#\nhttp://127.0.0.1/", "Fallback URL Start#\nhttp://127.0.0.1/fallback/"));
        LevelLoadFade.FadeAndLoadLevel("Level6", Color.black, 1f);
        Do("wait 20");
        LevelLoadFade.FadeAndLoadLevel("Level1", Color.black, 1f);
        Do("wait 30", "tap Billboard", "step", "tap ClientAcceptButton");
        Assert.Equal("Open URL:http://127.0.0.1/", log.FindLast(line => line.StartsWith("Open URL:")));
    }

    /// <summary>
    /// Cancelling the rating prompt leads to a thank-you message, and cancelling that must set both
    /// flags, the general one and the one for Level 3; the keys must be spelt exactly as the game
    /// spells them.
    /// </summary>
    [Fact]
    public void LevelThreeAsksForARatingOnce()
    {
        StartLevelOne();
        LevelLoadFade.FadeAndLoadLevel("Level3", Color.black, 1f);
        Do("wait 20");
        Assert.Equal("How are we doing?", ClientInteraction.Instance.TitleLabel.text);
        Do("tap ClientCancelButton", "step");
        Assert.Equal("Thank you!", ClientInteraction.Instance.TitleLabel.text);
        Do("tap ClientCancelButton");
        Assert.Equal(1, PlayerPrefs.GetInt("Allready Rated App"));
        Assert.Equal(1, PlayerPrefs.GetInt("Allready Asked For Rating3"));
    }

    /// <summary>
    /// With cheats enabled, accepting the Level 3 prompt opens the input box, and submitting it
    /// shows the thank-you message. The box's parent is then scaled to 0.5 and the device tilted.
    /// The box, now titled Cheat Code, is submitted with its prompt untouched and must stay open at
    /// its exact local position.
    /// </summary>
    [Fact]
    public void AnInputBoxLeftAtItsPromptShakesInPlaceEvenAfterASentSuggestion()
    {
        StartLevelOne();
        PlayerPrefs.SetString("GameSettings", PlayerPrefs.GetString("GameSettings").Replace("#Enable Cheats Start#\nno", "#Enable Cheats Start#\nyes"));
        LevelLoadFade.FadeAndLoadLevel("Level3", Color.black, 1f);
        Do("wait 20", "tap ClientAcceptButton", "step", "tap InputSubmitButton", "step");
        Assert.Equal("Thank you!", ClientInteraction.Instance.TitleLabel.text);
        Transform box = ClientInteraction.Instance.InputBoxRoot.transform;
        box.parent.localScale = new Vector3(0.5f, 0.5f, 1f);   // its UIRoot, as NGUI's fits the UI to the screen
        Do("tap ClientCancelButton", "tilt 2 0 0", "step", "tilt 0 0 0", "tap InputSubmitButton", "wait 1");
        Assert.Equal("Cheat Code", ClientInteraction.Instance.InputBoxTitle.text);
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal(new Vector3(-18.62109f, 304.7754f, 0f), box.localPosition);
    }
}
