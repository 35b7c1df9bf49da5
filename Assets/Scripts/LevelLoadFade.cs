using UnityEngine;
using System.Globalization;
using System.Collections;

public class LevelLoadFade : MonoBehaviour
{
	
	public bool prepareLevel = false;
	bool levelPackLoadResult;
	bool askingForRating;
    AsyncOperation async;
    public static bool busy = false;

    public static void FadeAndLoadLevel(string level, Texture2D fadeTexture, float fadeLength)
    {
        if (fadeTexture == null)
        {
            FadeAndLoadLevel(level, Color.white, fadeLength);
        }

        if (!busy)
        {
            GameObject fade = new GameObject("Fade");
            fade.AddComponent<LevelLoadFade>();
            fade.AddComponent<GUITexture>();
            fade.transform.position = new Vector3(0.5f, 0.5f, 1000);
            fade.guiTexture.texture = fadeTexture;
            fade.GetComponent<LevelLoadFade>().DoFade(level, fadeLength, false);
         }
    }


    public static void FadeAndLoadLevel(string level, Color color, float fadeLength)
    {
        if (!busy)
        {
            Texture2D myTexture = new Texture2D(1, 1);
            myTexture.SetPixel(0, 0, color);
            myTexture.Apply();
            GameObject fade = new GameObject("Fade");
            fade.AddComponent<LevelLoadFade>();
            fade.AddComponent<GUITexture>();
            fade.transform.position = new Vector3(0.5f, 0.5f, 1000);
            fade.guiTexture.texture = myTexture;
            DontDestroyOnLoad(myTexture);
            fade.GetComponent<LevelLoadFade>().DoFade(level, fadeLength, true);
        }
    }

    private void DoFade(string level, float fadeLength, bool destroyTexture)
    {
        StartCoroutine(DoFadeIENumerator(level, fadeLength, destroyTexture)); 
    }
    
    IEnumerator DoFadeIENumerator(string level, float fadeLength, bool destroyTexture)
    {
        try
        {
            Advertising.ShowAdvert();
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }

        FacebookRaldalia.Instance.facebookButton.SetActive(false);
        ClientInteraction.Instance.DisplayClientMessage("Loading..", "", false, false, "", "", null, false, false, true, false, false);

        busy = true;
        DontDestroyOnLoad(gameObject);

        Color Temp = guiTexture.color;
        Temp.a = 0;
        guiTexture.color = Temp;

        float time = 0;

        while (time < fadeLength)
        {
            time += Time.deltaTime;
            Temp = guiTexture.color;

            Temp.a = Mathf.InverseLerp(0, fadeLength, time);
            guiTexture.color = Temp;
            yield return 0;
        }

        Temp = guiTexture.color;
        Temp.a = 1;
        guiTexture.color = Temp;


        yield return 0;

        bool failedToLoadLevelPack = false;
        Resources.UnloadUnusedAssets();

        int levelID = 0;
        if (level.Contains("Level"))
        {
            string levelIDString = level.Substring(5);
            levelID = int.Parse(levelIDString);
        }

        EmptyScene.loaded = false;
        Application.LoadLevelAsync("EmptyScene");

        // PREPARE LEVELPACK --------------------------------------------------------
        while (!EmptyScene.loaded)
        {
            yield return true;
        }

        if (level.Contains("Level") && GameEngine.GetSettingBlock("Play Levels From LevelPack") != "no")
        {
            PlayerPrefs.SetInt("TotalNumberOfLevelSessions", PlayerPrefs.GetInt("TotalNumberOfLevelSessions") + 1);

            prepareLevel = true;
            LoadLevelPack.LoadLevelFromCacheOrDownload(levelID, PackLoadedComplete, true, true);
            while (prepareLevel)
            {
                yield return true;
            }

            Debug.Log("Finished preparing, now load level");
            if (!levelPackLoadResult)
            {
                Debug.Log("Failed to load level");
                failedToLoadLevelPack = true;
                Application.LoadLevel("Menu");
            }
        }

        // ACTUALLY LEVEL LOAD FADE --------------------------------------------------------
        if (!failedToLoadLevelPack)
        {
            ClientInteraction.Instance.DisplayClientMessage("", "Loading..", false, false, "", "", null, false, true, true);
        
            float lastRecordedProgress = 0;
            async = Application.LoadLevelAsync(level);
            while (!async.isDone)
            {
                ClientInteraction.Instance.ProgressBarMeter = async.progress;
                lastRecordedProgress = async.progress;
                yield return null;
            }
            yield return new WaitForSeconds(2);
            LoadLevelPack.assetBundleInMemory = false;


            iTween.ValueTo(gameObject, iTween.Hash("from", lastRecordedProgress, "to", 1f, "time", 1f, "onupdate", "FinishLoadingProgress", "onupdatetarget", gameObject));
        }
        else
        {
            LoadLevelPack.assetBundleInMemory = false;
        }

        if (PlayerPrefs.GetInt("Allready Rated App") != 1 && levelID>0)
        {
            string rateLevelList = GameEngine.GetSettingBlock("Game Rating At Levels");

            string[] levels = rateLevelList.Split(","[0]);
            
            foreach (string testLevel in levels)
            {
                if (int.Parse(testLevel) == levelID)
                {
                    if (PlayerPrefs.GetInt("Allready Asked For Rating" + levelID) != 1)
                    {
                        PlayerPrefs.SetInt("Allready Asked For Rating" + levelID, 1);
                        GA.API.Design.NewEvent("Ratings:Ask For Review Level" + levelID);

                        askingForRating = true;
                        StartCoroutine(AskForRatingAfterDelay(float.Parse(GameEngine.GetSettingBlock("Seconds Before Ask For Rating"), CultureInfo.InvariantCulture.NumberFormat)));
                    }
                
                }

            }

        }

        time = 0;
        while (time < fadeLength)
        {
            time += Time.deltaTime;
            Temp = guiTexture.color;
            Temp.a = Mathf.InverseLerp(fadeLength, 0, time);
            guiTexture.color = Temp;
            yield return 0;
        }

        Temp = guiTexture.color;
        Temp.a = 0;
        guiTexture.color = Temp;

        
        yield return 0;

        if (Application.loadedLevelName!="Loading")
        {
            FacebookRaldalia.Instance.facebookButton.SetActive(true);
        }
        
        
        if (destroyTexture)
        {
            Destroy(guiTexture.texture);
        }
        if (ClientInteraction.ThisGameObject != null)
        {
            ClientInteraction.Instance.CancelClientMessage();
        }

        busy = false;
        if (!askingForRating)
            Destroy(gameObject);
    }

    
    void FinishLoadingProgress(float newValue)
    {
        ClientInteraction.Instance.ProgressBarMeter = newValue;
    }

