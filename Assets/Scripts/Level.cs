/*
 * Holds one level's settings and progress; CreateLevel returns a new instance whose fields all
 * start at their type defaults.
 */
using System;
using UnityEngine;

public class Level{

	public string LevelName;

	public string LevelDescription;

	public string LevelType;

	public bool Star1;

	public bool Star2;

	public bool Star3;

	public int Coins;

	public float RequiredTimeToComplete;

	public float TimeToCompleteThisLevel;

	public bool Active;

	public bool EmitDust;

	public string Environment;
	
	public static Level CreateLevel()
	{
		Level newLevel = new Level();
		return newLevel;
	}

}
