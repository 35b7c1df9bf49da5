/*
 * Loads the Loading scene five seconds after start.
 */
using UnityEngine;
using System.Collections;

public class ResetGame : MonoBehaviour
{
	// Use this for initialization
	IEnumerator Start ()
	{
		yield return new WaitForSeconds(5.0f);
		Application.LoadLevel("Loading");
	}
}
