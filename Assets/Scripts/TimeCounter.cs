/*
 * Measures level time as time since level load minus the accumulated paused time. While running,
 * it shows that value on this object's UILabel once per second, and it keeps per-level totals in
 * PlayerPrefs. PauseCounter stamps the moment of pausing and StartCounter adds the gap since that
 * stamp, so the two must alternate. While the level has no first-completion time, OnDestroy adds
 * the session to a historical total. TotalTimeToCompleteLevel then stores the session plus that
 * history and sends it as a GA design event.
 */
using UnityEngine;
using System.Collections;

public class TimeCounter : MonoBehaviour 
{
    private float TotalPauseTime;
    private float LastPauseTime;
    
    private bool Busy;
    
    private UILabel TimeDisplay;
    
    public static GameObject ThisGameObject;
    private static TimeCounter instance;
    
    public static TimeCounter Instance
    {
        get
        {
            if (instance == null)
                instance = ThisGameObject.GetComponent<TimeCounter>();
            return instance;
        }
    }
    
    public void StartCounter()
    {
        // With LastPauseTime at 0 from Awake, the first call counts everything since load as
        // paused; starting at 3 s makes GetTime return 0 at that moment.
        TotalPauseTime += (Time.timeSinceLevelLoad - LastPauseTime);
        Busy = true;
    }
    public void PauseCounter()
    {
        LastPauseTime = Time.timeSinceLevelLoad;
        Busy = false;
    }
    
    public float GetTime()
    {
        return (Time.timeSinceLevelLoad - TotalPauseTime);
    } 
    
    void Update()
    {

	}
	
	void Awake()
    {
        LastPauseTime = 0;
        TotalPauseTime = 0;
    }
	
	void OnDestroy()//Called when leaving a scene, level etc
	{
		if (PlayerPrefs.GetFloat("totalTimeSpentToCompleteLevelFirstTime" + Application.loadedLevelName) == 0f)
		{
			// Closes an open pause first so that time spent paused is not counted.
			if(Busy == false)
			{
				StartCounter();
			}
			
			float tempTotalTime = GetTime();
			
			PlayerPrefs.SetFloat("totalHistoricalTimeSpentOnLevel" + Application.loadedLevelName, (PlayerPrefs.GetFloat("totalHistoricalTimeSpentOnLevel" + Application.loadedLevelName) + tempTotalTime));
			
		}
		
	}

	
	public float TotalTimeToCompleteLevel()
	{
		float tempTotalTime = GetTime();
		
		if (PlayerPrefs.GetFloat("totalTimeSpentToCompleteLevelFirstTime" + Application.loadedLevelName) == 0f)
		{
			PlayerPrefs.SetFloat("totalTimeSpentToCompleteLevelFirstTime" + Application.loadedLevelName, (tempTotalTime + PlayerPrefs.GetFloat("totalHistoricalTimeSpentOnLevel" + Application.loadedLevelName)));
			GA.API.Design.NewEvent("TotalTimeSpentToCompleteLevelFirstTime:" + Application.loadedLevelName,PlayerPrefs.GetFloat("totalTimeSpentToCompleteLevelFirstTime" + Application.loadedLevelName));
		}
		
		return tempTotalTime;
	}
	
	void Start()
	{
		ThisGameObject = this.gameObject;
		
		StartCoroutine(UpdateTimeDisplay());
        
        TimeDisplay = this.gameObject.GetComponent<UILabel>();
    }
    
    
    public string FormatTime(float TimeToFormat)
    {
        // For example, 125.5 s gives 2 minutes, 5 seconds and 50 hundredths, shown as "2:05:50".
        int minutes = Mathf.FloorToInt(TimeToFormat / 60F);
        int seconds = Mathf.FloorToInt(TimeToFormat - minutes * 60);
        int fraction = Mathf.FloorToInt((TimeToFormat - minutes * 60 - seconds) * 100);
        
        return string.Format("{0:0}:{1:00}:{2:00}", minutes, seconds, fraction);
    }
	
	
	private IEnumerator UpdateTimeDisplay()
	{
		while (true)//can be true cause this is a coroutine
		{
			yield return new WaitForSeconds(1);
			if (Busy)
			{
				if (GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.DalraRix)
				{
					TimeDisplay.text = FormatTime(GetTime());
				}
				else
				{
					TimeDisplay.text = "Time: " + FormatTime(GetTime());
				}
			}
		}
	}
}
