/*
 * Runs a loading scene that waits five seconds, then stress-tests the device by spawning copies of
 * a cube until the frame rate falls. It reports the result and hardware specs to GameAnalytics,
 * then fades into the next level. Start launches LoadStartScene. Lightning animates bolts along
 * splines, and WaitForMusicToFinish chains into the same loading step once its audio ends. The
 * benchmark reads FPSCounter's static frame rates, compares them with thresholds from GameEngine
 * settings, and waits for any open ClientInteraction message to close before showing its own
 * loading message.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour
{
    public string LevelToLoad;
    public float ClientLogoDisplayTime = 1f;
    public GameObject InAssociationWith;
    public GameObject ClientLogo;
    public GameObject BelvavelLogo;
    public GameObject LightningTarget;
    public LightningBolt[] Bolts;
    public SplineController[] TheSplineControllers;
    public bool PlayMusic;
    
    
    public GameObject benchMarkCube;
    public GameObject raldaliaLogo;
    
    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so the five-second wait delays the benchmark
    /// without blocking frames.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(5);

        StartCoroutine(LoadStartScene());
        
                
        yield return true;
    }

    IEnumerator Lightning() 
    {
        // Timeline from the coroutine's start: the iTween delay of 2 puts the target's rise at 4
        // to 5 seconds, and the first bolt lights at 4.9 seconds, with one more every 0.1 seconds.
        yield return new WaitForSeconds(2);

        iTween.MoveTo(LightningTarget, iTween.Hash("y", 9.5f, "time", 1.0f, "easetype", "easeOutSine", "islocal", true, "delay", 2f));
        
        foreach (SplineController TheSplineController in TheSplineControllers) 
        {
            TheSplineController.StartSpline();
        }

        yield return new WaitForSeconds(2.8f);

        foreach (LightningBolt Bolt in Bolts) 
        {
            yield return new WaitForSeconds(0.1f);
            Bolt.enabled = true;
        }
    }
    
    IEnumerator WaitForMusicToFinish()
    {
        yield return new WaitForSeconds(2f);
        audio.Play();

        // Polls every 0.2 seconds, so loading begins up to 0.2 seconds after the clip stops.
        while(true)
        {
             yield return new WaitForSeconds(0.2f);
            
             if(!audio.isPlaying)
             {
                 break;
             }
        }
                
        StartCoroutine(LoadStartScene());
    }
    
    IEnumerator LoadStartScene()
    {
        int count = 0;
        int cubeCount = 0;
        // The template is activated first so that every clone is created active and adds render
        // load.
        benchMarkCube.SetActive(true);
        
        Vector3 cubeCreatePosition = benchMarkCube.transform.position;
        // Phase one spawns one more cube each frame than the frame before, so after k frames there
        // are k(k+1)/2 cubes (10 frames gives 55). It runs until FramesPerSec is 15 or lower.
        while(FPSCounter.FramesPerSec > 15)
        {
            count++;
            for(int i = 1; i <= count; i++)
            {
                Instantiate(benchMarkCube, cubeCreatePosition, Quaternion.identity);
                cubeCount++;
            }
            yield return true;
        }
        // Phase two adds 1% of the current total per frame, using integer division (550 cubes adds
        // 5), and at least one, until FramesPerSec is 10 or lower.
        while(FPSCounter.FramesPerSec > 10)
        {
            for(int i = 1; i <= Mathf.Max(1, cubeCount/100); i++)
            {
                Instantiate(benchMarkCube, cubeCreatePosition, Quaternion.identity);
                cubeCount++;
            }
            yield return true;
        }
        
        Debug.Log(cubeCount + " cubes created.");
        // Keeps the text before the first '@', or the whole string if there is none.
        string[] proc = SystemInfo.processorType.Split('@');
        Debug.Log("Processor speed:" + proc[0]);
        Debug.Log("Benchmark Loading Framerate:" + FPSCounter.averageFramesPerSec);
        
        GA.API.Design.NewEvent("Benchmark:Loading:Framerate:"+ SystemInfo.deviceModel, FPSCounter.averageFramesPerSec);
        GA.API.Design.NewEvent("Benchmark:Loading:CubesCreated", cubeCount);
        
        string loadingFramerate = GameEngine.GetSettingBlock("DeviceNotCapable Loading Scene Framerate");
        string cubeCountString = GameEngine.GetSettingBlock("DeviceNotCapable Cube Count");
        
        // The check runs only when both settings are non-empty and cubes exist. int.Parse throws
        // on non-numeric setting text. For example, a threshold of 20 with an average of 18 shows
        // the not-capable notice.
        if(loadingFramerate != string.Empty && cubeCountString != string.Empty && cubeCount != 0)
        {
            if(FPSCounter.averageFramesPerSec < int.Parse(loadingFramerate) || cubeCount < int.Parse(cubeCountString))
            {
                ClientInteraction.DisplayDeviceNotCapable();
            }
        }
        // GetInt returns 0 for a missing key. Setting the flag before sending means the spec
        // events go out once per install.
        if(PlayerPrefs.GetInt("DeviceSpecsSent") != 1)
        {
            PlayerPrefs.SetInt("DeviceSpecsSent", 1);
            GA.API.Design.NewEvent("Benchmark:Specs:systemMemorySize:"+ SystemInfo.deviceModel, SystemInfo.systemMemorySize);
            GA.API.Design.NewEvent("Benchmark:Specs:processorType:"+ SystemInfo.deviceModel + ":" + SystemInfo.processorType);
            GA.API.Design.NewEvent("Benchmark:Specs:processorCount:"+ SystemInfo.deviceModel, SystemInfo.processorCount);
            GA.API.Design.NewEvent("Benchmark:Specs:graphicsDeviceName:"+ SystemInfo.deviceModel + ":" + SystemInfo.graphicsDeviceName);
            GA.API.Design.NewEvent("Benchmark:Specs:graphicsMemorySize:"+ SystemInfo.deviceModel, SystemInfo.graphicsMemorySize);
        }
        

        // Waits while any client message is open, such as the not-capable notice, so the loading
        // message does not cover it.
        while(ClientInteraction.Instance.ClientMessageRoot.activeInHierarchy)
        {
            yield return true;
        }
        
        ClientInteraction.Instance.DisplayClientMessage("Loading",
            string.Empty,
            false, false,
            string.Empty, string.Empty, null, false, false, true
        );
        
        if(PlayMusic)
        {
            GameEngine.PlayMusic();
        }
        // Lets one frame pass after the loading message and music start, before the fade and level
        // load begin.
        yield return true;
        
        LevelLoadFade.FadeAndLoadLevel(LevelToLoad, Color.black, 1f);
    }
}
