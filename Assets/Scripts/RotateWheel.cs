/*
 * Spins the object every frame about an axis chosen once at start from Direction, at RotationSpeed
 * degrees per second.
 */
using UnityEngine;

public class RotateWheel : MonoBehaviour
{
	public float RotationSpeed = 30;
	Vector3 RotateDirection;
	
	public string Direction = "up";

	/// <summary>
	/// Up and down use the Y axis, left and right the X axis. Any other string leaves the axis at
	/// zero, so nothing spins.
	/// </summary>
	void Start ()
	{
		if (Direction == "up")
		{
			RotateDirection = -Vector3.up;
		}
		if (Direction == "down")
		{
			RotateDirection = Vector3.up;
		}
		if (Direction == "left")
		{
			RotateDirection = -Vector3.left;
		}
		if (Direction == "right")
		{
			RotateDirection = -Vector3.right;
		}
	}

	void Update ()
	{
		transform.Rotate(RotateDirection * Time.deltaTime * RotationSpeed);
	}
}
