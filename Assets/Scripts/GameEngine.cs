/*
 * Acts as a single persistent engine object that plays named sound effects, reads game settings
 * from a text block in PlayerPrefs, reacts to memory warnings and offers rotation-angle helpers.
 * Awake keeps only the first instance and loads stored volumes, and Start begins polling the scene
 * for a SoundsForThisLevel object whose clip array becomes the lookup table for sounds. Every
 * PlaySound overload ends in the nine-argument version, which adds an AudioSource to this object
 * and records it in AllSoundsPlaying. The fade and destroy helpers later search, fade, remove and
 * destroy those same tracked sources.
 */
using UnityEngine;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class GameEngine : MonoBehaviour {

    /// <summary>
    /// Not read or written anywhere in this class.
    /// </summary>
    public static string GameName;

    /// <summary>
    /// Multiplier applied to each effect's volume when PlaySound starts it, so changing it leaves
    /// sounds already playing unchanged.
    /// </summary>
    public static float FXVolume;
    public static float MusicVolume;
    AudioSource Music;

    /// <summary>
    /// Set by the first Awake; any later GameEngine whose Awake sees it set destroys its own
    /// GameObject.
    /// </summary>
    public static bool Loaded = false;
#pragma warning disable 0414
    /// <summary>
    /// Clip lookup table used by name in PlaySound; filled from SoundsForThisLevel, either lazily
    /// on first play or by the Start coroutine.
    /// </summary>
    static AudioClip[] AllSoundsForLevel = null;
#pragma warning restore 0414

    /// <summary>
    /// Multicast callbacks run by CancelClientMessage when it is not null.
    /// </summary>
    public delegate void CancelClientMessageFunction();
    public static CancelClientMessageFunction CancelClientMessageFunctions;

    public delegate void DisplayClientMessageFunction(string Title, string MessageToDisplay, bool ShowButton);
    public static  DisplayClientMessageFunction DisplayClientMessageFunctions;

    public bool DebugMode = false;
    public static bool StaticDebugMode = false;
    /// <summary>
    /// Sources created by PlaySound; entries can become Unity-null after Destroy, so every loop
    /// over it checks for null.
    /// </summary>
    List<AudioSource> AllSoundsPlaying;

    public static float timeOfLastMemoryWarning;

    /// <summary>
    /// Raised once from the first Awake with the argument "Done".
    /// </summary>
    public static event System.Action<string> GameEngineReady;

    public AudioClip memoryWarningSound;

    #region Singleton
   
    public static GameObject ThisGameObject ;
        
    public static GameEngine Instance
    {
        get {
            // Requires Awake to have set ThisGameObject first.
            if (instance == null)
            {
                instance = ThisGameObject.GetComponent<GameEngine>();
            }
            return instance;
        }
    }

    private static GameEngine instance;

    #endregion

    public bool allowLandscapeOrientationFlipping = true;

    
    /// <summary>
    /// Unloads assets and collects garbage only when more than 10 seconds have passed since the
    /// previous warning, then logs one of two analytics steps kept in PlayerPrefs.
    /// </summary>
    public void ReceivedMemoryWarning(string message)
    {
        Debug.Log("ReceivedMemoryWarning");

         if (Time.time - timeOfLastMemoryWarning > 10)
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        // Updated on every call, including skipped ones, so warnings arriving less than 10 seconds
        // apart keep postponing the unload.
        timeOfLastMemoryWarning = Time.time;

        if (memoryWarningSound != null && DebugMode)
        {
            GameEngine.PlaySound(false, true, 1f,1f, false, true, true, true, memoryWarningSound);
        }

        // This check runs before the empty-status check, so the first warning sets the status to
        // FirstMemoryWarningReceived and then matches neither branch in the same call.
        if (PlayerPrefs.GetString("MemoryWarningStatus") == "FirstMemoryWarningAdressed")
        {
            GA.API.Design.NewEvent("MemoryWarning:2:" + Application.loadedLevelName);
            PlayerPrefs.SetString("MemoryWarningStatus", "SecondMemoryWarningReceived");
        }

        // Only an empty status, as on first run, logs the first event; any other value is left
        // unchanged.
        if (PlayerPrefs.GetString("MemoryWarningStatus") == "")
        {
            GA.API.Design.NewEvent("MemoryWarning:1:" + Application.loadedLevelName);
            PlayerPrefs.SetString("MemoryWarningStatus", "FirstMemoryWarningReceived");
        }
    }

    /// <summary>
    /// Set to the active scene name once the sound table for that scene has been found.
    /// </summary>
    public static string levelThatWasLoaded = "";
    
    public static void CancelClientMessage()
    {
        if (CancelClientMessageFunctions!=null)
        {
            CancelClientMessageFunctions();
        }
        

    }

    /// <summary>
    /// Reads from the settings text stored in PlayerPrefs under "GameSettings".
    /// </summary>
    public static string GetSettingBlock(string BlockName)
    {
        return GetSettingBlock(BlockName, PlayerPrefs.GetString("GameSettings"));
    }

    public static string GetSettingBlock(string BlockName, string stringToSearch)
    {
        string SearchStart = "#" + BlockName + " Start#";
        string SearchEnd = "#" + BlockName + " End#";

        // Skips one character after the start marker and one before the end marker; for "#A
        // Start#\nx,y\n#A End#", s = 1, startOfContent = 10, e = 13, giving "x,y".
        int s = stringToSearch.IndexOf(SearchStart) +1;	
        int e = stringToSearch.IndexOf(SearchEnd)-1;
        int startOfContent = s + SearchStart.Length;

        //check if search terms found
        if (s == 0 || e == -1 || e - startOfContent < 0)
        {
            // A missing start gives s = 0; a missing end gives e = -2, which the negative length
            // catches. Both log and return "".
            Debug.LogError("Could not find -" + BlockName + "- in:" + stringToSearch);
            return "";
        }
        string foundSub = stringToSearch.Substring(startOfContent ,e-startOfContent);
        return foundSub;
    }

    public static string GetSettingField(string Setting, string Name, string Field)
    {
        return GetSettingField(Setting, Name, Field, PlayerPrefs.GetString("GameSettings"));
    }

    /// <summary>
    /// Reads a CSV-style table: the "&lt;Setting&gt; Fields" block names the columns and the
    /// "&lt;Setting&gt;" block holds one row per line, keyed by its first column. For fields
    /// "Name,Speed" and rows "Car,10\nBike,5", asking Bike/Speed returns "5".
    /// </summary>
    public static string GetSettingField(string Setting, string Name, string Field, string stringToSearch)
    {
        string FieldsBlock = GetSettingBlock(Setting + " Fields", stringToSearch);

        string[] Fields = Regex.Split(FieldsBlock, ",");
        int FieldFound = 0;
        // The last matching column wins; an unknown field leaves index 0, so the row's key column
        // is returned.
        for (int i = 0; i <= Fields.Length - 1; i++)
        {
            if (Fields[i] == Field)
            {
                FieldFound = i;
            }
        }

        string ContentBlock = GetSettingBlock(Setting, stringToSearch);

        string[] Content = Regex.Split(ContentBlock, @"\n");
        foreach (string CLine in Content)
        {
            string[] CFields = Regex.Split(CLine, ",");
            if (Name == CFields[0])
            {
                return CFields[FieldFound];
            }
        }

        // Returned when no row's first column equals Name.
        return "Not Found";
    }


    void Awake()
    {
        gameObject.name = "GameEngine";
        // Copied before the duplicate check, so it runs on every instance.
        StaticDebugMode = DebugMode;
        if (Loaded)
        {
            Debug.Log("There is already a gameEngine in the scene, destroy this one.");
            Destroy(gameObject);
            return;
        }
        
        Loaded = true;
        AllSoundsPlaying = new List<AudioSource>();
        ThisGameObject = gameObject;
        Application.targetFrameRate = 1200;

		// On first run both volumes default to 1, and the flag stops later runs from resetting
		// them.
		if (PlayerPrefs.GetInt("MusicVolumeAjusted")==0)
		{
			PlayerPrefs.SetFloat("FXVolume",1f);
			PlayerPrefs.SetFloat("MusicVolume",1f);
			PlayerPrefs.SetInt("MusicVolumeAjusted",1);
		}

        FXVolume = PlayerPrefs.GetFloat("FXVolume");
        MusicVolume=PlayerPrefs.GetFloat("MusicVolume");

        if (GameEngineReady!=null)
        {
            GameEngineReady("Done");
        }

        // Unless "Disable Adverts" is 1, sets the IAD_enabled and CB_enabled flags of the loaded
        // GA_Settings asset to false.
        if (PlayerPrefs.GetInt("Disable Adverts") != 1)
        {
            GA_Settings ga_settings = (GA_Settings) Resources.Load("GameAnalytics/GA_Settings", typeof(GA_Settings));
            ga_settings.IAD_enabled = false;
            ga_settings.CB_enabled = false;
        }
  
    }


    void Start()
    {

		// Starts the coroutine that waits for the scene's sound table.
		StartCoroutine(OnLevelWasLoaded());
        // Allows only the two landscape orientations to autorotate.
        if (allowLandscapeOrientationFlipping)
        {
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
            Screen.orientation = ScreenOrientation.AutoRotation;

        }
    }


    /// <summary>
    /// Instance wrapper with one argument, so it can be reached through Unity's SendMessage.
    /// </summary>
    public void AdjustMusicVolumeFromMessage(float Volume)
    {
        AdjustMusicVolume(Volume);
    }

    /// <summary>
    /// Finds the music source by the path Sounds/Music and takes its volume from PlayerPrefs, not
    /// from MusicVolume.
    /// </summary>
    public static void PlayMusic()
    {
        GameObject MusicGO = GameObject.Find("Sounds/Music");
        AudioSource MusicAS = MusicGO.GetComponent<AudioSource>();

        MusicAS.volume = PlayerPrefs.GetFloat("MusicVolume");
        MusicAS.enabled = true;
        MusicAS.Play();
    }

    /// <summary>
    /// Changes the live music source and stores the value so PlayMusic and the next Awake use it.
    /// </summary>
    public static void AdjustMusicVolume(float Volume)
    {
        GameObject MusicGO = GameObject.Find("Sounds/Music");
        AudioSource MusicAS = MusicGO.GetComponent<AudioSource>();

        MusicAS.volume = Volume;
        MusicVolume = Volume;
        PlayerPrefs.SetFloat("MusicVolume",MusicVolume);
    }

    public static void AdjustFXVolume(float Volume)
    {
        FXVolume = Volume;
        PlayerPrefs.SetFloat("FXVolume",FXVolume);
    }

    public static AudioSource PlaySoundPitch(string SoundToPlay)
    {
        return PlaySoundPitch(SoundToPlay, 1f);
    }

    /// <summary>
    /// Text in the form "name-pitch" plays the named clip at that fixed pitch, e.g. "Jump-1.5"
    /// plays Jump at pitch 1.5, parsed with invariant culture; text without a dash plays with
    /// random pitch.
    /// </summary>
    public static AudioSource PlaySoundPitch(string SoundToPlay, float Volume)
    {
        if (SoundToPlay.Contains("-"))
        {
            string[] TempSoundToPlay = SoundToPlay.Split("-"[0]);
            return PlaySound(TempSoundToPlay[0], false, true, float.Parse(TempSoundToPlay[1], CultureInfo.InvariantCulture.NumberFormat), Volume, false, true, false, true);
        }
        else
        {
            return PlaySound(SoundToPlay, true, Volume);
        }
    }

    public static AudioSource  PlaySound(string SoundToPlay, float Volume)
    {
        return PlaySound(SoundToPlay, false, Volume);
    }

    public AudioSource PlaySoundFromMessage(string SoundToPlay)
    {
        return PlaySound(SoundToPlay);
    }

    public static AudioSource PlaySound(string SoundToPlay)
    {
        return PlaySound(SoundToPlay, false, 1);
    }

    /// <summary>
    /// Deletes every stored preference, including volumes and settings, and then reloads the
    /// current scene.
    /// </summary>
    void ResetGame()
    {
        PlayerPrefs.DeleteAll();

        for (int i = 0; i <= 9; i++)
        {
        }

        Application.LoadLevel(Application.loadedLevelName);
    }

    /// <summary>
    /// Default options: single instance, no interruption, and removal when playback ends.
    /// </summary>
    public static AudioSource PlaySound(string SoundToPlay, bool RandomPitch, float Volume)
    {
        return PlaySound(SoundToPlay, RandomPitch, false, 1,  Volume, false, true, false, true);
    }

    void Testfunction()
    {
    }

    /// <summary>
    /// A fixed pitch of -1 plays the clip backwards from its end.
    /// </summary>
    public static AudioSource PlaySoundReverse(string SoundToPlay)
    {
        return PlaySound(SoundToPlay, false, true, -1, 1, false, true, false, true);
    }

    public static AudioSource PlaySound(string SoundToPlay, bool Loop)
    {
        return PlaySound(SoundToPlay, false, true, 1, 1, Loop, true, false, true);
    }

    public static AudioSource PlaySound(string SoundToPlay, bool RandomPitch, bool FixedPitch)
    {
        return PlaySound(SoundToPlay, RandomPitch, FixedPitch, 1, 1);
    }

    public static AudioSource PlaySound(string SoundToPlay, bool RandomPitch, bool FixedPitch, float thePitch, float Volume)
    {
        return PlaySound(SoundToPlay, RandomPitch, FixedPitch, thePitch, Volume, false, true, false, true);
    }

    /// <summary>
    /// Polls once per frame until the scene provides SoundsForThisLevel, logging once after the
    /// third failed attempt, then caches its clips.
    /// </summary>
    IEnumerator OnLevelWasLoaded()
    {
        AllSoundsForLevel = null;
        GameObject SoundGO = null;
        int count = 0;
        while (SoundGO == null)
        {
            SoundGO = GameObject.Find("SoundsForThisLevel");
            if (SoundGO == null && count == 2)
            {
                Debug.Log("Could not find SoundsForThisLevel in the scene.");
            }
            count++;
            yield return true;
        }

        AllSoundsForLevel = SoundGO.GetComponent<SoundsForThisLevel>().AllSoundsForLevel;
        levelThatWasLoaded = Application.loadedLevelName;

        yield break;
 
    }

    //externally loaded sound have no SFTL, Therefore if level is still needed and no sound is found include newly loaded sound

    public static AudioSource PlaySound(bool RandomPitch, bool FixedPitch, float thePitch, float Volume, bool Loop, bool SingleInstance, bool InterruptCurrentSound, bool DestroyWhenDone, AudioClip newSound)
    {
        // If the table is still empty, it is first loaded from the scene so the appended clip does
        // not replace it.
        if (AllSoundsForLevel == null)
        {
            
            GameObject SoundGameObject = GameObject.Find("SoundsForThisLevel");
            if (SoundGameObject == null)
            {
                Debug.Log("Missing SoundsForThisLevel object in scene");
                return null;
            }
            AllSoundsForLevel = SoundGameObject.GetComponent<SoundsForThisLevel>().AllSoundsForLevel;
        }

        // Appends the clip so the name lookup in the main overload finds it; each call adds
        // another entry.
        AllSoundsForLevel = new List<AudioClip>(AllSoundsForLevel) { newSound }.ToArray();
        return PlaySound(newSound.name, RandomPitch, FixedPitch, thePitch, Volume, Loop, SingleInstance, InterruptCurrentSound, DestroyWhenDone);
    }

    /// <summary>
    /// The other overloads call this one. It finds the clip by name, sets pitch and volume, applies
    /// the single-instance rule, starts playback and arranges cleanup. It returns null when the
    /// clip is not found or a same-named sound is already playing without interruption.
    /// </summary>
    public static AudioSource PlaySound(string SoundToPlay, bool RandomPitch, bool FixedPitch, float thePitch, float Volume, bool Loop, bool SingleInstance, bool InterruptCurrentSound, bool DestroyWhenDone)
    {
        // Added first, so every early return below must destroy it again.
        AudioSource NewClip = (AudioSource)Instance.gameObject.AddComponent("AudioSource");
        bool NewFound = false;

        if (AllSoundsForLevel == null)
        {
            GameObject SoundGameObject = GameObject.Find("SoundsForThisLevel");
            if (SoundGameObject == null)
            {
                Debug.Log("Missing SoundsForThisLevel object in scene");
                GameObject.Destroy(NewClip);
                return null;
            }
            AllSoundsForLevel = SoundGameObject.GetComponent<SoundsForThisLevel>().AllSoundsForLevel;
        }


        // If several clips share a name, the last one wins; null entries log an error on every
        // call.
        foreach (AudioClip clip in AllSoundsForLevel)
        {
            if (clip != null && clip.name == SoundToPlay)
            {
                NewClip.clip = clip;
                NewFound = true;
            }
            if (clip == null)
            {
                Debug.LogError("At least one of the clips in allsounds for this level is empty");
            }
            
        }

        if (!NewFound)
        {
            Debug.Log("Could not find " + SoundToPlay + " in sounds for this level. Please add the sound.");
            GameObject.Destroy(NewClip);
            return null;
        }

        // FixedPitch takes precedence over RandomPitch.
        if (FixedPitch)
        {
            NewClip.pitch = thePitch;
        }
        else
        {
            if (RandomPitch)
            {
                NewClip.pitch = Random.Range(0.8f, 1.2f);
            }
            else
            {
                NewClip.pitch = 1;
            }

        }
        // For example, FXVolume 0.5 and Volume 0.8 give 0.4.
        NewClip.volume = FXVolume * Volume;

        // Negative pitch plays backwards, so playback must start at the clip's end.
        if (NewClip.pitch < 0)
        {
            NewClip.time = NewClip.clip.length;
        }

        AudioSource SearchClip = null;



        if (SingleInstance)
        {

            foreach (AudioSource SoundPlaying in Instance.AllSoundsPlaying)
            {
                // Reads clip.name, so every tracked source is expected to have a clip.
                if (SoundPlaying != null && SoundPlaying.clip.name == SoundToPlay)
                {
                    SearchClip = SoundPlaying;
                }
            }
            if (SearchClip != null)
            {
                GameObject.Destroy(NewClip);
                if (!InterruptCurrentSound)
                {
                    return null;
                }
                else
                {
                    // The existing source restarts with its own pitch and volume; the values set
                    // above are discarded along with the new source.
                    NewClip = SearchClip;
                }
            }
        }

        // Only newly created sources are added, which keeps a reused source from being listed
        // twice.
        if (SearchClip == null)
        {
            Instance.AllSoundsPlaying.Add(NewClip);
        }
        NewClip.enabled = true;
        NewClip.Play();

        // Looping sources get no cleanup coroutine, so they stay until a DestroySound or fade
        // method removes them.
        if (Loop)
        {
            NewClip.loop = true;
        }
        else
        {
            if (DestroyWhenDone)
            {
                Instance.StartCoroutine(DestroySoundWhenFinishedPlaying(NewClip));
            }

        }
        return NewClip;
    }

    /// <summary>
    /// Targets the last tracked source with that clip name; if none matches, null is passed on and
    /// the fade step is skipped.
    /// </summary>
    public static void FadeSoundVolume(string SoundToFade, float TargetVolume, float fadeTime, bool DestroyWhenDone)
    {
        AudioSource AudioSourceToFade = null;
        foreach (AudioSource SoundInAllSounds in Instance.AllSoundsPlaying.ToArray())
        {
            if (SoundInAllSounds != null && SoundInAllSounds.clip.name == SoundToFade)
            {
                AudioSourceToFade = SoundInAllSounds;
            }
        }
        GameEngine.FadeSoundVolume(AudioSourceToFade, TargetVolume, fadeTime, DestroyWhenDone);
    }


    public static void FadeSoundVolume(AudioSource AudioSourceToFade, float TargetVolume, float fadeTime, bool DestroyWhenDone)
    {


        Instance.StartCoroutine(FadeSoundVolumeIEnumerator(AudioSourceToFade, TargetVolume, fadeTime, DestroyWhenDone));

    }

    public static void FadeMasterVolume(float TargetVolume, float fadeTime)
    {
        Instance.StartCoroutine(FadeMasterVolumeIEnumerator(TargetVolume, fadeTime));
    }

    /// <summary>
    /// Each frame lerps from the current volume toward the target with a rising fraction, so the
    /// change eases out instead of being linear; the last step sets the exact target.
    /// </summary>
    static IEnumerator FadeMasterVolumeIEnumerator(float TargetVolume, float fadeTime)
    {
        float startTime = Time.time;
        while (Time.time - startTime < fadeTime)
        {
            AudioListener.volume = Mathf.Lerp(AudioListener.volume, TargetVolume, (Time.time - startTime) / fadeTime);
            yield return true;
        }

        AudioListener.volume = TargetVolume;
    }





    /// <summary>
    /// Time-based like the master fade; a zero fadeTime skips the loop and sets the target at once.
    /// </summary>
    static IEnumerator FadeSoundVolumeIEnumerator(AudioSource AudioSourceToFade, float TargetVolume, float fadeTime, bool DestroyWhenDone)
    {
        if (AudioSourceToFade != null)
        {
            float startTime = Time.time;
            while (Time.time - startTime < fadeTime)
            {
                AudioSourceToFade.volume = Mathf.Lerp(AudioSourceToFade.volume, TargetVolume, (Time.time - startTime) / fadeTime);

                yield return true;
            }
            AudioSourceToFade.volume = TargetVolume;

        }
        // Runs even when no source was found.
        if (DestroyWhenDone)
        {
            Instance.AllSoundsPlaying.Remove(AudioSourceToFade);
            GameObject.Destroy(AudioSourceToFade);
        }


    }

    /// <summary>
    /// Ends when playback stops or the source has already been destroyed elsewhere, then removes it
    /// from tracking.
    /// </summary>
    public static IEnumerator DestroySoundWhenFinishedPlaying(AudioSource Audio)
    {
        while (Audio != null && Audio.isPlaying)
        {
            yield return true;
            
        }
        Instance.AllSoundsPlaying.Remove(Audio);
        GameObject.Destroy(Audio);
    }

    public static void DestroySound(AudioSource Audio)
    {
        
        Instance.AllSoundsPlaying.Remove(Audio);
        GameObject.Destroy(Audio);   
    }

    public static void DestroySound(string soundToDestroy)
    {
        // Iterates a copy so entries can be removed from the list during the loop; every match is
        // destroyed.
        foreach (AudioSource SoundInAllSounds in Instance.AllSoundsPlaying.ToArray())
        {
            if (SoundInAllSounds != null)
            {
                if (SoundInAllSounds.clip.name == soundToDestroy)
                {
                    Instance.AllSoundsPlaying.Remove(SoundInAllSounds);
                    GameObject.Destroy(SoundInAllSounds);
                }
            }
        }
    }

    public static void FadeOutAndDestroySound(string soundToDestroy, float time)
    {
        foreach (AudioSource SoundInAllSounds in Instance.AllSoundsPlaying.ToArray())
        {
            if (SoundInAllSounds != null)
            {
                if (SoundInAllSounds.clip.name == soundToDestroy)
                {
                    // Removed from tracking at once, so later lookups by name no longer see it
                    // while it fades.
                    Instance.AllSoundsPlaying.Remove(SoundInAllSounds);
                    GameEngine.FadeOutAndDestroySound(SoundInAllSounds, time);
                }
            }
        }
    }

    IEnumerator DestroySoundAfterDelay(AudioSource soundToDestroy, float delay)
    {
        yield return new WaitForSeconds(delay);
        GameObject.Destroy(soundToDestroy );
    }
    
   

    public static void FadeOutAndDestroySound(AudioSource soundToFade, float time)
    {
        // iTween tweens the source's volume to zero over the given time.
        iTween.AudioTo(Instance.gameObject, iTween.Hash("audiosource", soundToFade,
            "volume", 0f, "time", time));

        // Destroys the source 0.1 seconds after the fade should have ended.
        Instance.StartCoroutine(Instance.DestroySoundAfterDelay(soundToFade, time+0.1f));

         

    }

    /// <summary>
    /// Does not remove entries from AllSoundsPlaying; they become Unity-null once destroyed and are
    /// then skipped by the null checks.
    /// </summary>
    public static void FadeOutAndDestroyAllSounds(float time)
    {
        foreach (AudioSource SoundInAllSounds in Instance.AllSoundsPlaying.ToArray())
        {
            if (SoundInAllSounds != null)
            {
                FadeOutAndDestroySound(SoundInAllSounds, time);
            }
        }

    }
    
    public static void DestroyAllSounds()
    {
       
        foreach (AudioSource SoundInAllSounds in Instance.AllSoundsPlaying.ToArray())
        {
            if (SoundInAllSounds != null)
            {
                Debug.Log("Destroy:" + SoundInAllSounds.clip.name);
                GameObject.Destroy(SoundInAllSounds);
            }
        }
        Instance.AllSoundsPlaying.Clear();


        // Also catches AudioSources on this object and its children that were never tracked;
        // Destroy takes effect at frame end, so sources from the first pass are found and logged
        // again.
        AudioSource[] allAudio = Instance.gameObject.GetComponentsInChildren<AudioSource>();

        foreach (AudioSource soundToDestroyNow in allAudio)
        {
            if (soundToDestroyNow != null)
            {
                Debug.Log("Destroy:" + soundToDestroyNow.clip.name);
                GameObject.Destroy(soundToDestroyNow);
            }
        }

    }

    /// <summary>
    /// Depth first: each child's subtree is set before the parent itself.
    /// </summary>
    public static void SetActiveRecursively(Transform Parent, bool State)
    {
        foreach (Transform Child in Parent)
        {
            Child.gameObject.SetActive(State);
            SetActiveRecursively(Child, State);
        }
        Parent.gameObject.SetActive(State);
    }

    /// <summary>
    /// Covers descendants only; the parent's own renderer is left unchanged.
    /// </summary>
    public static void SetRendererRecursively(Transform Parent, bool State)
    {
        foreach (Transform Child in Parent)
        {
            if (Child.gameObject.renderer != null)
            {
                Child.gameObject.renderer.enabled = State;
            }
            SetRendererRecursively(Child, State);
        }
    }

    /// <summary>
    /// The argument is appended to "Sounds" with no separator, so it must supply any path separator
    /// itself, e.g. "/Music" finds Sounds/Music.
    /// </summary>
    public static void StopSound(string SoundToStop)
    {
 
        GameObject SoundGO = GameObject.Find("Sounds" + SoundToStop);
        SoundGO.GetComponent<AudioSource>().Stop();
        
    }

    void Update()
    {
    }

    
    public static float GetPitch(Quaternion rotation)
    {
        Vector3 v = rotation * Vector3.forward;

        // the atan2 gives us pitch angle
        // use the angle between the vector and the XZ plane. (the horizontal plane you see before you)
        // the found result is in radians, so it will be converted to degrees

        float pitch = Mathf.Atan2(v.y, new Vector2(v.x, v.z).magnitude);

        // Range is -90 to 90; a forward vector (0, 0.5, 0.866) gives atan2(0.5, 0.866) = 30
        // degrees.
        return pitch * Mathf.Rad2Deg;

    }

    public static float GetRoll(Quaternion rotation)
    {
        Vector3 v = rotation * Vector3.left;

        // to calculate roll, the transformation of the left vector is used,
        // measured against the XZ plane.

        float roll = Mathf.Atan2(v.y, new Vector2(v.x, v.z).magnitude);

        // Positive when the left side is raised above the horizontal plane.
        return roll * Mathf.Rad2Deg;



    }

    public static float GetYaw(Quaternion rotation)
    {
        Vector3 v = rotation * Vector3.forward;

        // Heading about the Y axis measured from +Z toward +X; a forward vector (1, 0, 0) gives 90
        // degrees, and the range is -180 to 180.
        float yaw = Mathf.Atan2(v.x, v.z);

        return yaw * Mathf.Rad2Deg;
    }

    public static float GetYaw360(Quaternion rotation)
    {
        float yaw = GetYaw(rotation);
        // Moves negative headings into 0 to 360, e.g. -90 becomes 270.
        if (yaw < 0)
        {
            yaw += 360;
        }

        return yaw;
    }
}
