using UnityEngine;

public class FirstLoad : MonoBehaviour {

	public static bool Loaded = false;

	// Use this for initialization
	void Awake () 
	{
		LoadGameEngine.Loaded = true;
	}
}
