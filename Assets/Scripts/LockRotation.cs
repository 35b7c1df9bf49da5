using UnityEngine;

public class LockRotation : MonoBehaviour {
	public float Angle=170f;

	// Update is called once per frame
	void Update () {
		Vector3 theAngle = transform.eulerAngles;
		theAngle.y = Angle;
		transform.eulerAngles = theAngle;
	}
}
