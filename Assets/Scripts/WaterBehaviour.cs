/*
 * Makes a trigger volume slow the current vehicle in water. When a layer-8 collider enters, it
 * applies the configured drag to the vehicle's rigidbody, tags the active terrain as Water, turns
 * on the splash and ripple effects and plays a splash sound. While the vehicle is inside, Update
 * pulses the engine's wheel-size speed adjustment and keeps the splashes on the wheels. On exit
 * everything is put back. OnTriggerEnter reads Body and RLWheel, so it relies on the
 * AssignWheelPos coroutine having finished first.
 */
using UnityEngine;
using System.Collections;

public class WaterBehaviour : MonoBehaviour
{
	/// <summary>
	/// Blocks repeated enter events from several layer-8 colliders. It is cleared on exit so the
	/// next entry runs again.
	/// </summary>
	private bool AllreadyTriggeredEntered;
	private Transform Body;
	private bool ReadyForUpdate;
	public GameObject Splash1;
	public GameObject Splash2;
	public GameObject Splash3;
	public GameObject Splash4;
	public GameObject Ripple;
	public GameObject BigSplash;
	public GameObject BigSplash2;
	private GameObject FLWheel;
	private GameObject FRWheel;
	private GameObject RLWheel;
	private GameObject RRWheel;
	private GameObject BigSplashFront;
	private GameObject BigSplashRear;
	/// <summary>
	/// Drag values captured in AssignWheelPos before any water contact, and written back in
	/// OnTriggerExit.
	/// </summary>
	private float StartDrag;
	private float StartAngularDrag;
	public float DragToApply;
	public float AngularDragToApply;
	private float CentreOfGravityAdjustment;
	private Vector3 InitialCentreOfGravity;
	/// <summary>
	/// The saved value is the engine's adjustment at entry. The new value is that divided by
	/// waterDrag, so 1.2 with waterDrag 3 gives 0.4.
	/// </summary>
	private float savedWheelSizeAdjustment;
	private float newWheelSizeAdjustment;
	private bool toggle;
	private float lastToggleTime;
	public float waterDrag=3;

	// Use this for initialization
	void Start()
	{
	
		StartCoroutine (AssignWheelPos());
	
	}

	void OnTriggerEnter (Collider other)
	{
		if(!AllreadyTriggeredEntered)
		{
			if (other.gameObject.layer == 8) {
				
				ReadyForUpdate = true;
			
				AllreadyTriggeredEntered = true;

				// Read here so that OnTriggerExit can restore the same centre of mass.
				InitialCentreOfGravity = Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().centerOfMass;

				float bodyHeight = Body.transform.position.y;
				float wheelHeight = RLWheel.gameObject.transform.position.y;
				CentreOfGravityAdjustment = bodyHeight - wheelHeight;

				//Let the Slippy do its thing (or not)
				Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().angularDrag = AngularDragToApply;
				Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().drag = DragToApply;
				Terrain.activeTerrain.tag="Water";
			
			Splash1.gameObject.SetActive(true);
			Splash2.gameObject.SetActive(true);
			Splash3.gameObject.SetActive(true);
			Splash4.gameObject.SetActive(true);
			Ripple.gameObject.SetActive(true);
			GameEngine.PlaySound("water_splash_004", false, true, 1f, 2f, false, true, false, true);
				savedWheelSizeAdjustment=Vehicles.CurrentVehicleEngine.wheelSizeSpeedAdjustment;
			
				newWheelSizeAdjustment=Vehicles.CurrentVehicleEngine.wheelSizeSpeedAdjustment/(waterDrag);
			}
	}
	}
	
	void OnTriggerExit (Collider other)
	{
		if (other.gameObject.layer == 8) {
		
						// Restoring drag and wheel adjustment to the stored values undoes whatever
						// phase of the Update pulse was active when the vehicle left.
						Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().centerOfMass = InitialCentreOfGravity;
			
			AllreadyTriggeredEntered = false;
				
			Terrain.activeTerrain.tag="Ground";
			
			Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().drag = StartDrag;
			Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().angularDrag = StartAngularDrag;
			
			Splash1.gameObject.SetActive(false);
			Splash2.gameObject.SetActive(false);
			Splash3.gameObject.SetActive(false);
			Splash4.gameObject.SetActive(false);
			Ripple.gameObject.SetActive(false);
			
			Vehicles.CurrentVehicleEngine.wheelSizeSpeedAdjustment=savedWheelSizeAdjustment;
			
			ReadyForUpdate=false;
						
				}
		}
	
	IEnumerator AssignWheelPos()
	{
		// Yields once per frame until a vehicle exists, because every lookup below depends on it.
		while (Vehicles.CurrentVehicleGO == null) {
						yield return true;
				}
		Body = Vehicles.CurrentVehicleGO.gameObject.transform.Find ("Body");

		StartDrag = Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().drag;
		StartAngularDrag = Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().angularDrag;
		
		// GameObject.Find searches the whole scene by name and returns one active object called
		// FL, FR, RL or RR.
		FLWheel = GameObject.Find ("FL");
		FRWheel = GameObject.Find ("FR");
		RLWheel = GameObject.Find ("RL");
		RRWheel = GameObject.Find ("RR");
	}
	// Update is called once per frame
	void Update()
	{
		if(ReadyForUpdate)
		{
			// Each branch flips toggle at most once per 0.3 s. The wheel adjustment therefore
			// alternates between the reduced and saved values, which makes progress through water
			// uneven.
			if (toggle) {
				if(Time.time - lastToggleTime>0.3f) 
				{
					lastToggleTime = Time.time;
					Vehicles.CurrentVehicleEngine.wheelSizeSpeedAdjustment=newWheelSizeAdjustment;
					toggle = !toggle;
				}
			} else {
				if (Time.time - lastToggleTime>0.3f) {
					lastToggleTime = Time.time;
					Vehicles.CurrentVehicleEngine.wheelSizeSpeedAdjustment=savedWheelSizeAdjustment;
					toggle = !toggle;
				}
				
			}
			
			
			Splash1.gameObject.transform.position = FLWheel.gameObject.transform.position;
			Splash2.gameObject.transform.position = FRWheel.gameObject.transform.position;
			Splash3.gameObject.transform.position = RLWheel.gameObject.transform.position;
			Splash4.gameObject.transform.position = RRWheel.gameObject.transform.position;
			Ripple.gameObject.transform.position = Vehicles.CurrentVehicleGO.transform.position;
			
			// Emission rate equals the vehicle's speed, so 10 units per second gives 10 particles
			// per second and a stopped vehicle emits none.
			Splash1.gameObject.GetComponent<ParticleSystem>().emissionRate = Vehicles.CurrentVehicleGO.gameObject.rigidbody.velocity.magnitude;
			Splash2.gameObject.GetComponent<ParticleSystem>().emissionRate = Vehicles.CurrentVehicleGO.gameObject.rigidbody.velocity.magnitude;
			Splash3.gameObject.GetComponent<ParticleSystem>().emissionRate =  Vehicles.CurrentVehicleGO.gameObject.rigidbody.velocity.magnitude;
			Splash4.gameObject.GetComponent<ParticleSystem>().emissionRate = Vehicles.CurrentVehicleGO.gameObject.rigidbody.velocity.magnitude;
		}
	}
}
