/*
 * Handles the level-pack button. A press shows a confirmation message whose callback either buys
 * the next pack with coins or, before pack 1 exists, unlocks pack 1 for free; declining returns to
 * level select. After a purchase, the new pack's first level is fetched only if the previous
 * pack's last level, at its listed version, is already marked downloaded. DownloadCompleted then
 * closes the message and goes home.
 */
using UnityEngine;
using System;
using System.Text;

public class NewLevelPackButtonPressed : MonoBehaviour {

    // Use this for initialization
    private int price;
    void Start () {
        // Cached once at Start, so NewLevelPack must already have loaded the pack info, and later
        // price changes are not seen.
        price = NewLevelPack.Instance.LevelPackPrice;
	}



    void NewLevelPackPurchase(bool Accepted)
    {
        if (Accepted)
        {
            // Unlocking happens only when Coins.Purchase reports success; otherwise nothing
            // changes.
            if (Coins.Purchase(price) == true)
            {
                GA.API.Design.NewEvent("UpgradePurchases:Levels:" + PlayerPrefs.GetInt("LatestLevelpackPurchased"));
                NewLevelPack.Instance.ActivateLevelPackPurchase();
                Menu.Instance.HomeButtonPressedFromLevelSelect();
                Menu.Instance.ResetLevelSelectScrollbar();
                Debug.Log("Downloading LevelPack:" + PlayerPrefs.GetInt("LevelpackPurchased"));
                PlayerPrefs.SetInt("LatestLevelpackPurchased", PlayerPrefs.GetInt("LevelpackPurchased"));
                // This assumes ten levels per pack: pack 3 starts at level 21, and level 20, the
                // last of pack 2, is looked up in "Level Pack2".
                int _LevelNumber = ((PlayerPrefs.GetInt("LatestLevelpackPurchased") - 1) * 10) + 1;
               string _LevelVersion = GameEngine.GetSettingField("Level Pack" + (PlayerPrefs.GetInt("LatestLevelpackPurchased") - 1).ToString(), (_LevelNumber - 1).ToString(), "Version",PlayerPrefs.GetString("LevelPackSettings"));
                if (_LevelVersion == "Not Found")
                    Debug.LogError("Couldn't find Level Pack" + PlayerPrefs.GetInt("LatestLevelpackPurchased").ToString() + "-Level:" + (_LevelNumber - 1).ToString() + " Version in levelpack settings");
                // The download flag combines level and version, for example "LevelDownloaded20-"
                // plus that version. Only when it equals 1 is the new first level requested.
                if (PlayerPrefs.GetInt("LevelDownloaded" + (_LevelNumber - 1) + "-" + _LevelVersion) == 1)
                {
                    Debug.Log("LevelDownloaded" + (_LevelNumber - 1) + "-" + _LevelVersion + "===============================================================" + "Previous Version already downloaded, get level" + _LevelNumber);
                    string _Version = GameEngine.GetSettingField("Level Pack" + PlayerPrefs.GetInt("LatestLevelpackPurchased").ToString(), _LevelNumber.ToString(), "Version", PlayerPrefs.GetString("LevelPackSettings"));
                    LoadLevelPack.LoadLevelFromCacheOrDownload(_LevelNumber, DownloadCompleted, false, true);
                }
            }
        }
        if (!Accepted)
        {
            Menu.Instance.BringInLevelSelect();
        }

    }

    void DownloadLevelPack1(bool Accepted)
    {
        if (Accepted)
        {
            Menu.Instance.HomeButtonPressedFromLevelSelect();
            // The flag is set before the rebuild, so InstantiateNewLevels draws the level list
            // instead of the download button. Level 1 is then fetched.
            PlayerPrefs.SetInt("LevelPackOneLoaded", 1);
            NewLevelPack.Instance.DestroyOldLevels();
            NewLevelPack.Instance.InstantiateNewLevels();
            Menu.Instance.ResetLevelSelectScrollbar();
            PlayerPrefs.SetInt("LatestLevelpackPurchased", 1);
            Debug.Log("DownLoading Level Pack 1");
            int i = 1;
            string _levelversion = GameEngine.GetSettingField("Level Pack1", i.ToString(), "Version", PlayerPrefs.GetString("LevelPackSettings"));
            LoadLevelPack.LoadLevelFromCacheOrDownload(i, DownloadCompleted, false, true);
        }
        if (!Accepted)
        {
            Menu.Instance.BringInLevelSelect();
        }

    }

    /// <summary>
    /// The callback's bool argument is ignored; any completion closes the message and returns home.
    /// </summary>
    void DownloadCompleted(bool Something)
    {
        ClientInteraction.Instance.CancelClientMessage();
        Menu.Instance.HomeButtonPressedFromLevelSelect();
      }

    void BuyNewLevelPackPressed()
    {
        // Before pack 1 has been loaded, the button offers the free download instead of a
        // purchase.
        if (PlayerPrefs.GetInt("LevelPackOneLoaded") != 0)
        {
            Menu.Instance.TakeOutLevelselect();
            ClientInteraction.Instance.DisplayClientMessage("New level pack", "Would you like to purchase a new level pack for\r\n"+price+" T-Bucks", false, true, "Cancel", "Purchase", NewLevelPackPurchase, true);

        }
        else
        {
            Menu.Instance.TakeOutLevelselect();
            ClientInteraction.Instance.DisplayClientMessage("Level pack 1","This pack is free with 10 great levels to get you started!\r\nTap the download button to get it..", false,true,"Cancel","Download",DownloadLevelPack1,true);
        }
      
    }

    void Update () {
    }
}
