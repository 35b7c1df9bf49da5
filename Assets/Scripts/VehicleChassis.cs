/*
 * Builds four wheel colliders when the car starts, then drives them on every physics step. Each
 * step it splits motorTorque across the driven wheels according to driveType and diffType, and
 * applies brake and steering. It moves and spins the wheel meshes to follow the suspension, plays
 * landing and surface sounds, emits dust, and snaps the car onto corkscrew meshes. It also watches
 * for sudden deceleration that counts as a crash. Wheel index 0 and 1 are the front wheels and 2
 * and 3 the rear, with even indices on the negative-x side. Other components feed in brake, Lean,
 * motorTorque and steerAngle, and read back wheelRPM, AmmountOfWheelsTouching and GameIsOver.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
public class VehicleChassis : MonoBehaviour {
	public enum DriveType {
		FWD,
		RWD,
		AWD
	}
	
	public enum DiffType {
		Slip,
		LimitedSlip,
		Locked
	}
	
	public enum enumChassisMode {Level, 
								 MenuDrive
								};
	
	public static bool RestrictToX = true;
	public DriveType driveType = DriveType.RWD;
	
	/// <summary>
	/// Needs at least four entries in the same front/rear, left/right order as the wheel colliders.
	/// GameOver clears entries as it detaches wheels.
	/// </summary>
	public Transform[] wheelTransforms;
	
	public DiffType diffType;
	
	public AudioClip[] WheelSounds;
	private string WheelSoundToPlay;
	
	public float motorTorque;
	
	/// <summary>
	/// Average rpm of the driven wheels, rebuilt from zero every FixedUpdate.
	/// </summary>
	public float wheelRPM;
	public float steerAngle;
	/// <summary>
	/// A 0..1 factor multiplied by maxBrakePower and applied to all four wheels alike.
	/// </summary>
	public float brake;
	/// <summary>
	/// Car speed in km/h, since m/s ÷ 1000 × 3600 (10 m/s gives 36). FixedUpdate can scale it down
	/// within a step when the frame rate is low.
	/// </summary>
	public float wheelSpeed;
	
	public WheelCollider[] wheelColliders;
	/// <summary>
	/// Visual spin angle of each wheel in degrees, kept within [0, 360).
	/// </summary>
	private float[] wheelSpeeds;
	private float[] forwardSlip;
	private float[] sidewaysSlip;
	/// <summary>
	/// Filled by the differential methods and copied into each WheelCollider's motorTorque in
	/// FixedUpdate.
	/// </summary>
	private float[] wheelTorque;
	
	/// <summary>
	/// Share of torque sent to the front axle in AWD; the rear gets 1 minus this, so 0.5 splits
	/// evenly.
	/// </summary>
	public float frontBalanceForAWD = 0.5f;
	
	public float frontSuspensionDistance = 0.5f;
	public float frontSpring = 1900f;
	public float frontDamper = 100f;
	public float frontWheelMass = 10f;
	public float frontWheelRadius = 0.3f;
	public float frontWheelWidth = 0.3f;
	
	public float rearSuspensionDistance = 0.5f;
	public float rearSpring = 1900f;
	public float rearDamper = 100f;
	public float rearWheelMass = 10f;
	public float rearWheelRadius = 0.3f;
	public float rearWheelWidth = 0.3f;
	
	public Vector3 cog = Vector3.zero;

	public float maxBrakePower = 2000f;
	
	GameObject CurrentImpactParticles;
	ParticleEmitter Dust;
	bool EmitDust = true;
	public AudioSource WindSound;
	
	/// <summary>
	/// Holds the Time.time of the last dust/sound roll on wheel 1. CheckForCrash compares it with
	/// 0.5, which is true once any roll happened after the first half second of play.
	/// </summary>
	float LastWheelTouch = 0f;
	
	/// <summary>
	/// Runs as a coroutine. All arrays are allocated before the first yield, so FixedUpdate can run
	/// while it waits. Outside the Menu scene it waits a frame at a time until TerrainSpecific has
	/// registered, then spawns dust; wheel/body collision ignoring happens only after that wait.
	/// </summary>
	IEnumerator Start(){
		
		WheelTouchSound = this.gameObject.AddComponent<AudioSource>();
		WheelTouchSound.loop = true;
		WheelTouchSound.volume = 0f;
		
		ThisGameObject = this.gameObject;
		
		// Get all our colliders.
		Collider[] carColliders = GetComponents<Collider>();
		
		wheelColliders = new WheelCollider[4];
		wheelSpeeds = new float[4];
		
		forwardSlip = new float[4];
		sidewaysSlip = new float[4];
		wheelTorque = new float[4];
		WheelTouched = new bool[4];
		
		// Initialize each wheel.
		
		for (int i = 0; i < 4; i++) {
		    GameObject wc = new GameObject("Wheel Collider " + i);
			
			Vector3 offset;
			// Pushes each collider out from its mesh by the full wheel width: with frontWheelWidth
			// 0.3, wheel 0 sits 0.3 to the local left and wheel 1 0.3 to the right.
			if(i == 0 || i == 1){
				offset = new Vector3(i%2 == 0 ? -frontWheelWidth : frontWheelWidth, 0f, 0f);
			}else{
				offset = new Vector3(i%2 == 0 ? -rearWheelWidth : rearWheelWidth, 0f, 0f);
			}
			
			// TransformDirection turns the local offset into world space so it follows the car's
			// current rotation.
			wc.transform.position = wheelTransforms[i].position + transform.TransformDirection(offset);
			wc.transform.rotation = wheelTransforms[i].rotation;
			wc.transform.parent = transform;
			wc.gameObject.layer = LayerMask.NameToLayer("Car");
			
			WheelCollider w = wheelColliders[i] = wc.AddComponent<WheelCollider>();
      
      		SphereCollider sc = wc.AddComponent<SphereCollider>();
      
			// JointSpring is a struct, so it is filled in first and assigned to suspensionSpring
			// at the end; changing j after that assignment would not reach the collider.
			JointSpring j = new JointSpring();
			
			sc.radius = 0.1f;
			
			if (i == 0 || i == 1) {
				w.suspensionDistance = frontSuspensionDistance;
				j.spring = frontSpring;
				j.damper = frontDamper;
				w.mass = frontWheelMass;
				w.radius = frontWheelRadius;
			} else {
				w.suspensionDistance = rearSuspensionDistance;
				j.spring = rearSpring;
				j.damper = rearDamper;
				w.mass = rearWheelMass;
				w.radius = rearWheelRadius;
			}
				
			w.suspensionSpring = j;
		}		
		
		rigidbody.centerOfMass = cog;
		
		if(Application.loadedLevelName != "Menu"){
			while(TerrainSpecific.ThisGameObject == null){
				yield return true;
			}
			
			GameObject NewDust = Instantiate(TerrainSpecific.Instance.GetDustPrefab(), transform.position, Quaternion.identity) as GameObject;
			NewDust.transform.parent = transform;
			Dust = NewDust.GetComponent<ParticleEmitter>();
			
			Dust.emit = false;
		}else{
			EmitDust = false;			
		}
		
		// Stops each wheel collider from colliding with any collider on the car's own root object.
		foreach(Collider currentWheelCollider in wheelColliders){	
			foreach(Collider currentBodyCollider in carColliders){
				Physics.IgnoreCollision(currentWheelCollider, currentBodyCollider);
			}
		}	
	}
	
	public static enumChassisMode ChassisMode;
	private void RestartLevel(){
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	/// <summary>
	/// Must run once per physics step, because it measures the speed change since the previous call
	/// through PreviousSpeed. Example: speed dropping from 30 to 10 m/s in a 0.02 s step gives (−20
	/// / 0.02) / 15 ≈ −66.7, below −40, so a crash.
	/// </summary>
	private void CheckForCrash(){
		
		acceleration = ((rigidbody.velocity.magnitude - PreviousSpeed) / Time.fixedDeltaTime)  / 15f;
		
		PreviousSpeed = rigidbody.velocity.magnitude;
		
		bool DeathByHardFall = false;
		float AdditionalAccelWhileJumping = 0f;
		
		
		// Adds 13 per grounded wheel to the threshold. With four wheels touching, acceleration
		// must fall below −92 to count as a crash.
		if(LastWheelTouch > 0.5f){
			AdditionalAccelWhileJumping = 13f*(float)AmmountOfWheelsTouching;
		}
		
		if(acceleration + AdditionalAccelWhileJumping < -40f){
			DeathByHardFall = true;
		}
		
		// GameIsOver stops a second GameOver coroutine from starting while one is already running.
		if(DeathByHardFall && GameIsOver == false)
			StartCoroutine(GameOver(acceleration));
	}
	
	[HideInInspector]
	public float acceleration;
	public int AmmountOfWheelsTouching;
	
	public float Lean;
	
	
	[HideInInspector]
	public float PreviousSpeed;
	
	/// <summary>
	/// Re-applies the inspector suspension values to existing colliders after edits. It starts from
	/// each collider's current spring so other spring fields are kept, and it needs Start to have
	/// built wheelColliders.
	/// </summary>
	public void UpdateConfiguration(){
		for (int i = 0; i < 4; i++) {
			WheelCollider w = wheelColliders[i];
			JointSpring j = w.suspensionSpring;
			
			if (i == 0 || i == 1) {
				w.suspensionDistance = frontSuspensionDistance;
				j.spring = frontSpring;
				j.damper = frontDamper;
				w.mass = frontWheelMass;
				w.radius = frontWheelRadius;
			} else {
				w.suspensionDistance = rearSuspensionDistance;
				j.spring = rearSpring;
				j.damper = rearDamper;
				w.mass = rearWheelMass;
				w.radius = rearWheelRadius;
			}
			
			w.suspensionSpring = j;
		}
	}
	
	
	/// <summary>
	/// WheelFrictionCurve is a struct: it must be read, changed and assigned back, or the new
	/// stiffness is lost. The same holds for SetSidewaysFriction.
	/// </summary>
	public void SetForwardFriction(int wheel, float stiffness){
		WheelFrictionCurve WFC = wheelColliders[wheel].forwardFriction;
		WFC.stiffness = stiffness;
		wheelColliders[wheel].forwardFriction = WFC;
	}
	
	public void SetSidewaysFriction(int wheel, float stiffness){
		WheelFrictionCurve WFC = wheelColliders[wheel].sidewaysFriction;
		WFC.stiffness = stiffness;
		wheelColliders[wheel].sidewaysFriction = WFC;
	}
	
	/// <summary>
	/// Polls every half second until speed is 1 m/s or less, then waits two more seconds.
	/// </summary>
	IEnumerator ShowLevelControls(){
		while(rigidbody.velocity.magnitude > 1f){
			yield return new WaitForSeconds(0.5f);
		}
		yield return new WaitForSeconds(2f);
	}
	
	public bool GameIsOver = false;
	AudioSource WheelTouchSound;
	bool InTheAir;
	public enum enumWheelTouchSoundObject {Ground, Wood, Metal, Water, Nothing};
	/// <summary>
	/// Remembers which surface clip is looping, so wheel 1 swaps clips only when the surface tag
	/// changes.
	/// </summary>
	enumWheelTouchSoundObject WheelTouchSoundObject = enumWheelTouchSoundObject.Nothing;
	/// <summary>
	/// One landing flag per wheel. Flags are cleared only when all four wheels are airborne, so the
	/// suspension sound plays once per wheel per landing.
	/// </summary>
	bool[] WheelTouched;
	
	public Transform Gizmo;
	bool touchingGround = false;
	
	public bool onCorckScrew;
	[HideInInspector]
	public bool cancelCrash;
	
	/// <summary>
	/// A pending cancelCrash is used up and nothing else happens. Otherwise the wheels to detach
	/// are (|a| − 10) / 15, truncated and capped at 4: a = −66.7 gives 3.78, so wheels 0, 1 and 2
	/// come off; a = −45 gives 2. A negative count detaches none.
	/// </summary>
	public IEnumerator GameOver(float accelerationDuringCrash){
		float savedAcceleration = accelerationDuringCrash;
		
		if(GameIsOver == false){
			if(cancelCrash){
				cancelCrash = false;
				yield return true;
			}else{		
				GameIsOver = true;
				
				GameEngine.PlaySoundPitch("VehicleCrash", rigidbody.velocity.magnitude / 3f);
				
				rigidbody.constraints = RigidbodyConstraints.None;
				
				int WheelsToRemove =  (int)((Mathf.Abs(savedAcceleration)-10f)/15f);
				
				if(WheelsToRemove > 4)
					WheelsToRemove = 4;
				
				Debug.Log("WheelsToRemove: " + WheelsToRemove);
				
				// Yields before each wheel, so one wheel comes loose per frame.
				for (int i = 0; i <= WheelsToRemove-1; i++) {
					yield return true;
					
					if(wheelTransforms[i].gameObject == null){
						Debug.Log("Wheel was null..this shouldn't occur");
					}else{
						
						GameObject Wheel = wheelTransforms[i].gameObject;
						
						// If the wheel object has no MeshRenderer, the loop leaves Wheel on its
						// last child, and that child is what gets the collider and rigidbody.
						if(Wheel.GetComponent<MeshRenderer>() == null){
							foreach(Transform child in Wheel.transform){
								Wheel = child.gameObject;
							}
						}
					
						wheelTransforms[i] = null;
						
						Destroy(wheelColliders[i]);
  
						MeshCollider TheMeshCollider = Wheel.gameObject.AddComponent("MeshCollider") as MeshCollider;
						TheMeshCollider.sharedMesh = null;
						TheMeshCollider.sharedMesh = Wheel.GetComponent<MeshFilter>().mesh;
						// Unity needs a convex MeshCollider on an object with a non-kinematic
						// Rigidbody.
						TheMeshCollider.convex = true;	
						
						
						
						// Layer 0 moves the loose wheel out of the "Car" layer.
						Wheel.gameObject.layer = 0;
						Rigidbody RB = Wheel.AddComponent("Rigidbody") as Rigidbody;
						RB.mass = 1f;
						
    					Wheel.transform.parent = null;
					}
				}
				
				// Lets the car and loose wheels tumble for 3.5 s before everything is frozen and
				// the level controls are shown.
				yield return new WaitForSeconds(3.5f);
				
				Vector3 velocity = rigidbody.velocity;

				
				rigidbody.velocity = new Vector3(0,0,0);
				
				if(GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.O3d_Min && EndCollider.LevelCompleted == false){
					TimeCounter.Instance.PauseCounter();
					Hud.Instance.BringInLevelControl("Failed");
					Hud.Instance.TakeOutButtons();
				}
				
				Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().isKinematic = true;
				// Disabling the component on the current vehicle stops its FixedUpdate from
				// running.
				Vehicles.CurrentVehicleGO.GetComponent<VehicleChassis>().enabled = false;
				
				StartCoroutine(ShowLevelControls());
				
				Camera.main.GetComponent<SmoothFollowVehicle>().CrashOccured();
				
				if(GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.DalraRix && TerrainSpecific.Instance.demoForLanroraClient == false)
					LevelBehavior.Instance.CrackedGlass.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Clears cancelCrash about 0.2 s after FixedUpdate first sees it. turningOffCancelCrash keeps
	/// several of these coroutines from stacking.
	/// </summary>
	IEnumerator TurnOffCancelCrash(){
		turningOffCancelCrash = true;
		yield return new WaitForSeconds(0.2f);
		cancelCrash = false;
		turningOffCancelCrash = false;
	}
	
	private bool turningOffCancelCrash = false;
	
	/// <summary>
	/// Order matters: torque is split before the loop so wheelTorque is current when applied, and
	/// the touch count is reset and then rebuilt so it is complete when wheel 3, the last one,
	/// checks for all wheels airborne.
	/// </summary>
	private void FixedUpdate(){
		
		if(GameIsOver)
			return;
		
		
		if(cancelCrash && turningOffCancelCrash == false)
			StartCoroutine(TurnOffCancelCrash());
		
		if(WindSound){
			WindSound.pitch = rigidbody.velocity.magnitude/20f;
		}
		
		wheelRPM = 0f;
		SplitTorqueToDriveWheels(motorTorque);
		
		AmmountOfWheelsTouching = 0;
		
		for (int i = 0; i < 4; i++) {
			Transform wheelTransform = wheelTransforms[i];
			WheelCollider wheelCollider = wheelColliders[i];
			
			WheelHit hit;
			
			// Stays at full travel when the wheel has no ground hit, so an airborne wheel hangs at
			// full extension.
			float suspensionDist = i < 2 ? frontSuspensionDistance : rearSuspensionDistance;
			
			// The visual wheel is moved back in by half the front width. Rear wheels are raised by
			// the radius difference: front 0.3 and rear 0.4 give an offset y of −0.1, which
			// subtracting turns into +0.1.
			Vector3 offset = new Vector3(i%2 == 0 ? -frontWheelWidth/2f : frontWheelWidth/2f, i < 2 ? 0f : frontWheelRadius - rearWheelRadius, 0f);
			
			Vector3 wheelPosition = wheelCollider.transform.localPosition - offset;
			
			if (wheelCollider.GetGroundHit(out hit)) {
				if(!WheelTouched[i]){
					WheelTouched[i] = true;
					// Louder landings at speed: 15 m/s gives 0.1 + 0.5 = 0.6.
					float suspensionVolume = 0.1f + rigidbody.velocity.magnitude/30f;
					GameEngine.PlaySound("SuspensionSound", false, true, suspensionVolume, suspensionVolume);
				}
				
				
				AmmountOfWheelsTouching++;
				
				// Only wheel 1 drives the surface sound and dust.
				if(i == 1) {
					
					if ((hit.collider.tag=="Ground") && (WheelTouchSoundObject != enumWheelTouchSoundObject.Ground) ) {
						WheelTouchSound.Stop();
						WheelTouchSound.clip = GameBehaviour.Instance.WheelTouchSoundGround;
						WheelTouchSoundObject = enumWheelTouchSoundObject.Ground;
						
						WheelTouchSound.Play();
						touchingGround = true;
					}
					if ((hit.collider.tag =="Metal") && WheelTouchSoundObject != enumWheelTouchSoundObject.Metal) {
					  	WheelTouchSound.Stop();
						WheelTouchSound.clip = GameBehaviour.Instance.WheelTouchSoundMetal;
						WheelTouchSoundObject = enumWheelTouchSoundObject.Metal;
						WheelTouchSound.enabled = true;
						WheelTouchSound.Play();
						touchingGround = false;
					}
					if ((hit.collider.tag =="Wood")	 && WheelTouchSoundObject != enumWheelTouchSoundObject.Wood) {
					  	WheelTouchSound.Stop();
						WheelTouchSound.clip = GameBehaviour.Instance.WheelTouchSoundWood;
						WheelTouchSoundObject = enumWheelTouchSoundObject.Wood;
						WheelTouchSound.enabled = true;
						WheelTouchSound.Play();
						touchingGround = false;
					}
					if ((hit.collider.tag =="Water")  && WheelTouchSoundObject != enumWheelTouchSoundObject.Water) {
					  	WheelTouchSound.Stop();
						WheelTouchSound.clip = GameBehaviour.Instance.WheelTouchSoundWater;
						WheelTouchSoundObject = enumWheelTouchSoundObject.Water;
						WheelTouchSound.enabled = true;
						WheelTouchSound.Play();
						touchingGround = false;
					}
					
					
					bool touchingSomethingFun = true;
					
					if(hit.collider.tag != "Ground" && hit.collider.tag != "Water" && hit.collider.tag != "Metal" && hit.collider.tag != "Wood"){
						touchingSomethingFun = false;
						WheelTouchSound.volume = 0f;
					}
					
					// Below 5 km/h the surface loop is muted. Between 20 and 30 fps speed is
					// scaled by fps / 60 (25 fps gives ×0.417), and below 20 fps it is cut to
					// nearly zero so dust and sound almost stop.
					if(wheelSpeed > 5){
						if(FPSCounter.FramesPerSec < 30 && FPSCounter.FramesPerSec > 20){
							wheelSpeed = wheelSpeed *(FPSCounter.FramesPerSec/30f/2f);
						}
						else if(FPSCounter.FramesPerSec < 20){
							wheelSpeed = 0.0001f;
						}
						
						// Range(0, 50 / wheelSpeed) < 1 succeeds with chance wheelSpeed / 50. At
						// 25 km/h the range is [0, 2), a 50% chance, and from 50 km/h up it always
						// succeeds.
						if(UnityEngine.Random.Range(0f,50f/wheelSpeed) < 1f){
							LastWheelTouch = Time.time;
							
							if(EmitDust && touchingGround && Dust != null){
								Dust.Emit(1);
							}
							
								WheelTouchSound.volume = GameEngine.FXVolume;
								
								// Pitch is 0.5 + v / 80. Below 4 m/s it would be under 0.55, so it
								// is set to 0 instead.
								float pitch = 0.5f + rigidbody.velocity.magnitude/20f/4f;
								if(pitch < 0.55f)
									pitch = 0f;
								WheelTouchSound.pitch = pitch;
						}	
					}else{
						WheelTouchSound.volume = 0f;
					}
				}
				
				// Distance from the collider centre down to the contact along the car's up axis,
				// minus the front radius; used below to lower the visual wheel.
				suspensionDist = Vector3.Dot(wheelCollider.transform.position - hit.point, transform.up) - frontWheelRadius;
				
				forwardSlip[i] = hit.forwardSlip;
				sidewaysSlip[i] = hit.sidewaysSlip;
			}
			
			// Runs once all four wheels have been checked and none touched. The lean torque is a
			// velocity change about the local x axis on each airborne step: Lean of ±1 adds 0.05
			// per step.
			if(i == 3 && this.AmmountOfWheelsTouching == 0){
				for (int i2 = 0; i2 <= 3; i2++) {
					WheelTouched[i2] = false;
				}
				
				if(GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.DalraRix)
					if(Mathf.Abs(VehicleRollPitchYaw.pitch)>60)
						Lean = 0f;
				
				rigidbody.AddRelativeTorque(Vector3.right * Lean/20f, ForceMode.VelocityChange);
				
				WheelTouchSound.volume = 0f;
			}else{
				
			}
			
			wheelPosition.y -= suspensionDist;
			
			if (wheelTransform) {
				float modRadius;
				
				if (i == 0 || i == 1) {
					modRadius = frontWheelRadius / 2f;
				} else {
					modRadius = rearWheelRadius/2f;
				}
				
				wheelTransform.localPosition = wheelPosition;
			}
			
			// rpm / 60 gives revolutions per second and × 360 gives degrees per second: 120 rpm
			// becomes 720°/s, scaled by the step time before wrapping.
			float rpm = wheelCollider.rpm / 60f;
			
			float circumference = rpm * 360f;
			
			wheelSpeeds[i] = Mathf.Repeat(wheelSpeeds[i] + circumference * Time.deltaTime, 360f);
			
			wheelCollider.motorTorque = wheelTorque[i];
			wheelCollider.brakeTorque = brake * maxBrakePower;
			
			if (wheelTransform) {
				if (i == 0 || i == 1) {
					// Only the front wheels steer, both on screen and on the collider.
					wheelTransform.localRotation = Quaternion.Euler(wheelSpeeds[i], steerAngle, 0f);
					wheelCollider.steerAngle = steerAngle;
					
					// Averages the driven wheels: four quarters for AWD, or two halves for FWD or
					// RWD.
					if (this.driveType == DriveType.AWD)
						wheelRPM += wheelCollider.rpm / 4f;
					
					if (this.driveType == DriveType.FWD)
						wheelRPM += wheelCollider.rpm / 2f;
				} else {
					if (this.driveType == DriveType.AWD)
						wheelRPM += wheelCollider.rpm / 4f;
					
					if (this.driveType == DriveType.RWD)
						wheelRPM += wheelCollider.rpm / 2f;
					
					wheelTransform.localRotation = Quaternion.Euler(wheelSpeeds[i], 0f, 0f);
				}
			}
		}
		
		RaycastHit hitCorckScrew;
		// Casts straight down along the car's local down axis with no length limit.
		Ray corckScrewRay = new Ray(transform.position, -transform.up);
		onCorckScrew = false;
		
		if(Physics.Raycast(corckScrewRay, out hitCorckScrew)){
			if(hitCorckScrew.transform.tag == "Corkscrew"){
				onCorckScrew = true;
				
				// Acts only within 5 units and on even triangle indices. It takes corners from the
				// hit triangle and from the triangle two indices on, and t1 and t2 are midpoints
				// across them, converted to world space below.
				if(hitCorckScrew.distance < 5 && hitCorckScrew.triangleIndex % 2 == 0){
					
					MeshCollider meshCollider = hitCorckScrew.collider as MeshCollider;
					
					// Learn the vertices of the hit triangle
					
					Mesh mesh = meshCollider.sharedMesh;
					Vector3[] vertices = mesh.vertices;
					int[] triangles = mesh.triangles;
					
					var triangleIndex =  hitCorckScrew.triangleIndex;
					
					Vector3 p0 = vertices[triangles[(triangleIndex * 3) + 0]]; 
					Vector3 p1 = vertices[triangles[(triangleIndex * 3) + 6]]; 
					Vector3 p2 = vertices[triangles[(triangleIndex * 3) + 1]]; 
					Vector3 p3 = vertices[triangles[(triangleIndex * 3) + 7]]; 
					
					Vector3 t1 = p0 + ((p2 - p0) * 0.5f);
					Vector3 t2 = p1 + ((p3 - p1) * 0.5f);
					
					Transform hitTransform = hitCorckScrew.collider.transform;
						
					p0 = hitTransform.TransformPoint(p0);
					p1 = hitTransform.TransformPoint(p1);
					p2 = hitTransform.TransformPoint(p2);
					p3 = hitTransform.TransformPoint(p3);
					
					t1 = hitTransform.TransformPoint(t1);
					t2 = hitTransform.TransformPoint(t2);
					
					
					var XDifference = transform.InverseTransformPoint(t1).x;
					
					// Slides the car sideways along its own x axis so its centre lines up with t1.
					transform.Translate(Vector3.right * XDifference);
					
					var ForwardDrag = p3 - t1;
					var Cross = Vector3.Cross(p1-t1, ForwardDrag);
					var LookRot = Quaternion.LookRotation(t2 - t1, Cross);
					
					// Faces the car from t1 toward t2, with up taken from the cross product.
					// Lerping halfway on every step lets it settle over a few steps.
					transform.rotation = Quaternion.Lerp(transform.rotation, LookRot, 0.5f);
				}
			}
		}
		
		// Stored in km/h for the next step's sound and dust roll.
		wheelSpeed = (rigidbody.velocity.magnitude/1000f)*60f*60f;
		
		// Crash detection is off while over a corkscrew.
		if(!onCorckScrew){
			CheckForCrash();
		}
		
		
	}
	
	/// <summary>
	/// Even split: 400 gives 200 to each wheel.
	/// </summary>
	private void LockDiff(int a, int b, float torque) {
		wheelTorque[a] = torque / 2f;
		wheelTorque[b] = torque / 2f;
	}
	
	/// <summary>
	/// Each wheel gets the other's rpm share, so the slower wheel gets more. With rpm a = 100, b =
	/// 300 and torque 400, a gets 300 and b gets 100. Nearly equal rpm, including both zero, falls
	/// back to an even split.
	/// </summary>
	private void SlipDiff(int a, int b, float torque) {
		float rpm1 = wheelColliders[a].rpm;
		float rpm2 = wheelColliders[b].rpm;
		float rpm = rpm1 + rpm2;
		
		if (Mathf.Approximately(rpm1, rpm2)) {
			LockDiff(a, b, torque);
		} else {
			wheelTorque[b] = torque * (rpm1 / rpm);
			wheelTorque[a] = torque * (rpm2 / rpm);
		}
	}
	
	/// <summary>
	/// Each wheel gets its own rpm share, so the faster wheel gets more. With the same numbers, a
	/// gets 100 and b gets 300.
	/// </summary>
	private void LimitSlipDiff(int a, int b, float torque) {
		float rpm1 = wheelColliders[a].rpm;
		float rpm2 = wheelColliders[b].rpm;
		float rpm = rpm1 + rpm2;
		
		if (Mathf.Approximately(rpm1, rpm2)) {
			LockDiff(a, b, torque);
		} else {
			wheelTorque[a] = torque * (rpm1 / rpm);
			wheelTorque[b] = torque * (rpm2 / rpm);
		}
	}
	
	/// <summary>
	/// In AWD the front pair gets torque × frontBalanceForAWD and the rear gets the rest; FWD and
	/// RWD send everything to one axle.
	/// </summary>
	private void SplitTorqueToDriveWheels(float torque) {
		switch (driveType) {
			case DriveType.AWD:
				if (diffType == DiffType.Locked) {
					LockDiff(0, 1, torque * frontBalanceForAWD);
					LockDiff(2, 3, torque * (1f - frontBalanceForAWD));
				} else if (diffType == DiffType.Slip) {
					SlipDiff(0, 1, torque * frontBalanceForAWD);
					SlipDiff(2, 3, torque * (1f - frontBalanceForAWD));
				} else {
					LimitSlipDiff(0, 1, torque * frontBalanceForAWD);
					LimitSlipDiff(2, 3, torque * (1f - frontBalanceForAWD));
				}
				
				break;
			case DriveType.FWD:
				if (diffType == DiffType.Locked) {
					LockDiff(0, 1, torque);
				} else if (diffType == DiffType.Slip) {
					SlipDiff(0, 1, torque);
				} else {
					LimitSlipDiff(0, 1, torque);
				}
				
				break;
			case DriveType.RWD:
				if (diffType == DiffType.Locked) {
					LockDiff(2, 3, torque);
				} else if (diffType == DiffType.Slip) {
					SlipDiff(2, 3, torque);
				} else {
					LimitSlipDiff(2, 3, torque);
				}
				
				break;
		}
	}
	
	/// <summary>
	/// Plays a bump sound scaled as 0.1 + v / 20, except when the other object is named Terrain or
	/// the car's first contact collider is a WheelCollider or tagged IgnoreCollisions. In one game
	/// mode it also spawns impact particles on Terrain, facing along the contact normal.
	/// </summary>
	void OnCollisionEnter(Collision collision){
		if(collision.gameObject.name != "Terrain"){
			float CarBumpVolume = 0.1f + rigidbody.velocity.magnitude/20f;
			
			if(collision.contacts.Length > 0){
				if(collision.contacts[0].thisCollider.GetType() != typeof(WheelCollider)){
					if(collision.contacts[0].thisCollider.tag != "IgnoreCollisions"){
						GameEngine.PlaySound("CarBump", false, true, CarBumpVolume, CarBumpVolume);
					}
				}
			}
		}
		
		if(GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.DalraRix){
			if( collision.contacts.Length > 0){
				ContactPoint contact = collision.contacts[0];
				Quaternion rot = Quaternion.FromToRotation(Vector3.forward, contact.normal);
				Vector3 pos = contact.point;
				
				TerrainSpecific.Instance.AdjustParticleSize();
				
				if(collision.gameObject.name == "Terrain"){
					if(collision.contacts.Length > 0.5)
						CurrentImpactParticles = Instantiate(TerrainSpecific.Instance.ImpactParticles, pos, rot) as GameObject;
					CurrentImpactParticles.transform.parent = Vehicles.CurrentVehicleGO.transform;
				}  
			} 
		}
	}
	
	private static GameObject ThisGameObject;
	private static VehicleChassis instance;
	/// <summary>
	/// Looks up the component on the object stored by the latest Start and caches it, so Start must
	/// have run before first access.
	/// </summary>
	public static VehicleChassis Instance{
		get{
			if(instance == null){
				instance = ThisGameObject.GetComponent<VehicleChassis>();
			}
			return instance;
		}
	}
}
