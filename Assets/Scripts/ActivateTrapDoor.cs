/*
 * Destroys this object as soon as anything enters its trigger.
 */
using UnityEngine;

public class ActivateTrapDoor : MonoBehaviour
{
    private void OnTriggerEnter()
    {
        Destroy(gameObject);
    }
}