    IEnumerator AskForRatingAfterDelay(float timeToWait)
    {
        yield return new WaitForSeconds(timeToWait);

        if (GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.mainGameName)
        {
            Hud.Instance.PauseButtonPressed();
        }
            
        ClientInteraction.Instance.DisplayClientMessage("How are we doing?", "Do you enjoy playing " + GameEngine.GetSettingBlock("App Name") + " so far?", true, true, "Yes!", "Nope", AskForRating, true);

    }
    
    public void AskForRating(bool cancelButtonPressed)
    {
        
        if (!cancelButtonPressed)
        {
            GA.API.Design.NewEvent("Ratings:Do you enjoy playing:yes");
            ClientInteraction.Instance.DisplayClientMessage("Thank you!", "Will you please take a moment to rate " + GameEngine.GetSettingBlock("App Name") + "?", true, true, "Yes!", "Not now", RateThisAppNow, true);
        }
        else
        {
            GA.API.Design.NewEvent("Ratings:Do you enjoy playing:no");
            ClientInteraction.Instance.DisplayClientInputBox("Sorry to disappoint!", "Your Email", "How can we improve?", "Optional", "Tell Us Here", true, ClientSuggestion);
        }
            

    }

    public static void RateThisAppNow(bool cancelButtonPressed)
    {
        if (!cancelButtonPressed)
        {
#if UNITY_IOS
            Application.OpenURL(GameEngine.GetSettingBlock("Game Rating URL iOS") + GameEngine.GetSettingBlock("Game Rating iOS ID"));
#endif
#if UNITY_ANDROID
            Application.OpenURL(GameEngine.GetSettingBlock("Game Rating URL Android"));
#endif
            PlayerPrefs.SetInt("Allready Rated App", 1);
            GA.API.Design.NewEvent("Ratings:Will you please take a moment to rate:yes");
        }
        else
        {
          GA.API.Design.NewEvent("Ratings:Will you please take a moment to rate:no");
        }
        
    }

    private string EscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    

    void ClientSuggestion(bool submitButtonPressed, string email, string clientSuggestion)
    {
        PlayerPrefs.SetInt("Allready Rated App", 1);
        if (submitButtonPressed)
        {
            GA.API.Design.NewEvent("Ratings:How can we improve:yes");
            GA.API.Error.NewEvent(GA_Error.SeverityType.info, "Client Suggestion:" + email + " " + clientSuggestion);
            string messageToDisplayOne;
            string messageToDisplayTwo;

            messageToDisplayOne = "Thank you!";
            messageToDisplayTwo = "We value your feedback and" + " if you supplied an email address we will come back to you.";

            ClientInteraction.Instance.DisplayClientMessage(messageToDisplayOne, messageToDisplayTwo, true);

        }
        else
        {
           GA.API.Design.NewEvent("Ratings:How can we improve:no");
        }

    }

    void PackLoadedComplete(bool result)
    {
        prepareLevel = false;
        levelPackLoadResult = result;
    }






}
