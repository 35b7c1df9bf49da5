/*
 * Wraps the Facebook SDK for one scene object: initialization, login, link posts to the feed and
 * screenshot uploads, plus one-time coin rewards and a bonus-level unlock kept in PlayerPrefs.
 * Start records the GameObject and starts SDK init, and isInit becomes true only in the init
 * callback. The public actions check isInit first. When an action needs a login, its arguments or
 * intent are kept in fields and a flag, and the user is prompted to log in. After a successful
 * login, LoginCallback replays the pending post or screenshot. Results arrive through SDK
 * callbacks rather than return values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook;

public sealed class FacebookRaldalia : MonoBehaviour
{
    #region Singleton

    public static event Action<string> FacebookPostSucceeded;

    public GameObject facebookButton;
    bool busyTakingAScreenshot = false;
    [HideInInspector]
    public bool busyPostingFacebookFeed;
    string savedSampleTitle, savedSampleDescription, savedURL, savedImageURL, savedLinkName;
    byte[] screenshot;
    /// <summary>
    /// Instance depends on this being set in Start, so it cannot resolve the component before Start
    /// has run.
    /// </summary>
    static GameObject ThisGameObject;

    static FacebookRaldalia instance;

    /// <summary>
    /// Fetches the component from the GameObject stored in Start on first use and caches it.
    /// </summary>
    public static FacebookRaldalia Instance
    {
        get
        {
            if (instance == null)
            {
                instance = ThisGameObject.GetComponent<FacebookRaldalia>();
            }
            return instance;
        }
    }

    #endregion

    // Use this for initialization
    void Start()
    {
        ThisGameObject = this.gameObject;

        CallFBInit();
    }

    #region FB news feed

    /// <summary>
    /// Static entry point, so callers need no reference; the coroutine runs on the singleton.
    /// </summary>
    public static void PostLinkToFeed(string sampleTitle, string sampleDescription, string URL,  string linkName, string imageURL)
    {
        Instance.StartCoroutine(Instance.PostLinkToFeedIEnumerator(sampleTitle, sampleDescription, URL, linkName, imageURL));
    }

    IEnumerator PostLinkToFeedIEnumerator(string sampleTitle, string sampleDescription, string URL, string linkName, string imageURL)
    {
        GA.API.Design.NewEvent("Facebook:PostLinkToFeed");
        // If SDK init has not completed, an error message is shown and nothing is posted.
        if (isInit == false)
        {
            ClientInteraction.Instance.DisplayClientMessage("Connection Error", "Cannot connect to Facebook", true, false, "OK", string.Empty, null, true);   
            yield break;
        }

        // The arguments are saved so that LoginCallback can call PostLinkToFeed again with the
        // same values after the user logs in from the prompt.
        if (FB.IsLoggedIn == false)
        {
            busyPostingFacebookFeed = true;

            savedSampleDescription = sampleDescription;
            savedSampleTitle = sampleTitle;
            savedURL = URL;
            savedImageURL = imageURL;
            savedLinkName = linkName;


            ClientInteraction.Instance.DisplayClientMessage("Not Logged in", "Please log in to facebook first.", true, true, "Later", "Log In", LogInAfterMessageAccept, true);    
            yield break;
        }
        // The same asset unload and forced collection also come before login and before the /me
        // request.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        FB.Feed(
            string.Empty,
            URL,
            linkName,
            sampleTitle,
            sampleDescription,
            imageURL,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            null,
            PostLinkToFeedCallback
        );
        yield return true;
    }
    #endregion
    void PostLinkToFeedCallback(FBResult result)
    {
        Debug.Log("Result of post to facebook: " + result.Text);
        // An error string ends handling with a message. Only error-free results reach the unlock
        // and reward checks, and a result whose text contains "cancelled" grants nothing.
        if (string.IsNullOrEmpty(result.Error) == false )  //Check if an error occured when posting.
        {
            Debug.Log("result.Error:" + result.Error);
            ClientInteraction.Instance.DisplayClientMessage("Error:", result.Error, true, false, "Ok", string.Empty, null, true, false, false, true, true);   
        }
        else  //For level up/signin pages
        {
            GA.API.Design.NewEvent("Facebook:PostLinkToFeedSucceeded");
            
            
            // The unlock happens once: after the first non-cancelled post the key is 1, and this
            // block is skipped from then on.
            if (PlayerPrefs.GetInt("OnLockBonusLevel") != 1)     //Share for unlock
            {
                if (result.Text.Contains("cancelled"))
                {
                    ClientInteraction.Instance.DisplayClientMessage("Ooops!", "Facebook post was cancelled, please try again!", 
                        true, false, "Ok", string.Empty, null, true, false,false,true,true);   
                }
                else
                {
                    PlayerPrefs.SetInt("OnLockBonusLevel", 1);

                    Levels.Instance.ActivateBonusLevel(String.Empty);

                    if (FacebookPostSucceeded != null)
                        FacebookPostSucceeded.Invoke(String.Empty);
                }
            }

            // The post reward is paid only while busyPostingFacebookFeed is set, and only once,
            // guarded by FacebookPostRewardReceived. When this block and the unlock block both
            // succeed, FacebookPostSucceeded is raised twice for one post.
            if (busyPostingFacebookFeed)                //Share from free tokens
            {
                if (PlayerPrefs.GetInt("FacebookPostRewardReceived") != 1)
                {
                    if (!result.Text.Contains("cancelled"))
                    {
                        PlayerPrefs.SetInt("FacebookPostRewardReceived", 1);
                        ShareOnFBReward();

                        if (FacebookPostSucceeded != null)
                            FacebookPostSucceeded.Invoke(String.Empty);
                    }
                }
            }

        }

    }

    #region Facebook Connect
    void CallFBInit()
    {
        // OnInitComplete is the init callback, and OnHideUnity receives the SDK's notices when it
        // shows or hides the game.
        FB.Init(OnInitComplete, OnHideUnity);
    }

    bool isInit = false;
    void OnInitComplete()
    {
        isInit = true;

    }

    void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }

    void CallFBLogin()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        GA.API.Design.NewEvent("Facebook:TryToSignIn");
        // Requests the email and publish_actions permissions; the outcome arrives in
        // LoginCallback.
        FB.Login("email,publish_actions", LoginCallback);
    }

    /// <summary>
    /// An error or an incomplete login clears both pending flags, so nothing is replayed. A success
    /// may fetch the profile, pays the first-login reward and resumes whatever was pending.
    /// </summary>
    void LoginCallback(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.Log("ErrorAfterLOginFB: " + result.Error);
            busyTakingAScreenshot = false;
            busyPostingFacebookFeed = false;
        }
        else if (!FB.IsLoggedIn)
        {
            Debug.Log("FAcebook LOGIN Failed, Player Probaly canceled");
            busyTakingAScreenshot = false;
            busyPostingFacebookFeed = false;
        }
        else
        {
            Debug.Log("FAcebookLogin Success");
            GA.API.Design.NewEvent("Facebook:SuccesfulSignIn");

            // Both checks read the key before the second block sets it. On the first successful
            // login, the profile request and the reward both happen; after that, neither does.
            if (PlayerPrefs.GetInt("FacebookLoginCompleted") != 1)
            {
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                FB.API("/me", HttpMethod.GET, LogCallbackMe);



            }
            if (PlayerPrefs.GetInt("FacebookLoginCompleted") != 1)
            {
                PlayerPrefs.SetInt("FacebookLoginCompleted", 1);
                RewardFacebookLogIn();
            }

            // The flag is cleared before the restart, and TakeScreenshot captures a new frame
            // rather than reusing the earlier bytes.
            if (busyTakingAScreenshot)
            {
                busyTakingAScreenshot = false;
                StartCoroutine(TakeScreenshot());
            }

            Debug.Log("busyPostingFacebookFeed: " + busyPostingFacebookFeed);
            // The flag is cleared first, then the saved values go back to PostLinkToFeed in its
            // parameter order, with linkName before imageURL.
            if (busyPostingFacebookFeed)
            {
                busyPostingFacebookFeed = false;
                PostLinkToFeed(savedSampleTitle, savedSampleDescription, savedURL, savedLinkName, savedImageURL);
            }
        }

    }

    void CallFBLogout()
    {
        FB.Logout();

    }

    /// <summary>
    /// Parses the /me response as a JSON object and reads email, first_name and last_name, then
    /// passes them with the source "Facebook" to ClientInteraction. Unparsable text, a missing key
    /// or a non-string value throws. The exception is caught, and its message goes to
    /// GA.API.Error.NewEvent.
    /// </summary>
    void LogCallbackMe(FBResult response)
    {
        try
        {
            var dict = Facebook.MiniJSON.Json.Deserialize(response.Text) as Dictionary<string, object>;
            //Get Email
            string emailField = (string)dict["email"];
            //Get First Name
            string firstNameField = (string)dict["first_name"];
            //Get Last Name
            string lastNameField = (string)dict["last_name"];
            StartCoroutine( ClientInteraction.Instance.AddEmailViaPHPScript(firstNameField, lastNameField, emailField, "Facebook"));
        }
        catch (Exception Ex)
        {
            GA.API.Error.NewEvent(GA_Error.SeverityType.error, Ex.Message);
        }
    }
    #endregion


    #region Share on facebook feed reward
    /// <summary>
    /// Marks sharing as done, removes the free-reward buttons when the Menu scene is loaded, and
    /// adds the coins named by the "Share on Facebook Reward" setting. int.Parse throws if that
    /// setting is not an integer.
    /// </summary>
    public void ShareOnFBReward()
    {
        PlayerPrefs.SetInt("SharingOnFaceBook",1);
        if (Application.loadedLevelName == "Menu")
        {
            Menu.Instance.DestroyFreeButtons();
        }
        Debug.Log("FB Share Reward Received");
        Coins.AddCoins(int.Parse(GameEngine.GetSettingBlock("Share on Facebook Reward")));
    }

    /// <summary>
    /// Same pattern for login; in the Menu scene it also shows the share button.
    /// </summary>
    public void RewardFacebookLogIn()
    {
        if (Application.loadedLevelName == "Menu")
        {
            Menu.Instance.DestroyFreeButtons();
            Menu.Instance.ShareFacebookButton.gameObject.SetActive(true);
        }
        Coins.AddCoins(int.Parse(GameEngine.GetSettingBlock("Sign In With Facebook Reward")));

        Debug.Log("FB Reward Received");
    }
    #endregion

    #region Screenshot

    IEnumerator TakeScreenshot()
    {
        GameEngine.PlaySoundPitch("Camera");
        GA.API.Design.NewEvent("Facebook:ScreenshotButtonPressed");
        // Waiting for the end of the frame lets rendering finish, so ReadPixels copies the
        // completed frame.
        yield return new WaitForEndOfFrame();


        int width = Screen.width;
        int height = Screen.height;
        // The texture only lives until the PNG bytes exist, so it is destroyed right after
        // encoding.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        screenshot = tex.EncodeToPNG();
        Destroy(tex);

        if (isInit == false)
        {
            ClientInteraction.Instance.DisplayClientMessage("Connection Error", "Cannot connect to Facebook", true, false, "OK", string.Empty, null, true);   
            yield break;
        }

        // The flag makes LoginCallback restart this coroutine after a successful login, which
        // captures a fresh screenshot.
        if (FB.IsLoggedIn == false)
        {
            ClientInteraction.Instance.DisplayClientMessage("Not Logged in", "Please log in to facebook first.", true, true, "Later", "Log In", LogInAfterMessageAccept, true);   
            busyTakingAScreenshot = true;

            yield break;

        }
        GA.API.Design.NewEvent("Facebook:ScreenshotPosted");
        ClientInteraction.Instance.DisplayClientInputBox("Post to Facebook", "Message:", string.Empty, "Enter a message here", string.Empty,false, PostScreenshotToFacebook);
    }
    /// <summary>
    /// The input box calls this with the user's choice and text; the third argument is ignored. On
    /// accept, the PNG and the message go as a form to me/photos, and the result reaches Callback
    /// only to be logged.
    /// </summary>
    void PostScreenshotToFacebook(bool accepted, string message, string unused)
    {
        if (accepted)
        {
            Debug.Log("Posting screenshot to facebook.");
            WWWForm wwwForm = new WWWForm();
            wwwForm.AddBinaryData("image", screenshot, "InteractiveConsole.png");
            wwwForm.AddField("message", message);
            FB.API("me/photos", HttpMethod.POST, Callback, wwwForm);

            // The image bytes are dropped once the form holds them.
            screenshot = null;
        }
        else
        {
            Debug.Log("Facebook screenshot: cancel button pressed.");
        }
    }

    /// <summary>
    /// Only an accepted prompt closes the message and starts login; declining leaves any pending
    /// flags as they are.
    /// </summary>
    void LogInAfterMessageAccept(bool Accepted)
    {
        if (Accepted)
        {
            ClientInteraction.Instance.CancelClientMessage();
            CallFBLogin();
        }
    }



    #endregion

    #region Get tbucks free from facebook
    /// <summary>
    /// Same init check as the other actions, then login only; the rewards come from LoginCallback.
    /// </summary>
    public void FacebookLoginFromFreeTbucks()
    {

        if (isInit == false)
        {
            ClientInteraction.Instance.DisplayClientMessage("Connection Error", "Cannot connect to Facebook", true, false, "OK", string.Empty, null, true);   
            return;

        }

        CallFBLogin();
    }
    #endregion
    /// <summary>
    /// Draws an IMGUI button at least 100 pixels tall and returns true on the frame it is clicked.
    /// </summary>
    private bool Button(string label)
    {
        return GUILayout.Button(label, GUILayout.MinHeight(100f));
    }

    void Callback(FBResult result)
    {
        Debug.Log("Callback Result:" + result);
    }
}
