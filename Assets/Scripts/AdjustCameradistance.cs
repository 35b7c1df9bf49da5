/*
 * On the first trigger entry, sets the main camera's SmoothFollowVehicle minimumDistance to
 * newCameraDistance. Later entries are ignored.
 */
using UnityEngine;

public class AdjustCameradistance : MonoBehaviour
{
    public float newCameraDistance = 5;
    private bool alreadyTriggered;

    private void OnTriggerEnter()
    {
        if (!alreadyTriggered)
        {
            alreadyTriggered = true;

            Camera.main.GetComponent<SmoothFollowVehicle>().minimumDistance = newCameraDistance;
        }
    }
}
