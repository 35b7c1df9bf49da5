/*
 * Turns the chassis's wheel speed into engine revs every frame and those revs into drive torque
 * every physics step, and gives the engine audio a 0–1 revs mix. Update writes motorRPM, and
 * FixedUpdate reads it through torqueCurve and scales the result by the wheel-size factor that
 * Start computes once. FixedUpdate also watches the accelerator's sign to switch the auto
 * transmission's reverse flag and the brake lights.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(EngineAudio))]
[RequireComponent(typeof(VehicleChassis))]

public class VehicleEngine : MonoBehaviour
{
    public AnimationCurve torqueCurve;
    public AnimationCurve gearRatios;
   
    public int gearIndex = 0;
    public int numberOfGears = 5;
    public float accelerator = 0;
    public float finalDriveRatio = 3.5f;
    public float minRPM = 1000f;
    public float maxRPM = 6000f;
    public float motorRPM = 0f;
    [HideInInspector]
    public float wheelSizeSpeedAdjustment = 1;
    private VehicleChassis chassis;
    private EngineAudio engineAudio;

    private IEnumerator Start()
    {
        chassis = GetComponent<VehicleChassis>();
        engineAudio = GetComponent<EngineAudio>();

		// Yields one frame at a time until the current chassis exists, because the wheel radii
		// below are read from it.
		while (Vehicles.CurrentVehicleChassis == null)
		{
			yield return true;
		}

		float currentAverageWheelSize = (Vehicles.CurrentVehicleChassis.frontWheelRadius + Vehicles.CurrentVehicleChassis.rearWheelRadius) / 2;
		
        // The π terms cancel, leaving (original / current average)²: an original size of 0.5 and
        // an average radius of 0.25 give 0.25 / 0.0625 = 4, which multiplies torque by four.
        wheelSizeSpeedAdjustment = (Mathf.PI * Vehicles.CurrentVehicle.originalWheelSize * Vehicles.CurrentVehicle.originalWheelSize) / (Mathf.PI * currentAverageWheelSize * currentAverageWheelSize);
    }

    private void Update()
    {
        if (Vehicles.CurrentVehicleChassis != null && !Vehicles.CurrentVehicleChassis.GameIsOver)
        {
            float wheelRPM = chassis.wheelRPM;
            // Rolling backwards would give negative revs, so wheel speed is clamped and revs never
            // fall below minRPM.
            if (wheelRPM < 0)
            {
                wheelRPM = 0;
            }

            // With minRPM 1000, wheelRPM 200, finalDriveRatio 3.5 and a gear ratio of 2, revs are
            // 1000 + 200 × 3.5 × 2 = 2400.
            motorRPM = minRPM + wheelRPM * finalDriveRatio * gearRatios.Evaluate(gearIndex);
        }
        else
        {
            motorRPM = 0;
        }

        // InverseLerp clamps its result: 2400 revs gives (2400 − 1000) / 5000 = 0.28, and the 0
        // set after game over gives 0.
        engineAudio.mix = Mathf.InverseLerp(minRPM, maxRPM, motorRPM);
    }

    private void FixedUpdate()
    {
        if (Vehicles.CurrentVehicleChassis != null && !Vehicles.CurrentVehicleChassis.GameIsOver)
        {
			float motorTorque = torqueCurve.Evaluate(motorRPM) * gearRatios.Evaluate (gearIndex) * finalDriveRatio * wheelSizeSpeedAdjustment;
            // A negative accelerator produces negative torque, which drives the vehicle backwards.
            chassis.motorTorque = motorTorque * accelerator;
            VehicleAutoTransmission vehicleAutoTransmission = Vehicles.CurrentVehicleGO.GetComponent<VehicleAutoTransmission>();
            if (accelerator < 0)
            {
                // The flag changes only when the accelerator's sign changes, so SetBreaklight runs
                // once per switch rather than on every step.
                if (!vehicleAutoTransmission.reverse)
                {
                    vehicleAutoTransmission.reverse = true;

                    VehicleControl.Instance.SetBreaklight();
                }
            }
            else
            {
                if (vehicleAutoTransmission.reverse)
                {
                    vehicleAutoTransmission.reverse = false;

                    VehicleControl.Instance.SetBreaklight();
                }

                // Leaving reverse while gearIndex is -1 puts the gearbox back into gear 1.
                if (gearIndex == -1)
                {
                    gearIndex = 1;
                }
            }
        }
    }
}
