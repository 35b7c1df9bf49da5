/*
 * The vehicle's automatic gearbox. VehicleEngine sets and clears reverse from the accelerator's
 * sign; while it is set the gearbox holds VehicleEngine.gearIndex at -1. Otherwise it takes the
 * box out of neutral (0) into gear 1 once the accelerator is pressed, and shifts within gears 1 to
 * numberOfGears by revs: up when they pass shiftUpAt of the engine's rev range, down when they fall
 * below shiftDownAt. After a shift it waits shiftDelay seconds, so the box does not hunt between
 * two gears while the revs settle.
 */
using UnityEngine;

public class VehicleAutoTransmission : MonoBehaviour
{
    public bool reverse = false;
    public float shiftUpAt = 0.85f;
    public float shiftDownAt = 0.3f;
    public float shiftDelay = 0.5f;
    private VehicleEngine engine;
    private float lastShiftTime = -100f;

    private void Start()
    {
        engine = GetComponent<VehicleEngine>();
    }

    private void Update()
    {
        if (reverse)
        {
            engine.gearIndex = -1;
            return;
        }

        if (engine.gearIndex < 1)
        {
            // Leaving reverse is VehicleEngine's to undo; here only neutral is left for gear 1.
            if (engine.gearIndex == 0 && engine.accelerator > 0)
            {
                engine.gearIndex = 1;
                lastShiftTime = Time.time;
            }
            return;
        }

        if (Time.time - lastShiftTime < shiftDelay)
        {
            return;
        }

        // With minRPM 1000 and maxRPM 6000, 5500 revs is 0.9 of the range and shifts up, and 2000
        // revs is 0.2 and shifts down.
        float revs = Mathf.InverseLerp(engine.minRPM, engine.maxRPM, engine.motorRPM);
        if (revs > shiftUpAt && engine.gearIndex < engine.numberOfGears)
        {
            engine.gearIndex++;
            lastShiftTime = Time.time;
        }
        else if (revs < shiftDownAt && engine.gearIndex > 1)
        {
            engine.gearIndex--;
            lastShiftTime = Time.time;
        }
    }
}
