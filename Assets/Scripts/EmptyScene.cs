using UnityEngine;
using System;

public class EmptyScene : MonoBehaviour {

	//Very useful class for freeing memory once a scene has been unloaded. Place an empty scene after the objects have been unloaded from the level. 

	public static bool loaded = false;

	// Use this for initialization
	void Start () 
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		loaded = true;
	}
}
