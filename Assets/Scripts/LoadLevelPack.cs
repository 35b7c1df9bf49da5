/*
 * Keeps the level-pack and game-settings text in PlayerPrefs current. At startup and on each
 * resume it fetches LevelPacks.txt from the web root and shows at most one pending server notice
 * from it. It fetches GameSettings.txt when the server's settings version is newer, then restarts
 * through the Loading scene. LoadLevelFromCacheOrDownload fetches one level bundle at a time,
 * guarded by the static busyDownloading flag, with progress, cancel and error dialogs. It marks
 * each bundle downloaded per level and version, optionally loads it through Unity's bundle cache,
 * then queues the next purchased level not yet on the device.
 */
using UnityEngine;
using System.Globalization;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class LoadLevelPack : MonoBehaviour
{
    /// <summary>
    /// Resolved lazily from ThisGameObject, which Start assigns; the static entry points run their
    /// coroutines on this instance.
    /// </summary>
    public static LoadLevelPack Instance
    {
        get
        {
            if (instance == null)
            {
                instance = ThisGameObject.GetComponent<LoadLevelPack>();
            }
            return instance;
        }
    }

    public TextAsset LevelPacksText;
    public TextAsset GameSettingsText;
    /// <summary>
    /// Set by the wait dialog's Cancel callback and checked once per chunk in the download loop.
    /// </summary>
    private bool cancelDownload;
    private bool downLoadCompleted;

    static LoadLevelPack instance;

    /// <summary>
    /// True while a loaded level bundle is held. A new load waits for it to be false, and the
    /// holder unloads its bundle once other code clears it.
    /// </summary>
    public static bool assetBundleInMemory;
    private int currentLevelBeingDownloaded = 0;
    /// <summary>
    /// Set when a second request arrives for the level already downloading; the running loop then
    /// takes over newMethodToCallWhenDone and shows the wait dialog.
    /// </summary>
    private bool levelAlreadyBeingDownloaded;
    private System.Action<bool> newMethodToCallWhenDone;

    public static GameObject ThisGameObject;

    public int testLevelPack = 2;
    public int testPackVersion = 2;
    /// <summary>
    /// Replaces the platform in bundle names when running in the OSX or Windows editor, so the
    /// editor fetches a device build's file.
    /// </summary>
    public RuntimePlatform testRuntimePlatform = RuntimePlatform.IPhonePlayer;
    string webRoot = string.Empty;

    private bool firstPause = true;
    public bool shouldLoadLevelPack = true;

    /// <summary>
    /// Chunk size passed to Downloader.GetNextBuffer: 4 while a download runs quietly, 1000 once a
    /// wait dialog is showing.
    /// </summary>
    private int kiloBytes = 4;
    /// <summary>
    /// Static, so every request shares one download slot and only one level bundle downloads at a
    /// time.
    /// </summary>
    public static bool busyDownloading = false;
    string MessageURL = string.Empty;
    /// <summary>
    /// Unity calls this on pause and on resume, and each call first frees unused assets. The first
    /// call only clears firstPause and returns, so it counts no session. On later resumes it fades
    /// volume back up and counts a session. Outside the Loading scene it also waits two seconds and
    /// re-fetches LevelPacks.txt.
    /// </summary>
    private IEnumerator OnApplicationPause(bool paused)
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        if (firstPause)
        {
            firstPause = false;
            yield break;
        }
        if (!paused)
        {            
            GameEngine.FadeMasterVolume(1, 2);

            if (Application.loadedLevelName != "Loading")
            {
                yield return new WaitForSeconds(2);

                string downLoadLink = webRoot + PlayerPrefs.GetString("Game Version") + "/LevelPacks.txt";

                if (shouldLoadLevelPack)
                {
                    DownloadTextFile(downLoadLink, FetchPackFileCompleted, 5);
                }
            }
            
            PlayerPrefs.SetInt("TotalNumberOfPlayerSessions", PlayerPrefs.GetInt("TotalNumberOfPlayerSessions") + 1);
        }
        
        yield return true;
    }
    /// <summary>
    /// Runs before Start, so webRoot and the cached settings exist before the first fetch. An empty
    /// stored "Game Version" means a first run; a different non-empty one means the app was
    /// upgraded.
    /// </summary>
    private void Awake()
    {
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        
        string previousGameVersion = PlayerPrefs.GetString("Game Version");
        string gameSettingsFileGameVersion = GameEngine.GetSettingBlock("Game Version",GameSettingsText.text);

        if (previousGameVersion == string.Empty)
        {
            PlayerPrefs.SetString("Game Version", gameSettingsFileGameVersion);
            
        }
        Debug.Log("previousGameVersion:" + previousGameVersion);
        Debug.Log("gameSettingsFileGameVersion:" + gameSettingsFileGameVersion);

        if (previousGameVersion != string.Empty && previousGameVersion != gameSettingsFileGameVersion)
        {            
            Debug.Log("Game version has changed due to upgrade.");
            // With this setting at "yes", all PlayerPrefs, progress included, are wiped before
            // reseeding. Otherwise only the three settings keys are replaced. Both paths restart
            // through ResetGame.
            if (GameEngine.GetSettingBlock("Reset Game settings if game version has changed") == "yes")
            {
                Debug.Log("Game settings version changed - Resetting game variables.");
                PlayerPrefs.DeleteAll();
                PlayerPrefs.SetString("LevelPackSettings", LevelPacksText.text);
                PlayerPrefs.SetString("GameSettings", GameSettingsText.text);
                PlayerPrefs.SetString("Game Version", gameSettingsFileGameVersion);
                StartCoroutine(ResetGame(true));
            }
            else
            {
                PlayerPrefs.SetString("LevelPackSettings", LevelPacksText.text);
                PlayerPrefs.SetString("GameSettings", GameSettingsText.text);
                PlayerPrefs.SetString("Game Version", gameSettingsFileGameVersion);
                StartCoroutine(ResetGame(true));
            }
        }

        // Seeds the caches from the bundled text assets so settings lookups work before any
        // download succeeds.
        if (PlayerPrefs.GetString("LevelPackSettings") == string.Empty)
        {
            PlayerPrefs.SetString("LevelPackSettings", LevelPacksText.text);
        }

        if (PlayerPrefs.GetString("GameSettings") == string.Empty)
        {
            PlayerPrefs.SetString("GameSettings", GameSettingsText.text);
        }

        // Every download URL below is webRoot + the stored game version + a file path.
        webRoot = GameEngine.GetSettingBlock("Web Root") + GameEngine.GetSettingBlock("App Platform") + "/";
        GameEngine.GameName = GameEngine.GetSettingBlock("App Name");
    }

    private IEnumerator Start()
    {
        
        // Assigns the GameObject that Instance reads its component from.
        ThisGameObject = gameObject;

        string downLoadLink = webRoot + PlayerPrefs.GetString("Game Version") + "/LevelPacks.txt";

        if (shouldLoadLevelPack)
        {
            DownloadTextFile(downLoadLink, FetchPackFileCompleted, 5);
        }

        yield return true;        
        // Runs one frame after the fetch starts; ResetGame later destroys this same parent before
        // reloading Loading.
        DontDestroyOnLoad(transform.parent);

        // Each line of the block is "key,value,type" with type int, float or string; e.g.
        // "Coins,100,int" stores SetInt("Coins", 100). Lines with any other type store nothing,
        // and "none" skips the block.
        string setPlayerprefsBlock = GameEngine.GetSettingBlock("Set Playerprefs");
        if (setPlayerprefsBlock != "none")
        {
            string[] setPlayerprefsArray = setPlayerprefsBlock.Split("\n"[0]);
            foreach (string playerPrefsString in setPlayerprefsArray)
            {
                Debug.Log("playerPrefsString:" + playerPrefsString);
                string[] setPlayerPrefsSettings = playerPrefsString.Split(","[0]);
                if (setPlayerPrefsSettings[2] == "int")
                {
                    PlayerPrefs.SetInt(setPlayerPrefsSettings[0], int.Parse(setPlayerPrefsSettings[1]));
                }
                if (setPlayerPrefsSettings[2] == "float")
                {
                    PlayerPrefs.SetFloat(setPlayerPrefsSettings[0], float.Parse(setPlayerPrefsSettings[1], CultureInfo.InvariantCulture.NumberFormat));
                }
                if (setPlayerPrefsSettings[2] == "string")
                {
                    PlayerPrefs.SetString(setPlayerPrefsSettings[0], setPlayerPrefsSettings[1]);
                }
            }
        }
    }

    /// <summary>
    /// Callback for GameSettings.txt. On success the new text replaces the cached game settings and
    /// the game restarts. When the downloaded text asks for a reset, all PlayerPrefs are wiped
    /// first, but the cached level-pack text is carried across the wipe.
    /// </summary>
    private void FetchGameSettingsFileCompleted(bool result, string resultText)
    {
        if (result)
        {

            Debug.Log("FetchGameSettingsFileCompleted:" + resultText);
            if (GameEngine.GetSettingBlock("Reset Game settings if settings version has changed", resultText) == "yes")
            {
                Debug.Log("Game settings version changed - Resetting game variables.");
                string cachedLevelPackSettingsString = PlayerPrefs.GetString("LevelPackSettings");
                PlayerPrefs.DeleteAll();
                PlayerPrefs.SetString("GameSettings", resultText);
                PlayerPrefs.SetString("LevelPackSettings", cachedLevelPackSettingsString);
                StartCoroutine(ResetGame(true));
            }
            else
            {
                PlayerPrefs.SetString("GameSettings", resultText);
                StartCoroutine(ResetGame(true));
            }
        }
        else
        {
            Debug.Log("Failed to get gamesettings from server.");
        }
    }

    /// <summary>
    /// Dialog callback for server notices. The time scale is set back to 1 in every case, and the
    /// stored URL opens only when the player confirmed and it is not "None".
    /// </summary>
    private void ShowMessageURL(bool show)
    {
        Time.timeScale = 1;
        if (show && MessageURL != "None")
        {
            Application.OpenURL(MessageURL);
            GA.API.Design.NewEvent("ClientMessage:URLVisited:" + MessageURL);
        }
    }

    /// <summary>
    /// Callback for LevelPacks.txt. It caches the text, shows the first notice still under its view
    /// limit, then compares settings versions.
    /// </summary>
    private void FetchPackFileCompleted(bool result, string resultText)
    {
        if (result)
        {
            Debug.Log("Succeeded downloading levelpack.");
            PlayerPrefs.SetString("LevelPackSettings", resultText);

            string messageBlock = GameEngine.GetSettingBlock("Show Messages", resultText);
            if (messageBlock != "none")
            {
                // Each notice line is comma-separated: [0] id, [1] title, [2] body with '#' for
                // line breaks, [3] and [4] button labels, where "none" in [4] hides the cancel
                // button, [5] URL, [6] maximum views. Views are counted under "Message"+id; e.g. a
                // limit of 3 shows the notice on three fetches, then never again.
                string[] messagesArray = messageBlock.Split("\n"[0]);
                foreach (string messageString in messagesArray)
                {
                    string[] messageSettings = messageString.Split(","[0]);

                    if (PlayerPrefs.GetInt("Message" + messageSettings[0]) < int.Parse(messageSettings[6]))
                    {
                        GA.API.Design.NewEvent("ClientMessage:Viewed:" + messageSettings[0]);
                        PlayerPrefs.SetInt("Message" + messageSettings[0], PlayerPrefs.GetInt("Message" + messageSettings[0]) + 1);


                        //Replace # with next line
                        MessageURL = messageSettings[5];
                        bool showCancelButton = false;
                        if (messageSettings[4] != "none")
                        {
                            showCancelButton = true;
                        }
                        ClientInteraction.Instance.DisplayClientMessage(messageSettings[1], messageSettings[2].Replace("#", "\r\n"), true, showCancelButton, messageSettings[3], messageSettings[4], ShowMessageURL, true, false, false, true, false);

                        // Only one notice per fetch; the remaining lines wait for later fetches.
                        break;
                    }
                }
            }


            // Compares the server's Game Settings Version, read from the freshly cached level-pack
            // text, with the value GetSettingBlock returns without a text argument. For example, a
            // server value of 1.3 against 1.2 triggers a GameSettings.txt fetch. An empty server
            // value skips the check.
            string cachedGameSettingsVersion = GameEngine.GetSettingBlock("Game Settings Version");
            string gameSettingsFileGameSettingsVersion = GameEngine.GetSettingBlock("Game Settings Version", GameSettingsText.text);
            string serverGameSettingsVersion = GameEngine.GetSettingBlock("Game Settings Version", PlayerPrefs.GetString("LevelPackSettings"));
            if (serverGameSettingsVersion != string.Empty && float.Parse(serverGameSettingsVersion, CultureInfo.InvariantCulture.NumberFormat) > float.Parse(cachedGameSettingsVersion, CultureInfo.InvariantCulture.NumberFormat))
            {
                string downLoadLink = webRoot + PlayerPrefs.GetString("Game Version") + "/GameSettings.txt";
                DownloadTextFile(downLoadLink, FetchGameSettingsFileCompleted, 5);
            }
        }
        else
        {
            Debug.Log("Failed to download levelpack.");
        }
    }

    /// <summary>
    /// Waits until GameEngine.ThisGameObject exists, then stops all sounds, destroys this
    /// persistent parent and reloads the Loading scene.
    /// </summary>
    public IEnumerator ResetGame(bool displayResetMessage)
    {
        while (GameEngine.ThisGameObject == null )
        {
            yield return true;
        }
        GameEngine.DestroyAllSounds();
        Destroy(transform.parent.gameObject);
        Debug.Log("Restart");    
        GameEngine.Loaded = false;
        Application.LoadLevel("Loading");
    }

    public IEnumerator ResetGame()
    {
        return ResetGame(false);
    }

    private void TestLoadComplete(bool result, string levelToLoad)
    {
        if (result)
        {
            Application.LoadLevel(levelToLoad);
        }
    }

   
        
    /// <summary>
    /// Starts the coroutine on Instance, so it runs on the registered component.
    /// </summary>
    void DownloadTextFile(string downLoadLink, System.Action<bool, string> methodToCallWhenDone, float timeOut)
    {
        Instance.StartCoroutine(Instance.DownloadTextFileIEnumerator( downLoadLink, methodToCallWhenDone, timeOut));
        
    }

    /// <summary>
    /// Polls once per frame. It reports (false, empty) on an error or once timeOut seconds of
    /// Time.time pass. Otherwise it reports (true, text), with CRLF turned into LF so callers can
    /// split on '\n'. Every path calls the callback exactly once.
    /// </summary>
    IEnumerator DownloadTextFileIEnumerator(string downLoadLink, System.Action<bool,string> methodToCallWhenDone, float timeOut)
    {
        float timeOutStart = Time.time;

        Debug.Log("DownLoad Text File Link:" + downLoadLink);
        WWW download = new WWW(downLoadLink);
        while (!download.isDone)
        {
            if (download.error != null)
            {
                Debug.Log(download.error);
                download.Dispose();
                methodToCallWhenDone(false, string.Empty);
                yield break;
            }
            if (Time.time - timeOutStart > timeOut)
            {
                download.Dispose();
                methodToCallWhenDone(false, string.Empty);
                yield break;           
            }
            yield return null;
        }

        if (download.error == null)
        {
            yield return new WaitForSeconds(0.1f); 
            methodToCallWhenDone(true, download.text.Replace("\r\n", "\n"));
        }
        else
        {
            methodToCallWhenDone(false, string.Empty);
            Debug.Log(download.error);
        }
        download.Dispose();
    }

    /// <summary>
    /// Static entry point. methodToCallWhenDone may be null; loadAssetBundle loads the bundle after
    /// download; displayMessage shows the wait dialog and error messages.
    /// </summary>
    public static void LoadLevelFromCacheOrDownload(int level, System.Action<bool> methodToCallWhenDone, bool loadAssetBundle, bool displayMessage)
    {
        Instance.StartCoroutine(Instance.LoadLevelFromCacheOrDownloadEnumerator(level, methodToCallWhenDone, loadAssetBundle,displayMessage));        
    }

    IEnumerator LoadLevelFromCacheOrDownloadEnumerator(int level, System.Action<bool> methodToCallWhenDone, bool loadAssetBundle, bool displayMessage)
    {
        // Ten levels per pack: level 23 gives (22/10)+1 = 3, and level 10 gives pack 1. Version
        // and CRC come from that pack's entry in the cached level-pack text.
        int packID = ((level - 1) / 10) + 1;
        string versionString = GameEngine.GetSettingField("Level Pack" + packID, level.ToString(), "Version", PlayerPrefs.GetString("LevelPackSettings"));
        string crc = GameEngine.GetSettingField("Level Pack" + packID, level.ToString(), "CRC", PlayerPrefs.GetString("LevelPackSettings"));
        int version = int.Parse(versionString);
        Debug.Log("LoadLevelFromCacheOrDownload called for level: " + level + ". busyDownloading:" + busyDownloading + " currentLevelBeingDownloaded:" + currentLevelBeingDownloaded);

        // Waits while another loaded bundle is still held.
        while (!(assetBundleInMemory == false))
        {
            yield return true;
        }

        webRoot = GameEngine.GetSettingBlock("Web Root") + GameEngine.GetSettingBlock("App Platform") + "/";

        // Bundle names start with the platform enum name, e.g. IPhonePlayer_Level7.unity3d.
        RuntimePlatform fileExtension = Application.platform;
        if (fileExtension == RuntimePlatform.OSXEditor || fileExtension == RuntimePlatform.WindowsEditor)
        {
            fileExtension = testRuntimePlatform;
        }
        float timeToDownloadLevel = Time.time;
        string downLoadLink = webRoot + PlayerPrefs.GetString("Game Version") + "/LevelPacks/" + fileExtension + "_Level" + level + ".unity3d";
        string filename = fileExtension + "_Level" + level + ".unity3d";

        // The "LevelDownloaded{level}-{version}" flag makes a new version of a level download
        // again while older flags stay set.
        if (PlayerPrefs.GetInt("LevelDownloaded" + level + "-" + version) != 1)
        {
            if (busyDownloading)
            {
                // Same level: registers this caller's callback with the running download and
                // leaves; that loop will call it.
                if (currentLevelBeingDownloaded == level)
                {
                    Debug.Log("currentLevelBeingDownloaded==================================================================");
                    levelAlreadyBeingDownloaded = true;
                    newMethodToCallWhenDone = methodToCallWhenDone;
                    yield break;
                }
                // Different level: shows a wait dialog with Cancel naming the level in progress,
                // and waits until the slot frees. Cancel there reports false and ends this request
                // only; the running download goes on.
                if (PlayerPrefs.GetInt("LevelDownloaded" + level + "-" + version) != 1)
                {
                    kiloBytes = 1000;
                    bool cancelWait = false;
                    ClientInteraction.Instance.DisplayClientMessage("Please Wait", "Downloading Level " + currentLevelBeingDownloaded, true, false, "Cancel", string.Empty, delegate(bool result) { cancelWait = true; }, true, true, true, true, true);
                    Advertising.ShowBanner();
                    Screen.sleepTimeout = SleepTimeout.NeverSleep;
                    while (busyDownloading)
                    {
                        if (cancelWait)
                        {
                            if (methodToCallWhenDone != null)
                                methodToCallWhenDone(false);
                            yield break;
                        }
                        yield return true;
                    }
                }
            }
            // Claims the shared slot before creating the Downloader.
            busyDownloading = true;
            currentLevelBeingDownloaded = level;
            cancelDownload = false;   // a Cancel tapped as an earlier download ended
            GA.API.Design.NewEvent("LevelPacks:DownloadStarted:" + level);
            Debug.Log("Downloading level from:" + downLoadLink);
            Downloader newDownload = new Downloader(downLoadLink, filename);
            bool displayedClientMessage = false;
            if (displayMessage)
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }

            int lastProgressDisplayed = 0;
            kiloBytes = 4;
            // Every failure path reports false and shows the error only when displayMessage is
            // set. It also frees the slot so waiting requests continue.
            if (newDownload.error != null)
            {
                Debug.Log(newDownload.error);
                if (methodToCallWhenDone != null)
                    methodToCallWhenDone(false);
                if (displayMessage)
                {
                    ClientInteraction.Instance.DisplayClientMessage("Download error", newDownload.error, true, false, "Ok", "Ok", null, true, false, false, true, true);
                }
                busyDownloading = false;
                yield break;
            }

            // Each pass reads another chunk of kiloBytes; GetNextBuffer returning true ends the
            // loop.
            while (!newDownload.GetNextBuffer(kiloBytes))
            {

                if (levelAlreadyBeingDownloaded)
                {
                    levelAlreadyBeingDownloaded = false;
                    Debug.Log("currentLevelBeingDownloaded==================================================================");
                    loadAssetBundle = true;
                    ClientInteraction.Instance.DisplayClientMessage("Please Wait", "Downloading Level " + level, true, false, "Cancel", string.Empty, CancelDownload, true, true, true, true, true);
                    kiloBytes = 1000;
                    Advertising.ShowBanner();
                    methodToCallWhenDone = newMethodToCallWhenDone;
                    Screen.sleepTimeout = SleepTimeout.NeverSleep;
                }

                // Cancel restores the system sleep timeout, reports false to the caller, stops the
                // download and frees the slot.
                if (cancelDownload)
                {
                    cancelDownload = false;
                    Screen.sleepTimeout = SleepTimeout.SystemSetting;
                    if (methodToCallWhenDone != null)
                        methodToCallWhenDone(false);
                    newDownload.Close();
                    busyDownloading = false;
                    yield break;
                }

                ClientInteraction.Instance.ProgressBarMeter = newDownload.progress;
                // Progress in tenths: 0.57 gives 5. Logging and the banner run only when the tenth
                // changes, and unused assets are freed at 5 and 10.
                int progressAs10PercentIncrement = (int)(newDownload.progress * 10);
                if (lastProgressDisplayed != progressAs10PercentIncrement)
                {
                    if (loadAssetBundle)
                        Advertising.ShowBanner();
                    Debug.Log("download.progress:" + level + ":" + newDownload.progress);
                    lastProgressDisplayed = progressAs10PercentIncrement;

                    if (progressAs10PercentIncrement == 5 || progressAs10PercentIncrement == 10)
                    {
                        Resources.UnloadUnusedAssets();
                        System.GC.Collect();
                    }
                }

                // The wait dialog appears once, a frame after the loop starts; after that, chunks
                // grow to 1000.
                if (!displayedClientMessage && displayMessage)
                {
                    Screen.sleepTimeout = SleepTimeout.NeverSleep;
                    displayedClientMessage = true;
                    yield return true;
                    ClientInteraction.Instance.DisplayClientMessage("Please Wait", "Downloading Level " + level, true, false, "Cancel", string.Empty, CancelDownload, true, true, true, true, true);
                    kiloBytes = 1000;
                    Advertising.ShowBanner();
                }

                if (newDownload.error != null)
                {
                    Debug.Log(newDownload.error);
                    if (methodToCallWhenDone != null)
                        methodToCallWhenDone(false);
                    if (displayMessage)
                    {
                        ClientInteraction.Instance.DisplayClientMessage("Download error", newDownload.error, true, false, "Ok", "Ok", null, true, false, false, true, true);
                    }
                    busyDownloading = false;
                    yield break;
                }
                yield return true;

            }
            // Three frames pass before the final error check and before the level is marked
            // downloaded.
            yield return true;
            yield return true;
            yield return true;
            if (newDownload.error != null)
            {
                Debug.Log(newDownload.error);
                if (methodToCallWhenDone != null)
                    methodToCallWhenDone(false);
                if (displayMessage)
                {
                    ClientInteraction.Instance.DisplayClientMessage("Download error", newDownload.error, true, false, "Ok", "Ok", null, true, false, false, true, true);
                }
                busyDownloading = false;
                yield break;
            }

            // Marks this level and version as on the device and frees the slot; analytics receive
            // the download time in seconds.
            PlayerPrefs.SetInt("LevelDownloaded" + level + "-" + version, 1);
            timeToDownloadLevel = Time.time - timeToDownloadLevel;
            GA.API.Design.NewEvent("LevelPacks:TimeToDownloadLevel:" + level, timeToDownloadLevel);
            GA.API.Design.NewEvent("LevelPacks:DownloadSucceeded:" + level);
            busyDownloading = false;

        }
        
        AssetBundle assetBundle = null;
        WWW wwwLoadIntoCache = null;
        if (loadAssetBundle)
        {

            // Reads the bundle from persistentDataPath under the same filename, through Unity's
            // cache keyed by version and checked against the CRC from the settings.
            wwwLoadIntoCache = WWW.LoadFromCacheOrDownload("file://" + Application.persistentDataPath + "/" + filename, version, uint.Parse(crc));
            wwwLoadIntoCache.threadPriority = ThreadPriority.Low;
            yield return wwwLoadIntoCache;
            
            if (wwwLoadIntoCache.error != null)
            {
                Debug.LogError(wwwLoadIntoCache.error);
                // A bundle of the same name already being loaded counts as success.
                if (wwwLoadIntoCache.error == "Cannot load cached AssetBundle. A file of the same name is already loaded from another AssetBundle.")
                {
                    Screen.sleepTimeout = SleepTimeout.SystemSetting;
                    if (methodToCallWhenDone != null)
                        methodToCallWhenDone(true);
                    wwwLoadIntoCache.Dispose();
                    yield break;
                }

                // A not-found error or a CRC mismatch clears the downloaded flag and starts over,
                // this time loading the bundle and showing messages.
                if (wwwLoadIntoCache.error.Contains("The requested URL was not found on this server"))
                {
                    Screen.sleepTimeout = SleepTimeout.SystemSetting;
                    PlayerPrefs.SetInt("LevelDownloaded" + level + "-" + version, 0);
                    wwwLoadIntoCache.Dispose();
                    StartCoroutine(LoadLevelFromCacheOrDownloadEnumerator(level, methodToCallWhenDone, true, true));
                    yield break;
                }
                if (wwwLoadIntoCache.error.Contains("CRC Mismatch"))
                {
                    Screen.sleepTimeout = SleepTimeout.SystemSetting;
                    PlayerPrefs.SetInt("LevelDownloaded" + level + "-" + version, 0);
                    wwwLoadIntoCache.Dispose();
                    StartCoroutine(LoadLevelFromCacheOrDownloadEnumerator(level, methodToCallWhenDone, true, true));
                    yield break;
                }

                if (methodToCallWhenDone != null)
                    methodToCallWhenDone(false);
                if (displayMessage)
                {
                    ClientInteraction.Instance.DisplayClientMessage("Download error", wwwLoadIntoCache.error, true, false, "Ok", "Ok", null, true, false, false, true, true);
                }
                wwwLoadIntoCache.Dispose();
                yield break;
            }


            // From here until assetBundleInMemory is cleared, other loads wait at their first
            // loop.
            assetBundle = wwwLoadIntoCache.assetBundle;
            assetBundleInMemory = true;
            Debug.Log("Loading level pack into memory:" + level);
            ClientInteraction.Instance.DisplayClientMessage(string.Empty, "Loading..", false, false, string.Empty, string.Empty, null, false, false, true, true, true);

        }

        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        if (methodToCallWhenDone != null)
            methodToCallWhenDone(true);

        // The bundle stays loaded until other code clears the flag. It is then unloaded with
        // Unload(false), leaving objects already created from it.
        while (assetBundleInMemory)
        {
            yield return true;
        }

                            
        if (assetBundle != null)
            assetBundle.Unload(false);

        if (wwwLoadIntoCache != null)
            wwwLoadIntoCache.Dispose();

        yield return true;

        Debug.Log("Latest pack purchased:" + PlayerPrefs.GetInt("LatestLevelpackPurchased"));
        // Runs only when no download is in progress. It walks levels 1–10 of each pack up to
        // LatestLevelpackPurchased; e.g. pack 3, level 4 is level 24. It starts a silent
        // background download of the first level missing for its listed version. That run repeats
        // this scan when it ends, so purchased levels download one after another. The scan stops
        // at the first missing level, even when that level is the one already downloading.
        if (!busyDownloading)
        {
            //then download other levels that have been purchased.
            for (int levelPackID = 1; levelPackID <= PlayerPrefs.GetInt("LatestLevelpackPurchased"); levelPackID++)
            {
                for (int levelID = 1; levelID <= 10; levelID++)
                {
                    int levelToCheck = ((levelPackID - 1) * 10) + levelID;
                    string versionToCheck = GameEngine.GetSettingField("Level Pack" + levelPackID, levelToCheck.ToString(), "Version", PlayerPrefs.GetString("LevelPackSettings"));
                    if (versionToCheck == "Not Found")
                    {
                        Debug.LogError("Couldn't find Level Pack" + PlayerPrefs.GetInt("LatestLevelpackPurchased") + "-Level:" + levelToCheck + " Version in levelpack settings");
                        continue;
                    }

                    Debug.Log("Checking if level " + levelToCheck + " needs to be downloaded...version:" + versionToCheck);

                    if (PlayerPrefs.GetInt("LevelDownloaded" + levelToCheck + "-" + versionToCheck) != 1)
                    {
                        if (levelToCheck != currentLevelBeingDownloaded)
                        {
                            Debug.Log("Download level " + levelToCheck);
                            StartCoroutine(LoadLevelFromCacheOrDownloadEnumerator(levelToCheck, null, false, false));
                        }
                        yield break;
                    }
                }
            }
        }
        

    }

    /// <summary>
    /// Registered as the wait dialog's callback; its argument is ignored.
    /// </summary>
    private void CancelDownload(bool result)
    {
        cancelDownload = true;
    }

} //end of LoadLevelPack class
