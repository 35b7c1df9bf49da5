/*
 * Keeps the chosen unit system in static fields and formats speed and gear values for display; the
 * static helpers read GameUnits, which Start loads from PlayerPrefs.
 */
using UnityEngine;
using System;

public class Units : MonoBehaviour
{
	public static string GameUnits;
	public static string SpeedUnit;
	
	void Start()
	{
		// First run only: defaults to US and sets a flag so a later saved choice is kept.
		if (PlayerPrefs.GetInt("UnitsSetUp") != 1)
		{
			PlayerPrefs.SetString("Units", "US");
			PlayerPrefs.SetInt("UnitsSetUp", 1);
		}

		GameUnits = PlayerPrefs.GetString("Units");
		ResetValues();
	}

	public static void ResetValues()
	{
		// Any GameUnits other than US or Metric leaves SpeedUnit unchanged.
		if (Units.GameUnits == "US")
		{
			SpeedUnit = "mph";
		}
		if (Units.GameUnits == "Metric")
		{
			SpeedUnit = "Km/h";
		}
	}

    public static String Speed(float Speed)
    {
        // Input is scaled by 4 first: 25 becomes 100, giving "62" for US and "100" for Metric.
        Speed *= 4f;
		if (GameUnits == "US")
		{
			//Convert from Km/h to MPH
			return (Speed * 0.6213712f).ToString("F0");
		}
        else if (GameUnits == "Metric")
        {
            //Speed is already in Km/h
            return Speed.ToString("F0");
        }

		  return String.Empty;
    }

	public static string DisplayGear(int GearNumber)
	{
		if (GearNumber == 0)
		{
			return "Neutral";
		}
		else if (GearNumber == -1)
		{
			return "Reverse";
		}
		else
		{
			// Any other gear prints as its number, e.g. 3 gives "3".
			return String.Empty + GearNumber;
		}
	}

}
