/*
 * When something enters this trigger, the first entry after a scene load marks the level completed
 * and freezes the current vehicle. One second later the camera is taken off its follow behaviour
 * and tweened to MainCamPos. Three seconds after entry the brake light turns on, impact particles
 * spawn at that marker, and analytics events plus the completion time are recorded. Three seconds
 * after that the HUD shows the completed or all-completed controls and the next level is
 * activated. Update moves the camera only while ActivateCameraUpdate is true.
 */
using UnityEngine;
using System.Collections;

public class DALRARIXEndCollider : MonoBehaviour
{

    public GameObject PathControler;
    public bool thisIsTheLastLevel;
    public Transform MainCamPos;
    public float CameraXPosOffset;
    public float CameraYPosOffset;
    private bool ActivateCameraUpdate;
    /// <summary>
    /// Static, so it is shared by every end collider: once one fires, all of them ignore entries
    /// until Start clears it again.
    /// </summary>
    public static bool LevelCompleted = false;

    // Use this for initialization
    void Start()
    {
        // A static value survives scene reloads, so without this reset a replayed level could
        // never complete again.
        LevelCompleted = false;
    }

    /// <summary>
    /// Unity runs an IEnumerator OnTriggerEnter as a coroutine, so the waits below pause only this
    /// sequence, not the frame.
    /// </summary>
    IEnumerator OnTriggerEnter(Collider other)
    {
        if (LevelCompleted == false)
        {
            // Set before the first yield so that any further collider entering during the waits
            // cannot start a second completion sequence.
            LevelCompleted = true;
            // Read at entry, so the six seconds of waiting that follow are not added to the
            // recorded time.
            float totalTimeToCompleteLevel = TimeCounter.Instance.TotalTimeToCompleteLevel();

            // Runs alongside this coroutine; the camera starts moving one second after entry,
            // while the vehicle is already frozen.
            StartCoroutine(MoveCamToPos());

            // Immobolize vehicle
            Vehicles.CurrentVehicleGO.gameObject.GetComponent<VehicleControl>().enabled = false;
            Vehicles.CurrentVehicleGO.gameObject.GetComponent<VehicleEngine>().enabled = false;
            Vehicles.CurrentVehicleChassis.brake = 1f;




            yield return new WaitForSeconds(3f);
            DisableVehicle();



            GA.API.Design.NewEvent("LevelCompleted:" + Application.loadedLevelName);
            GA.API.Design.NewEvent("CoinsForLevel:" + Application.loadedLevelName, GoldCoinBehaviour.CoinsForThisRound);
            GA.API.Design.NewEvent("TotalCoinsAtLevel:" + Application.loadedLevelName, PlayerPrefs.GetInt("Coins"));
            GA.API.Design.NewEvent("TimeToCompleteLevel:" + Application.loadedLevelName, totalTimeToCompleteLevel);
            Levels.CurrentLevel.TimeToCompleteThisLevel = totalTimeToCompleteLevel;
            Debug.Log("Don't delete this comment!!! Float time to complete this level:" + totalTimeToCompleteLevel + " TotalCoinsForRound: " + GoldCoinBehaviour.CoinsForThisRound);


            // The counter is paused only after the events are sent, but the time was already
            // captured at entry, so the value stays the same.
            TimeCounter.Instance.PauseCounter();
            yield return new WaitForSeconds(3f);

            if (thisIsTheLastLevel == true)
            {
                GameObject.Find("UI Root (2D)Hud").GetComponent<DALRARIXHud>().ShowLevelControls("AllLevelsCompleted");
            }
            else
            {
                GameObject.Find("UI Root (2D)Hud").GetComponent<DALRARIXHud>().ShowLevelControls("LevelCompleted");
            }
            // Called for the last level as well, after its all-completed controls are shown.
            Levels.ActivateNextLevel();

        }



    }

    IEnumerator MoveCamToPos()
    {
        yield return new WaitForSeconds(1f);
        CameraBehaviour.cameraLockToSpline = false;
        SmoothFollowVehicle.ShouldFollow = false;
        ActivateCameraUpdate = false;
        // Both tweens take the whole MainCamPos transform, so over two seconds the camera reaches
        // that marker's position and rotation.
        iTween.MoveTo(Camera.main.gameObject, iTween.Hash("position", MainCamPos, "Time", 2f));
        iTween.RotateTo(Camera.main.gameObject, iTween.Hash("rotation", MainCamPos, "Time", 2f));

    }

    void DisableVehicle()
    {

        CameraBehaviour.targetLockToSpline = false;
       
       
        Vehicles.CurrentVehicleGO.gameObject.GetComponent<VehicleControl>().BreakLight.SetActive(true);


        // Particles start at the camera marker and are parented to the marker's parent, so they
        // move with that object.
        Vector3 ImpactPartcilePos = new Vector3(MainCamPos.transform.position.x, MainCamPos.transform.position.y, MainCamPos.transform.position.z);

        GameObject Particle = Instantiate(TerrainSpecific.Instance.ImpactParticles, ImpactPartcilePos, MainCamPos.transform.rotation) as GameObject;
        Particle.transform.parent = MainCamPos.transform.parent;
    }

    void Update()
    {
        if(ActivateCameraUpdate == true)
        {
            // Only x and y get offsets; z follows the vehicle exactly.
            Camera.main.transform.position = new Vector3(Vehicles.CurrentVehicleGO.transform.position.x + this.CameraXPosOffset, Vehicles.CurrentVehicleGO.transform.position.y + this.CameraYPosOffset, Vehicles.CurrentVehicleGO.transform.position.z);
            Debug.Log("UpdateCam");
        }
    }
}
