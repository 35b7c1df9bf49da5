/*
 * Turns UI button events into driving input through static methods that act on Instance. They set
 * the engine's accelerator and the chassis's brake and Lean. Update watches the brake value for
 * changes and toggles the brake light and squeal sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VehicleControl : MonoBehaviour {
	private enum enumVehicleControlMode {Menu, Level};
	
	private VehicleChassis chassis;
	private VehicleEngine engine;
	
	private bool Moving;
	private UIImageButton GoButton;
	private UIImageButton StopButton;
	private UIImageButton LeanLeftButton;
	private UIImageButton LeanRightButton;
	
	private static bool LLeft;
	private static bool LRight = false;
	
	public float steeringRange = 15f;
	
	private enumVehicleControlMode VehicleControlMode = enumVehicleControlMode.Level;
	
	public AnimationCurve speedDampening;
	
	private static GameObject ThisGameObject;
	
	private static VehicleControl instance;
	/// <summary>
	/// Needs Start to have run first so ThisGameObject is set.
	/// </summary>
	public static VehicleControl Instance{
		get{
			if(instance == null){
				instance = ThisGameObject.GetComponent<VehicleControl>();
			}
			return instance;
		}
	}
	
	public GameObject BreakLight;
	
	
	void Start(){
		ThisGameObject = this.gameObject;
		
		
		if(Application.loadedLevelName == "Menu"){
			VehicleControlMode = enumVehicleControlMode.Menu;
		}else{
			VehicleControlMode = enumVehicleControlMode.Level;
		}
		
		if(VehicleControlMode == enumVehicleControlMode.Level){
			// Looks up the level's four UI buttons by name; the Menu scene skips this step.
			GoButton = GameObject.Find("ibtn_GoButton").GetComponent<UIImageButton>();
			StopButton = GameObject.Find("ibtn_StopButton").GetComponent<UIImageButton>();
			LeanLeftButton = GameObject.Find("ibtn_LeanLeft").GetComponent<UIImageButton>();
			LeanRightButton = GameObject.Find("ibtn_LeanRight").GetComponent<UIImageButton>();
		}
		
		chassis = GetComponent<VehicleChassis>();
		engine = GetComponent<VehicleEngine>();
		
		// Static and reset to 1 on each Start, so leaning sets Lean to ±1.
		LeanMultiplier = 1f;
	}
	
	public static void GoButtonPressed(){
		Instance.engine.accelerator = 1f;
		Instance.chassis.brake = 0f;
	}
	
	public static void GoButtonReleased(){
		Instance.engine.accelerator = 0f;
	}
	
	public static void StopButtonPressed(){
		Instance.engine.accelerator = 0f;

		// Above 1.5 m/s the Stop button brakes fully. At lower speed it releases the brake and
		// sets accelerator to −1 to back up.
		if(Instance.rigidbody.velocity.magnitude > 1.5f )
			Instance.Moving = true;
		else
			Instance.Moving = false;
		
		if(Instance.Moving){
			Instance.chassis.brake = 1f;
		}else{
			Instance.chassis.brake = 0f;
			Instance.engine.accelerator = -1f;
		}
		
		Instance.SetBreaklight();
	}
	
	public static void StopButtonReleased(){
		Instance.chassis.brake = 0f;
		Instance.engine.accelerator = 0f;
		Instance.SetBreaklight();
	}
	
	public static void LeanLeftPressed(){
		Instance.chassis.Lean = -LeanMultiplier;
		LLeft = true;
	}
	
	public static void LeanLeftReleased(){
		LLeft = false;
		LeanReleased();
	}
	
	public static void LeanRightReleased(){
		LRight = false;
		LeanReleased();
	}
	
	public static void LeanRightPressed(){
		Instance.chassis.Lean = LeanMultiplier;
		LRight = true;
	}
	
	/// <summary>
	/// Lean clears only when both lean buttons are up.
	/// </summary>
	public static void LeanReleased(){
		if(!LLeft && !LRight)
			Instance.chassis.Lean = 0f;
	}
	
	bool breaking;
	public void SetBreaklight(){
		StartCoroutine(SetBreaklightIEnumerator());
	}
	
	/// <summary>
	/// Waits one frame before reading the transmission's reverse flag. Braking sets red after
	/// reverse sets white, so red wins when both hold.
	/// </summary>
	public IEnumerator SetBreaklightIEnumerator(){
		
		yield return true;
		
		bool inReverseGear = Vehicles.CurrentVehicleGO.GetComponent<VehicleAutoTransmission>().reverse;
	
		Light breakLightLight = BreakLight.GetComponent<Light>();
		
		if(breaking || inReverseGear){
			BreakLight.SetActive(true);
		}else{
			BreakLight.SetActive(false);
		}
		
		if(inReverseGear)
			breakLightLight.color = Color.white;
		
		if(breaking){
			breakLightLight.color = Color.red;
			
			if(BreakSound == null)
				BreakSound = GameEngine.PlaySound("BreakSqueal");
			
			BreakSound.enabled = true;
			BreakSound.Play();
		}else{
			if(BreakSound != null)
				BreakSound.Stop();
		}
	}
	
	AudioSource BreakSound;
	private static float LeanMultiplier;
	
	void Update(){
		// Reacts only to brake changing to exactly 1 or exactly 0, so the coroutine starts once
		// per change.
		if(!breaking){
			if(chassis.brake == 1f){
				breaking = true;
				SetBreaklight();
			}
		}else{
			if(chassis.brake == 0f){
				breaking = false;
				SetBreaklight();
			}
		}
		
		
		
		if(BreakSound != null){
			if(BreakSound.isPlaying){
				if(chassis.AmmountOfWheelsTouching > 0){
					BreakSound.volume = 1f;
				}else{
					BreakSound.volume = 0f;
				}
				
				
				// Pitch 0.8 + v / 600 stays above 0.801 only above 0.6 m/s; at lower speed the
				// squeal stops.
				float pitch = 0.8f + (rigidbody.velocity.magnitude/600f);
				if(pitch > 0.801f){
					BreakSound.pitch = pitch;
				}else{
					BreakSound.Stop();
				}
			}
		}
	}
	
	
	
}
