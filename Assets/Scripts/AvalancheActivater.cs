/*
 * Two seconds after start, feeds this object's collider to the avalanche trigger.
 */
using UnityEngine;
using System.Collections;

public class AvalancheActivater : MonoBehaviour {
	private IEnumerator Start ()
	{
		yield return new WaitForSeconds(2);

		AvalancheBehaviour.Instance.OnTriggerEnter(this.gameObject.collider);
	}
	
	private void Update() {}	
}
