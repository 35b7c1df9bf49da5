/*
 * Runs the avalanche once when a Car-layer collider enters: dust shows, the barrier tweens to its
 * local height, then the rocks appear, tween down and are handed to physics. Other scripts reach
 * it through a static lookup filled at Start.
 */
using UnityEngine;

public class AvalancheBehaviour : MonoBehaviour
{
	public GameObject BreakObject;
	public GameObject BreakParticles;
	public float breakObjectYPos;
	
	public GameObject[] Rocks;
	public float RocksYPos;
	private bool allreadyTriggered;
	public static GameObject ThisGameObject;
	
	private static AvalancheBehaviour instance;
	public static AvalancheBehaviour Instance
	{
		get
		{
			// Needs Start to have run first, since ThisGameObject is set there.
			if (instance == null)
				instance = ThisGameObject.GetComponent<AvalancheBehaviour>();
			return instance;
		}
	}

	private void Start ()
	{
		ThisGameObject = this.gameObject;
		
		// Rocks stay hidden until the barrier tween completes.
		foreach (GameObject Rock in Rocks)
		{
			Rock.gameObject.SetActive(false);
		}
	}
	
	public void OnTriggerEnter (Collider other)
	{
		if (!allreadyTriggered && other.gameObject.layer ==  LayerMask.NameToLayer("Car"))
		{
			allreadyTriggered = true;
			
			BreakParticles.gameObject.SetActive(true);
			
			iTween.MoveTo(BreakObject.gameObject,
				iTween.Hash("y", breakObjectYPos,
				"Time", 0.5f,
				"IsLocal", true,
				"OnCompleteTarget", this.gameObject,
				"OnComplete","DoneWithBreak"));			
		}
	}
	
	private void DoneWithBreak()
	{
		foreach (GameObject Rock in Rocks)
		{
			Rock.gameObject.SetActive(true);
			
			// Every rock's tween calls DoneWithRocksTween on completion, so the first to finish
			// releases all rocks.
			iTween.MoveTo(Rock.gameObject,
				iTween.Hash("y", RocksYPos,
				"Time", 0.5f,
				"IsLocal", true,
				"OnCompleteTarget", this.gameObject,
				"OnComplete","DoneWithRocksTween"));				
		}
	}
	
	private void DoneWithRocksTween()
	{
		foreach (GameObject Rock in Rocks)
		{
			Rock.gameObject.rigidbody.isKinematic = false;
		}
	}
	
	private void Update()
	{
	
	}
}
