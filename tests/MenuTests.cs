/*
 * Plays the menu scene's spending and reward flows after Boot. The showroom and workshop spend
 * T-Bucks, settings save volumes and reset progress, free offers and store packs add T-Bucks, and
 * level packs download bundles into persistentDataPath. Each test taps buttons by scene path
 * through Do and then reads the balance label, the ClientInteraction dialog, PlayerPrefs or files
 * on disk. Some tests set PlayerPrefs or static fields before or after Boot to fix a balance, a
 * server address or a busy download.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// The menu's jobs, driven as a person taps them in the player.
public class MenuTests : EngineTest
{
    /// <summary>
    /// Reads the home screen's balance label, such as "T-Bucks: 500".
    /// </summary>
    static string Balance() { return Label("UIRoot/Home/TBucks"); }

    [Fact]
    public void ShowroomBuysTheNextLockedVehicleWithTBucks()
    {
        Boot();
        Do("tap Home/NextVehicleButton", "wait 3");
        // The vehicle after the default one is the Pickup, which is still locked before buying.
        Assert.Contains("Pickup    [Locked]", Label("UIRoot/Home/SpecsSlider/VehicleSpecsPanel/VehicleSpecsLabel"));
        Do("tap Home/BuyButton", "wait 3");
        Assert.Equal("T-Bucks: 100", Balance());
        Assert.Contains("Pickup    [Available]", Label("UIRoot/Home/SpecsSlider/VehicleSpecsPanel/VehicleSpecsLabel"));
    }

    [Fact]
    public void BalanceLabelKeepsItsPlaceWhenItShakesOrCountsUp()
    {
        Boot();
        // The label is found through Commands so the test can move its transform directly.
        Transform label = Commands.Find("UIRoot/Home/TBucks").transform;
        label.parent.parent.localScale = new Vector3(0.5f, 0.5f, 1f);   // UIRoot, as NGUI's fits the UI to the screen
        // This is a known place the label must return to after every animation.
        Vector3 place = label.localPosition = new Vector3(-300f, 200f, 0f);
        Do("tap Home/NextVehicleButton", "wait 3", "tap Home/BuyButton", "wait 3");
        // The buy animation must leave the label exactly where it was placed.
        Assert.Equal(place, label.localPosition);
        Do("tap Home/FreeTBucksButton", "wait 4");
        // The place is set again after the FreeTBucks panel opens, so the last check covers only
        // the rate reward's count-up.
        label.localPosition = place;
        Do("tap FreeTBucks/RateButton", "wait 3");
        // The same purchase leaves 100 in the showroom test, so 350 here means the rate reward
        // added 250.
        Assert.Equal("T-Bucks: 350", Balance());
        Assert.Equal(place, label.localPosition);
    }

    [Fact]
    public void TooFewTBucksOffersTheStoreAndKeepsTheVehicleLocked()
    {
        Boot();
        // The previous vehicle, the Racer, costs more than the balance on hand.
        Do("tap Home/PreviousVehicleButton", "wait 3", "tap Home/BuyButton", "wait 1");
        Assert.Equal("T-Bucks: 500", Balance());
        // A ClientInteraction message opens in place of the purchase.
        Assert.True(ClientInteraction.Instance.ClientMessageRoot.activeInHierarchy);
        Assert.Contains("Racer    [Locked]", Label("UIRoot/Home/SpecsSlider/VehicleSpecsPanel/VehicleSpecsLabel"));
        LevelLoadFade.FadeAndLoadLevel("Menu", Color.black, 1f);
        Do("wait 15");
        // After the menu reloads, the locked Racer must not be stored as the active vehicle, so
        // index 0 stays selected.
        Assert.Equal(0, PlayerPrefs.GetInt("LastActiveVehicle"));
    }

    [Fact]
    public void WorkshopBuysAndSelectsAnEngine()
    {
        Boot();
        // Opens the workshop's engine list and buys Item2.
        Do("tap Home/UpgradeButton", "wait 4", "tap UpgradeMenuWidgets/Engine", "wait 1", "tap UpgradeMenuEngine/Item2", "wait 4");
        Assert.Equal("T-Bucks: 350", Balance());
        // The bought engine must become the selected one.
        Assert.Contains("Current", Label("UpgradeMenuEngine/Item2/Select"));
    }

    [Fact]
    public void SettingsSlidersSaveVolumesAndResetWipesProgress()
    {
        Boot();
        // Two left-arrow keys on the music slider lower the saved volume.
        Do("tap Home/SettingsButton", "wait 2", "send Settings/MusicSlider OnKey LeftArrow", "send Settings/MusicSlider OnKey LeftArrow");
        // The value is compared to three decimal places, since the saved float may not be exact.
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("MusicVolume"), 3);
        // Buys a vehicle, then resets through the settings confirm dialog and waits for the menu
        // to reload.
        Do("tap Home/NextVehicleButton", "wait 3", "tap Home/BuyButton", "wait 1", "tap Home/SettingsButton", "wait 2",
           "tap Settings/ResetButton", "tap ClientAcceptButton", "wait 40");
        Assert.Equal("Menu", Application.loadedLevelName);
        // The reset must wipe the purchase and bring the balance back to 500.
        Assert.Equal("T-Bucks: 500", Balance());
    }

    [Fact]
    public void FacebookSignInRewardsOnce()
    {
        Boot();
        Do("tap Home/FreeTBucksButton", "wait 2", "tap FreeTBucks/FacebookFreeButton", "wait 3");
        Assert.Equal("T-Bucks: 750", Balance());
        // A second tap must not pay the reward again.
        Do("tap FreeTBucks/FacebookFreeButton", "wait 3");
        Assert.Equal("T-Bucks: 750", Balance());
    }

    [Fact]
    public void StorePackAddsItsTBucksOnlyWhenPaid()
    {
        Boot();
        Do("tap Home/GetMoreButton", "wait 3", "tap GetTbucksMenu/StoreKitProducts/TBucks1000", "wait 2");
        // An unpaid purchase adds nothing and shows the failure title.
        Assert.Equal("T-Bucks: 500", Balance());
        Assert.Equal("Purchase not completed", ClientInteraction.Instance.TitleLabel.text);
        StoreKit.PurchasesPaid = true;   // test code only: the stand-in answers unpaid
        // The dialog is dismissed first, then the paid 3000 pack raises 500 to 3500.
        Do("tap ClientAcceptButton", "tap GetTbucksMenu/StoreKitProducts/TBucks3000", "wait 2");
        Assert.Equal("T-Bucks: 3500", Balance());
    }

    [Fact]
    public void NewsletterSignUpReachesTheMailingListAndRewards()
    {
        Boot();
        // Submitting before any field is filled must be refused with a message.
        Do("tap Home/FreeTBucksButton", "wait 2", "tap FreeTBucks/NewsletterFreeButton", "wait 1", "tap InputSubmitButton", "wait 3");
        Assert.True(ClientInteraction.Instance.ClientMessageRoot.activeInHierarchy);
        Assert.Equal("Invalid email address", ClientInteraction.Instance.MessageLabel.text);
        Do("tap ClientCancelButton");
        // Fills the name and email fields through OnInput before submitting.
        Do("tap Home/FreeTBucksButton", "wait 2", "tap FreeTBucks/NewsletterFreeButton", "wait 1",
           "send InputField1 OnInput Tom", "send InputField2 OnInput tom@example.com", "tap InputSubmitButton", "wait 3");
        Assert.True(Logged("Success"));
        Assert.Equal("T-Bucks: 700", Balance());
    }

    [Fact]
    public void PackOneDownloadsItsLevelsAndPackTwoIsBoughtWithTBucks()
    {
        // These are set before Boot so the menu starts with 1200 T-Bucks and CoinsSetUp already
        // marked.
        PlayerPrefs.SetInt("Coins", 1200);
        PlayerPrefs.SetInt("CoinsSetUp", 1);
        Boot();
        // Adds a third row after the second pack's row in the pack list, changed only after Boot.
        NewLevelPack.LevelPacks = NewLevelPack.LevelPacks.Replace("2,1000,11\n", "2,1000,11\n3,1000,21\n");
        Do("tap Home/StartButton", "wait 3", "tap LevelPack1Button(Clone)", "wait 1", "tap ClientAcceptButton", "wait 5");
        // Pack one's download must write its bundles, Level10 among them, into persistentDataPath.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "IPhonePlayer_Level10.unity3d")));
        Do("tap NewLevelPackButton(Clone)", "wait 1", "tap ClientAcceptButton", "wait 20");
        // Buying pack two must lower the balance from 1200 to 200.
        Assert.Equal("T-Bucks: 200", Balance());
        // Level11's bundle file holds the text Level11, trimmed of any trailing whitespace.
        Assert.Equal("Level11", File.ReadAllText(Path.Combine(Application.persistentDataPath, "IPhonePlayer_Level11.unity3d")).Trim());
    }

    [Fact]
    public void UnreachableServerShowsTheDownloadErrorDialog()
    {
        Boot();
        // Changes the server address stored in GameSettings to a different host, which this test
        // expects to be unreachable.
        PlayerPrefs.SetString("GameSettings", PlayerPrefs.GetString("GameSettings").Replace("http://127.0.0.1/", "http://127.0.0.2/"));
        Do("tap Home/StartButton", "wait 3", "tap LevelPack1Button(Clone)", "wait 1", "tap ClientAcceptButton", "wait 2");
        Assert.Equal("Download error", ClientInteraction.Instance.TitleLabel.text);
        Assert.Equal("Are you connected to the internet?", ClientInteraction.Instance.MessageLabel.text);
        // The failed download must leave no Level1 bundle on disk.
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "IPhonePlayer_Level1.unity3d")));
    }

    [Fact]
    public void CancelWhileAnotherLevelDownloadsEndsTheWait()
    {
        Boot();
        LoadLevelPack.busyDownloading = true;   // test code only: another level's download holds the slot
        Do("tap Home/StartButton", "wait 3", "tap LevelPack1Button(Clone)", "wait 1", "tap ClientAcceptButton", "wait 2");
        // While the slot is taken, the pack waits behind a Please Wait dialog.
        Assert.Equal("Please Wait", ClientInteraction.Instance.TitleLabel.text);
        Do("tap ClientCancelButton", "wait 2");
        // The slot is freed only after the cancel, to show that the cancelled wait does not resume
        // and download.
        LoadLevelPack.busyDownloading = false;
        Do("wait 5");
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "IPhonePlayer_Level1.unity3d")));
    }
}
