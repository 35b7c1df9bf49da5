/*
 * The vehicle's engine sound: one looping AudioSource whose pitch and volume follow mix, the 0–1
 * share of the rev range that VehicleEngine sets every frame, from the idle values at 0 to the full
 * revs values at 1. The loop plays while the component is enabled and stops when it is disabled,
 * so the menus and the level switch the engine sound with the component. The source is the
 * looping one set in engineSound.
 */
using UnityEngine;

public class EngineAudio : MonoBehaviour
{
    public float mix = 0;
    public AudioSource engineSound;
    public float idlePitch = 0.6f;
    public float fullRevsPitch = 2.0f;
    public float idleVolume = 0.4f;
    public float fullRevsVolume = 1.0f;

    private void OnEnable()
    {
        if (engineSound != null)
        {
            if (!engineSound.isPlaying)
            {
                engineSound.Play();
            }
        }
    }

    private void OnDisable()
    {
        // The menu destroys the vehicle's sources before a level loads, so the source may be gone.
        if (engineSound != null)
        {
            engineSound.Stop();
        }
    }

    private void Update()
    {
        if (engineSound == null)
        {
            return;
        }

        // Half the rev range with the defaults gives a pitch of 0.6 + (2 − 0.6) × 0.5 = 1.3.
        engineSound.pitch = Mathf.Lerp(idlePitch, fullRevsPitch, mix);
        engineSound.volume = Mathf.Lerp(idleVolume, fullRevsVolume, mix) * GameEngine.FXVolume;
    }
}
