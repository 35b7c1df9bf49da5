/*
 * Samples the frame rate every frequency seconds in an endless coroutine and publishes the latest
 * and running-average values as statics. In debug mode it also writes them to the attached
 * GUIText; otherwise it destroys that component and only the statics are updated. The average
 * restarts on each level load.
 */
using System.Collections;
using UnityEngine;
using System;

public class FPSCounter : MonoBehaviour
{
    long totalFPS=0, averageFrameCount=0; // to calc overall average FPS
    public static int averageFramesPerSec = 0;

	public float frequency = 0.5F; // how often to update overall FPS

    private static bool DisplayFPS = true;
    public static string optimizationMessage = string.Empty;

    #region events
    public static event System.Action<string> GetOptimizationMessage;
    #endregion

	public static int FramesPerSec {get; protected set;}

	void Start ()
	{
		StartCoroutine(FPS());
        // Applies the per-level setup to the first scene as well.
        OnLevelWasLoaded();
    }

    void OnLevelWasLoaded()
    {
        if (GameEngine.StaticDebugMode == true)
        {
            DisplayFPS = true;
        }
        else
        {
            Destroy(guiText);
            DisplayFPS = false;
        }
        averageFrameCount = 0;
        totalFPS = 0;
    }

    IEnumerator FPS()
	{
        yield return new WaitForSeconds(0.5f);

        for (;;)
        {
            // Capture frame-per-second
            int lastFrameCount = Time.frameCount;
            float lastTime = Time.realtimeSinceStartup;

            yield return new WaitForSeconds(frequency);

            // Elapsed time is measured in real time; e.g. 30 frames over 0.5 seconds rounds to 60
            // fps. The average uses integer division, so samples of 59 and 60 average to 59.
            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;

            // Display it
            FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
            averageFrameCount++;
            totalFPS += FramesPerSec;
            averageFramesPerSec = (int)(totalFPS / averageFrameCount);

            if (DisplayFPS)
            {
                optimizationMessage = string.Empty;
                if (GetOptimizationMessage != null)
                {
                    GetOptimizationMessage(string.Empty);
                }
                gameObject.guiText.text = FramesPerSec.ToString() + " fps" + optimizationMessage + "-Average: " + averageFramesPerSec;
            }
        }
	}
}
