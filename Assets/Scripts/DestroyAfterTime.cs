/*
 * Destroys its own GameObject DestroyTime seconds after Start, waiting in scaled game time inside
 * a coroutine.
 */
using UnityEngine;
using System.Collections;

public class DestroyAfterTime : MonoBehaviour {

	public float DestroyTime = 1f;

	// Use this for initialization
	void Start () 
	{
		StartCoroutine(DestroyAfterSomeTime());
	}

	IEnumerator DestroyAfterSomeTime()
	{
		yield return new WaitForSeconds(DestroyTime);
		Destroy(gameObject);
	}

}
