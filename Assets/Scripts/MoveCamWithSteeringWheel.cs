/*
 * Turns this object's yaw like a steering wheel while a press that began in the bottom centre of
 * the screen is held. On release, a turn past 20 degrees becomes a menu step; a smaller turn
 * tweens back to startRotation over 3 s.
 */
using UnityEngine;

public class MoveCamWithSteeringWheel : MonoBehaviour {
	static GameObject ThisGameObject;
	static MoveCamWithSteeringWheel instance;
	public static MoveCamWithSteeringWheel Instance {
		get { if(instance == null) { instance = ThisGameObject.GetComponent<MoveCamWithSteeringWheel>(); } return instance; }
	}
	
	float startPos;
	[HideInInspector]
	public float startRotation;
	bool steering;
	float steerAngle;
	
	/// <summary>
	/// Normalised screen rectangle covering x from 0.25 to 0.75 and y from 0 to 0.2.
	/// </summary>
	Rect SteeringRectangle = new Rect (0.25f,0f,0.5f,0.2f);
	
	void Start ()
	{
		ThisGameObject = gameObject;
	}
	
	void Update() {
		float xPos = Input.mousePosition.x / Screen.width;
    	float yPos = Input.mousePosition.y / Screen.height;
 		Vector2 mousePos = new Vector2(xPos,yPos);
		
		if (Input.GetMouseButtonDown (0)  && SteeringRectangle.Contains(mousePos)) {
			iTween.Stop(gameObject);
			
			startPos = mousePos.x;
			steering = true;
		}

		if (Input.GetMouseButton (0) && steering) {
			MenuDALRARIX.Instance.UsingButtons = false;
			// The drag is measured in screen widths and scaled by 90, so dragging a quarter width
			// to the right gives 22.5 degrees, enough to step back on release.
			float pos = -(startPos - mousePos.x);
			steerAngle = pos*90;
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, startRotation + steerAngle ,transform.eulerAngles.z);
		}
 		
		if (!MenuDALRARIX.Instance.UsingButtons && Input.GetMouseButtonUp (0) && steering ) {
			startPos = 0f;
			
			steering = false;
			
			float MaxSteer = 20;
			
			if (steerAngle > MaxSteer) {
				Debug.Log("Steer Right");
				MenuDALRARIX.Instance.PreviousArrowPressed();
			}
			if (steerAngle < -MaxSteer) {
				Debug.Log("Steer Left");
				MenuDALRARIX.Instance.NextArrowPressed();
			}
			if(steerAngle >= -MaxSteer && steerAngle <= MaxSteer) 
			{
				iTween.RotateTo(gameObject,new Vector3(transform.eulerAngles.x, startRotation,transform.eulerAngles.z), 3);
			}
		}
	}
}
