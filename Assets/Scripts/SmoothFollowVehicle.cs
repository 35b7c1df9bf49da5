using UnityEngine;

public class SmoothFollowVehicle : MonoBehaviour {

	// This is used to follow our car until it stops
 	public Transform target;
 	public float height = 5.0f;
 	public float heightDamping = 2.0f;
 	public float rotationDamping = 3.0f;
 	
 	[System.NonSerialized]
 	public float minimumDistance = 6.0f;
    
    public static bool ShouldFollow = false;


 	private float currentDistance;
    public Rigidbody Car;
    
    private bool CrashHasOccured = false;

	private float wantedRotationAngle;
	
	//flag to make this only start once
	bool hasStarted = false;
	
	private static GameObject ThisGameObject;
    private static SmoothFollowVehicle instance;
	
	public static SmoothFollowVehicle Instance
    {
        get
        {
            if (instance == null)
                instance = ThisGameObject.GetComponent<SmoothFollowVehicle>();
            return instance;
        }
    }
		
	public void Start()
	{
		ThisGameObject = this.gameObject;
	}

    public void CrashOccured()
    {
        rotationDamping = 0.1f;
    }

 	void  LateUpdate (){
		if (ShouldFollow)
		{
			
			
			if (!hasStarted)
			{
				hasStarted = true;
			 	currentDistance = Vector3.Distance(transform.position, target.position);
	            transform.LookAt(target);
			}
			
			float CarSpeed = Car.velocity.magnitude;
			float DistanceToStart = 5;
			
			if(CameraBehaviour.Instance.CameraMode == CameraBehaviour.enumCameraMode.ThirdPerson)
			{ 
				DistanceToStart = minimumDistance + CarSpeed * 0.3f;	
    		}
			
			// We could use an animation curve instead...
			currentDistance = Mathf.Lerp (currentDistance, DistanceToStart, heightDamping * Time.deltaTime);
			
			//move it back to hide ugly player perspective
			float cameraMove = currentDistance * 0.7f - 3;
			
			Vector3 pos = target.localPosition;
			
			pos.x = cameraMove;
			pos.y = 0.0f;
			pos.z = 0.0f;

			target.localPosition = pos;
			
			if (!target)
				return;
			
			// Calculate the current rotation angles
			wantedRotationAngle = target.eulerAngles.y - 60;
			
			float CurrentHeightTarget = height + currentDistance/8;
		    if(Vehicles.CurrentVehicleGO.transform.localPosition.z < 5f)
		    {
		        CurrentHeightTarget = 1;
		    }

			float currentRotationAngle = transform.eulerAngles.y;
		    float wantedHeight = transform.position.y - target.position.y;
		

			// Damp the rotation around the y-axis
			currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
	
			// Damp the height
			wantedHeight = Mathf.Lerp (wantedHeight, CurrentHeightTarget, heightDamping * Time.deltaTime);

			// Convert the angle into a rotation
			Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

			transform.position = target.position;
			transform.Translate(-Vector3.forward * currentDistance,Space.Self);
		
			// Set the height of the camera
			if (wantedHeight < 0)
				wantedHeight = 0;


			pos = transform.position;
			pos.y = target.position.y + wantedHeight;

			transform.position = pos;
		
			transform.LookAt (target);
			
			
		}
 	}
}
