/*
 * Builds the level-select scroll box from Levels.Instance.LevelList and handles unlocking level
 * packs, with progress kept in PlayerPrefs and pack data parsed from the string stored under
 * "LevelPackSettings". GetLevelPackInfo reads the "Level Packs" block of that string, picks the
 * line indexed by the purchased-pack count, and loads that pack's name, price and level block. It
 * then lays out level buttons through InstantiateNewLevels, or shows a single pack-1 download
 * button. ActivateLevelPackPurchase clears the tagged buttons, feeds the loaded pack's levels to
 * Levels and refreshes the info. On start, after packs have been loaded before,
 * CheckForPurchasedLevelPacks replays each purchase to rebuild the list.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;


public class NewLevelPack : MonoBehaviour {

    public static GameObject ThisGameObject;
    public static string LevelPacks;
    private static NewLevelPack instance;

    /// <summary>
    /// Looks up the component lazily on ThisGameObject, which is only assigned in Start, so this
    /// needs Start to have run first.
    /// </summary>
    public static NewLevelPack Instance {
        get {
            if (instance == null) {
                instance = ThisGameObject.GetComponent<NewLevelPack>();
            }
            return instance;
        }
    }

    // public variables
    public UILabel Price;
    public UILabel LevelPackNamelbl;

    //private variables
    private string LevelPackName;
    private int FirstLevelInLevelPack;
    [HideInInspector]
    public int LevelPackPrice;
    public GameObject BackGroundTexture;
    private GameObject Button;
    private GameObject ButtonInActive;
    private string[] LevelPackSettings;
    private int LevelPackActive;
    [HideInInspector]
    public int LevelCount;
    [HideInInspector]
    public int LevelPackCount;
    public bool NewLevelPackButtonActive;
    public GameObject NewLevelPackButton;
    public GameObject LevelPack1Button;
    public bool AssignLevelTexturesActive;
    public bool AssignLevelPackButtons;
    public bool InstantiateOnStart;
    public Texture2D[] LevelTextures;
    public GameObject LevelEnabledItem;
    public GameObject levelDisabledItem;
    public Transform LevelItemPos;
    public Transform InitialLevelItemPos;
    public Transform LevelPackItemPos;
    public Transform InitialLevelPackItemPos;
    public float LevelItemPosDiff;
    public float LevelPackItemPosDiff;
    public GameObject LevelSelectScrollBoxGo;
    public GameObject LevelPackScrollBoxGO;
    public GameObject LevelPackEnabledButton;
    public GameObject StarPrefab;

    [HideInInspector]
    public bool LevelPackLoaded;
    private string LevelPackLevels;
    private bool CheckingForLevels;

    // private instances

    private int LevelpackPurchased;
    private int LevelpacksArrayLength;






    // Use this for initialization
    void Start () {
        // A missing key reads as 0, so this makes the latest purchased pack at least 1.
        if (PlayerPrefs.GetInt("LatestLevelpackPurchased") == 0)
            PlayerPrefs.SetInt("LatestLevelpackPurchased", 1);
        ThisGameObject = gameObject;
        // Cached in a static field; every later GetSettingBlock call parses this copy rather than
        // rereading PlayerPrefs.
        LevelPacks = PlayerPrefs.GetString("LevelPackSettings");
        if (InstantiateOnStart == true)
        {
            // Key 0 means no extra pack was ever loaded, so the next pack's info is read and the
            // list is drawn directly. Otherwise the level list is emptied, reloaded and the
            // purchases are replayed.
            if (PlayerPrefs.GetInt("LoadNewLevelPacks") == 0)
                GetLevelPackInfo();
            else
            {
                Levels.Instance.LevelList.Clear();
                Levels.Instance.StartAfterGameEngineLoaded(string.Empty);
				CheckForPurchasedLevelPacks();

            }
        }
	}

    public void GetLevelPackInfo()
    {
        LevelPackLoaded = false;
        if (PlayerPrefs.GetInt("LevelpackPurchased") >= 2)
            LevelPackCount = PlayerPrefs.GetInt("LevelpackPurchased");
        else
            LevelPackCount = 1;
        string LevelpacksArray = GameEngine.GetSettingBlock("Level Packs", LevelPacks);
        string[] LevelPacksArrayLines = Regex.Split(LevelpacksArray, "\n");
        LevelpacksArrayLength = LevelPacksArrayLines.Length;
        // The line must exist. When it doesn't, LevelPackLoaded stays false, no buy button is
        // added and LevelPackLevels keeps its old value.
        if (LevelpacksArrayLength >= LevelPackCount + 1)
        {
            string LevelPackSetting = LevelPacksArrayLines[LevelPackCount];
            LevelPackSettings = Regex.Split(LevelPackSetting, ",");
            // Field 0 is the pack number, field 1 the price, field 2 the first level. With a field
            // 0 of "3", the name is "Level Pack3", which is also the key of that pack's own block
            // read below.
            LevelPackName = "Level Pack" + LevelPackSettings[0];
            LevelPackPrice = int.Parse(LevelPackSettings[1]);
            FirstLevelInLevelPack = int.Parse(LevelPackSettings[2]);
            // ActivateLevelPackPurchase and AdjustLevelPackButtonColour read this pack number back
            // under this key.
            PlayerPrefs.SetInt("LevelPackName", int.Parse(LevelPackSettings[0]));
            if (NewLevelPackButtonActive == true)
            {
                Price.text = LevelPackPrice + " T-Bucks";
                LevelPackNamelbl.text = LevelPackName;
            }
            LevelPackLoaded = true;

            LevelPackLevels = GameEngine.GetSettingBlock(LevelPackName, LevelPacks);
        }
        // Until pack 1 has been downloaded, only its download button is drawn instead of the level
        // list.
        if (PlayerPrefs.GetInt("LevelPackOneLoaded") != 0)
        {
            InstantiateNewLevels();
        }
        else
            InstantiateLevelPack1DownloadButton();

    }

    void InstantiateLevelPack1DownloadButton()
    {
        // Placed at the cursor's current position, without moving the cursor.
        GameObject InstantiatedLevelPack1Button = Instantiate(LevelPack1Button, LevelItemPos.position, LevelItemPos.rotation) as GameObject;
        InstantiatedLevelPack1Button.transform.parent = LevelSelectScrollBoxGo.transform;
        InstantiatedLevelPack1Button.transform.localScale = LevelItemPos.transform.localScale;

    }

    public void InstantiateNewLevels()
    {
        // Moves the layout cursor back to its start, so a rebuild doesn't continue from where the
        // previous one ended.
        LevelItemPos.position = InitialLevelItemPos.position;
        foreach (Level Level in Levels.Instance.LevelList)
        {
            LevelCount++;
            if (PlayerPrefs.GetInt("OnLockBonusLevel") == 1)
                if (Level.LevelType == "Bonus")
                    Level.Active = true;

            // Unlocks the level just after the highest completed one and saves that. With
            // FinalLevelCompleted 4, level "5" becomes active and "Level5Active" is set to 1.
            // LevelName must parse as an integer.
            if (PlayerPrefs.GetInt("FinalLevelCompleted") == int.Parse(Level.LevelName) - 1)
            {
                Level.Active = true;
                PlayerPrefs.SetInt("Level" + Level.LevelName + "Active", 1);
            }
            if (Level.Active == true)
            {
                GameObject InstantiatedLevel = Instantiate(LevelEnabledItem, LevelItemPos.position, LevelItemPos.rotation) as GameObject;
                InstantiatedLevel.GetComponentInChildren<LevelSelect>().Levelname = Level.LevelName;
                InstantiatedLevel.GetComponentInChildren<LevelSelect>().Discription = Level.LevelDescription;
                // Every item, active or not, moves the cursor right by LevelItemPosDiff, so levels
                // fill one slot each in list order.
                Vector3 newPos = LevelItemPos.localPosition;
                newPos.x += LevelItemPosDiff;
                LevelItemPos.localPosition = newPos;
                InstantiatedLevel.transform.parent = LevelSelectScrollBoxGo.transform;
                InstantiatedLevel.transform.localScale = LevelItemPos.transform.localScale;
                if (AssignLevelTexturesActive == true)
                {
                    // Indexed by level number minus one, so level "1" uses element 0 and the array
                    // needs an entry up to the highest level number.
                    Texture2D newTexture = LevelTextures[int.Parse(Level.LevelName) - 1];
                    InstantiatedLevel.gameObject.GetComponentInChildren<UITexture>().mainTexture = newTexture;
                }

                // Each earned star adds a StarPrefab child to the item, with a layout chosen by
                // the game name.
                if (Level.Star1 == true)
                {
                    GameObject Star1 = Instantiate(StarPrefab) as GameObject;
                    Star1.transform.parent = InstantiatedLevel.transform;
					if(GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.DalraRix)
					{
						Star1.transform.localScale = new Vector3 (87.26909f, 87.26909f, 87.26909f);
						Star1.transform.localPosition = new Vector3 (57.99202f, -61.1526f, 0f);
						Star1.transform.localEulerAngles = new Vector3 (0, 0, 0);

					}else
					{
						Star1.transform.localPosition = new Vector3(-29.37f, 23.28f, 0);
						Star1.transform.localScale = new Vector3(0.264149f, 0.2275791f, 1.205739f);
					}
                }
                if (Level.Star2 == true)
                {
                    GameObject Star2 = Instantiate(StarPrefab) as GameObject;
                    Star2.transform.parent = InstantiatedLevel.transform;
					if(GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.DalraRix)
					{
						Star2.transform.localScale = new Vector3 (87.26909f, 87.26909f, 87.26909f);
						Star2.transform.localPosition = new Vector3 (-9.55913f, -61.1526f, 0f);
						Star2.transform.localEulerAngles = new Vector3 (0, 0, 0);
					}else
					{
						Star2.transform.localPosition = new Vector3(0.5f, 23.28f, 0);
						Star2.transform.localScale = new Vector3(0.264149f, 0.2275791f, 1.205739f);
					}
                }
                if (Level.Star3 == true)
                {
                    GameObject Star3 = Instantiate(StarPrefab) as GameObject;
                    Star3.transform.parent = InstantiatedLevel.transform;
					if(GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.DalraRix)
					{
						Star3.transform.localScale = new Vector3 (87.26909f, 87.26909f, 87.26909f);
						Star3.transform.localPosition = new Vector3 (-76.01332f, -61.1526f, 0f);
						Star3.transform.localEulerAngles = new Vector3 (0, 0, 0);
					}else
					{
						Star3.transform.localPosition = new Vector3(30.7f, 23.28f, 0);
						Star3.transform.localScale = new Vector3(0.264149f, 0.2275791f, 1.205739f);
					}
					
                }
            }
            // Cannot overlap the block above, since nothing in it changes Level.Active.
            if (Level.Active == false)
            {
                GameObject InstantiatedLevel;
                InstantiatedLevel = Instantiate(levelDisabledItem, LevelItemPos.position, LevelItemPos.rotation) as GameObject;
                // Locked bonus levels get a "Bonus Level" description, and their UIButtonMessage
                // is enabled so they still respond to taps.
                if (Level.LevelType == "Bonus")
                {
                    InstantiatedLevel.GetComponentInChildren<LevelSelect>().Discription = "Bonus Level";
                    InstantiatedLevel.GetComponentInChildren<LevelSelect>().Levelname = Level.LevelName;
                    InstantiatedLevel.GetComponent<UIButtonMessage>().enabled = true;
                }
                else
                {
                    InstantiatedLevel.GetComponentInChildren<LevelSelect>().Discription = Level.LevelDescription;
                    InstantiatedLevel.GetComponentInChildren<LevelSelect>().Levelname = Level.LevelName;
                }
                Vector3 newPos = LevelItemPos.localPosition;
                newPos.x += LevelItemPosDiff;
                LevelItemPos.localPosition = newPos;
                if (NewLevelPackButtonActive == true)
                    if (Level.LevelType == "Bonus")
                    {
                        if (!InstantiatedLevel.activeInHierarchy)
                        {
                            Debug.LogError("Button not Active in hierarchy");
                        }
                        InstantiatedLevel.gameObject.GetComponentInChildren<UITexture>().color = new Color32(204, 144, 255, 255);

                    }
                InstantiatedLevel.transform.parent = LevelSelectScrollBoxGo.transform;
                InstantiatedLevel.transform.localScale = LevelItemPos.transform.localScale;
                if (AssignLevelTexturesActive == true)
                {
                    Texture2D newTexture = LevelTextures[int.Parse(Level.LevelName) - 1];
                    InstantiatedLevel.gameObject.GetComponentInChildren<UITexture>().mainTexture = newTexture;
                }
            }
        }
        // The buy-next-pack button goes in the slot after the last level, and only when
        // GetLevelPackInfo found a next pack. Clearing the flag keeps later rebuilds from adding
        // it again until the info is reloaded.
        if (NewLevelPackButtonActive == true && LevelPackLoaded == true)
        {
            GameObject InstantiatedLevelPack = Instantiate(NewLevelPackButton, LevelItemPos.position, LevelItemPos.rotation) as GameObject;
            InstantiatedLevelPack.transform.parent = LevelSelectScrollBoxGo.transform;
            InstantiatedLevelPack.transform.localScale = LevelItemPos.transform.localScale;

            AdjustLevelPackButtonColour(PlayerPrefs.GetInt("LevelPackName"));
            LevelPackLoaded = false;
        }
        // LevelCount only counts levels during one pass and goes back to zero afterwards.
        LevelCount = 0;


    }

    public void CheckForPurchasedLevelPacks()
    {


        int i = 1;
        LevelpackPurchased = PlayerPrefs.GetInt("LevelpackPurchased");
        Debug.Log("LevelPackPurchased: " + LevelpackPurchased);
        PlayerPrefs.SetInt("LevelpackPurchased", 0);
        while (i != LevelpackPurchased)
        {
            i++;
            if (i == 2)
                GetLevelPackInfo();
            ActivateLevelPackPurchase();
        }


    }

    public void LoadNewLevelPack()
    {
        // Makes the next Start take the rebuild-and-replay path.
        PlayerPrefs.SetInt("LoadNewLevelPacks", 1);
        Debug.Log("LoadingLevels:\r\n" + LevelPackLevels);
        // Loads LevelPackLevels, which is whatever block the last successful GetLevelPackInfo
        // fetched, so that call must come first.
        Levels.Instance.StartAfterGameEngine(string.Empty, LevelPackLevels);

        if (CheckingForLevels == true)
        {
            DestroyOldLevels();
            InstantiateNewLevels();
        }
    }


    public void ActivateLevelPackPurchase()
    {
        // The order matters: old buttons go first, then the pack's levels load, then the count is
        // saved, so that GetLevelPackInfo reads the following line and redraws with the new
        // levels.
        DestroyOldLevels();
        LoadNewLevelPack();
        int levelPackNumber = PlayerPrefs.GetInt("LevelPackName");
        PlayerPrefs.SetInt("LevelpackPurchased", levelPackNumber);
        GetLevelPackInfo();
        Debug.Log("ActivateTrigger LevelPacks");

    }

    public void DestroyOldLevels()
    {
        // Only objects tagged "LevelButtons" are destroyed.
        GameObject[] LevelSelectButtons = GameObject.FindGameObjectsWithTag("LevelButtons");
        foreach (GameObject theButton in LevelSelectButtons)
        {
            Destroy(theButton);
        }
    }
    public void AdjustLevelPackButtonColour(int levelpacknumber)
    {
        // Pack 0 and odd numbers give white, even numbers grey: pack 2 is grey and pack 3 is
        // white.
        if (levelpacknumber == 0)
        {
            BackGroundTexture.gameObject.GetComponent<UITexture>().color = new Color(1f, 1f, 1f, 1f);
        }
        else if (levelpacknumber % 2 == 0)
        {
            BackGroundTexture.gameObject.GetComponent<UITexture>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
        if (levelpacknumber % 2 == 1)
        {
            BackGroundTexture.gameObject.GetComponent<UITexture>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
    }
}
