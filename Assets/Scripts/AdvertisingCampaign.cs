/*
 * Parses one advertising campaign from a comma-separated settings line and uses PlayerPrefs to
 * track which of its numbered image items are stored. SetDownloaded writes the per-item flag that
 * IsDownloaded reads. IsActive treats a campaign as live only when every item is stored and the
 * current time is inside its date window.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AdvertisingCampaign
{
	public string campaignName;
	public DateTime startDate;
	public string advertisingURL;
	public DateTime endDate;
	public List<string> levels = new List<string>();
	public List<int> items = new List<int>();
	
	/// <summary>
	/// Fields in order are name, start, end (both yyyy-MM-dd), dash-separated level names,
	/// dash-separated item numbers and URL. For example, levels "LevelA-LevelB" and items "1-2"
	/// give two levels and items 1 and 2. Fewer than six fields throws IndexOutOfRangeException,
	/// and a bad date or non-numeric item throws FormatException.
	/// </summary>
	public static AdvertisingCampaign CreateCampaign(string values)
	{
		AdvertisingCampaign createdAdvertisingCampaign = new AdvertisingCampaign();
		string[] RetrievedValues = values.Split(',');
		
		createdAdvertisingCampaign.campaignName = RetrievedValues[0];
		string datePattern = "yyyy-MM-dd";
		createdAdvertisingCampaign.startDate = DateTime.ParseExact(RetrievedValues[1], datePattern, null);
		createdAdvertisingCampaign.endDate = DateTime.ParseExact(RetrievedValues[2], datePattern, null);
		
		string[] RetrievedLevels = RetrievedValues[3].Split('-');
		foreach (string value in RetrievedLevels)
		{
			createdAdvertisingCampaign.levels.Add(value);
		}
		
		string[] RetrievedItems = RetrievedValues[4].Split('-');
		foreach (string value in RetrievedItems)
		{
			createdAdvertisingCampaign.items.Add(int.Parse(value));
		}
		
		createdAdvertisingCampaign.advertisingURL = RetrievedValues[5];
		
		return createdAdvertisingCampaign;
	}
	
	public void SetDownloaded(int item)
	{
		// The key joins the name and the item number, so campaign Promo item 3 gives
		// DownloadSucceededPromo3.
		PlayerPrefs.SetInt("DownloadSucceeded" + campaignName + item,1);
	}
	
	public bool IsActive()
	{
		foreach (int item in items)
		{
			if (!IsDownloaded(item))
			{
				return false;
			}
		}
		return IsDateActive();
	}
	
	public bool IsDateActive()
	{
		// Both bounds are exclusive. Parsed dates fall at midnight, so the end day itself is
		// already outside the window.
		if (DateTime.Now > startDate && DateTime.Now < endDate)
		{
			return true;
		}
		return false;
	}
	
	
	public bool IsDownloaded(int item)
	{
		if (PlayerPrefs.GetInt("DownloadSucceeded" + campaignName + item) == 1)
		{
			return true;
		}
		return false;
	}
}
