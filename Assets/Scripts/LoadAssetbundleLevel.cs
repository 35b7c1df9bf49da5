/*
 * Fetches a level bundle, or a cached copy stored under version 1, and waits for it; a download
 * error is logged and ends the coroutine, otherwise the level scene is loaded by name.
 */
using UnityEngine;
using System.Collections;
 
[System.Serializable]
public class LoadAssetbundleLevel : MonoBehaviour{

	// Use this for initialization
	public IEnumerator Start () {
		
		WWW download = WWW.LoadFromCacheOrDownload ("http://www.levels.example/Downloads/Level6.unity3d",1);
	 
		// Wait until the bundle is done
		yield return download;
	 
		// Some kind of error check
		if(download.error != null)
		{
			Debug.LogError (download.error);
			yield break;
		}
	 
		// Get the AssetBundle
		AssetBundle bundle = download.assetBundle;
		
		Debug.Log("Loading level 6");
		
		// Start level 
		Application.LoadLevel("Level6");
	}
}
