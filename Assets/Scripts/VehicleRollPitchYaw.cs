/*
 * Mirrors the current vehicle's rotation on a UI indicator about the Z axis. In roll mode it also
 * tips over a car that has rolled too far with too little wheel contact, then ends the game after
 * a second. Start keeps Update idle until a vehicle exists. Roll and pitch are static, so other
 * code reads the last values written by the instances set to z or x.
 */
using UnityEngine;
using System;
using System.Collections;

public class VehicleRollPitchYaw : MonoBehaviour
{
    public UILabel indicatorText;
	
	bool AllowFollow = false;

	public enumUseTargetRotation UseTargetRotation;
	public enum enumUseTargetRotation{ x, y, z}
	
	int x = 1;

    bool vehicleHasRolled;
    public static float roll;
    public static float pitch;

	IEnumerator Start()
	{
        while (Vehicles.CurrentVehicleGO == null)
		{
			yield return true;
		}
		
		AllowFollow = true;
	}
	
	void Update()
	{			
		if (AllowFollow)
		{
			Vector3 m_EulerAngles = transform.localEulerAngles;

            if (UseTargetRotation == enumUseTargetRotation.x)
            {
                pitch = GameEngine.GetPitch(Vehicles.CurrentVehicleGO.transform.rotation);
                indicatorText.text = String.Empty + (int)pitch;

               // Each mode writes the negated vehicle angle on its axis into z only; the result is
               // applied as world angles.
               m_EulerAngles.z = -Vehicles.CurrentVehicleGO.transform.eulerAngles.x;
            }

			if (UseTargetRotation == enumUseTargetRotation.y)
			{
				m_EulerAngles.z = -Vehicles.CurrentVehicleGO.transform.eulerAngles.y;
			}
			if (UseTargetRotation == enumUseTargetRotation.z)
			{
                roll = GameEngine.GetRoll(Vehicles.CurrentVehicleGO.transform.rotation);
                indicatorText.text = String.Empty + (int)roll;
                
                m_EulerAngles.z = -Vehicles.CurrentVehicleGO.transform.eulerAngles.z;
			}

			transform.eulerAngles = m_EulerAngles;

			if (UseTargetRotation == enumUseTargetRotation.z)
			{
                // Apply an unbalancing force if car rolls too much, only if it has no other support
                if (vehicleHasRolled == false && Vehicles.CurrentVehicleChassis.onCorckScrew == false)
				{
					if (Mathf.Abs(roll) > 30f)
					{
						if (Vehicles.CurrentVehicleChassis.AmmountOfWheelsTouching < 3)
						{
							// Raising the angular velocity cap lets the torque below spin the body
							// freely; vehicleHasRolled makes this happen only once.
							Vehicles.CurrentVehicleGO.rigidbody.maxAngularVelocity = 10000000f;

                            vehicleHasRolled = true;
							
							CameraBehaviour.targetLockToSpline = false;
							
							// Torque grows with speed and mass and opposes the roll's sign: speed
							// 10 and mass 1000 give 500000, applied as -500000 when roll is 35.
							float unbalanceForce = Vehicles.CurrentVehicleGO.rigidbody.velocity.magnitude * Vehicles.CurrentVehicleGO.rigidbody.mass * 50f;

							if (roll > 0.0f )
							{
								unbalanceForce = -unbalanceForce;
							}


							Vehicles.CurrentVehicleGO.rigidbody.AddRelativeTorque(Vector3.forward * unbalanceForce);

							StartCoroutine(GameOverAfterDelay());
						}
					}
				}
			}
		}
	}
	
	
	IEnumerator GameOverAfterDelay()
	{
		yield return new WaitForSeconds(1);

		StartCoroutine(Vehicles.CurrentVehicleChassis.GameOver(-10));		
	}
}
