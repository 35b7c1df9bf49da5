/*
 * Waits for the current vehicle, then each frame moves this object onto it, scaling only the
 * vertical coordinate by height.
 */
using UnityEngine;
using System.Collections;
public class SnowFollowCar : MonoBehaviour
{
	private Transform target = null;
	private bool shouldFollow = false;
	public float height = 1.0f;

	IEnumerator Start ()
	{
		// Until then shouldFollow stays false, so Update does nothing.
		while (Vehicles.CurrentVehicleGO == null)
		{
			yield return true;
		}
		target = Vehicles.CurrentVehicleGO.transform;
		shouldFollow = true;
	}
	private void Update ()
	{
		if (shouldFollow)
		{
			// Example: vehicle y=10 with height 0.5 gives y=5.
			var targetPos = new Vector3(target.position.x, target.position.y*height, target.position.z);
			transform.position = targetPos;
		}
	}
}
