/*
 * Each frame after movement, puts the camera behind the target along its heading and eases
 * rotation and height toward wanted values, while the follow distance grows with the car's speed.
 * The target, the car and the follow flag are static, set by the level for every instance at once.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow : MonoBehaviour {

 // The target we are following
 public static Transform target;
 // the height we want the camera to be above the target
 public float height = 5.0f;
 public float heightDamping = 2.0f;
 
 public float rotationDamping = 3.0f;
 
 public static Rigidbody Car;

 [System.NonSerialized]
 public static bool ShouldFollow = true;
 
 public float currentDistance;
 
 public void LateUpdate () {
	
	if(ShouldFollow){
	 float carspeed = Car.velocity.magnitude;
	 
	 // The base distance is 5, plus 0.75 per unit of speed: at speed 20, 5 + 15 = 20.
	 float desiredDistance = 5 + carspeed * 0.75f;
 	
 	currentDistance = Mathf.Lerp(currentDistance,desiredDistance,heightDamping * Time.deltaTime);
	 
	 if (!target)
	  return;
 
	 float wantedRotationAngle = target.eulerAngles.y;
	 float tiltHeight = 0;
     float tilt = target.eulerAngles.z;
     // Roll between 0 and 90 degrees lifts the camera by a fifth of the roll, so a tilt of 30 adds
     // 6; other angles add nothing.
     if (tilt > 0 && tilt < 90) {
         tiltHeight = tilt / 5;
     }
	 float wantedHeight = target.position.y + height + currentDistance/8 + tiltHeight;
 
	 float currentRotationAngle = transform.eulerAngles.y;
	 float currentHeight = transform.position.y;
 
	 currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
	 currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
 
	 Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
 
	 transform.position = target.position;
	 transform.position -=  currentRotation * Vector3.forward * currentDistance;

     // Stops the eased height from dropping below the target.
     if (currentHeight < target.position.y) {
         currentHeight = target.position.y;
     }
     Vector3 position = transform.position;
     position.y = currentHeight;
     transform.position = position;
     transform.LookAt(target);
	}
 }
}
