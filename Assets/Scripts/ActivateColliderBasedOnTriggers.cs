/*
 * Keeps this object's collider off until every child's collider has been reported through
 * TriggerOccured. The collider is then enabled, but it ignores the object that set off the last
 * trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivateColliderBasedOnTriggers : MonoBehaviour
{
    List<Collider> triggers = new List<Collider>();

    void Start()
    {
        foreach (Transform t in transform)
        {
            triggers.Add(t.collider);
        }
    }

    public void TriggerOccured(Collider trigger, Collider other)
    {
        // Reporting a trigger that was already removed leaves the count unchanged.
        triggers.Remove(trigger);

        if (triggers.Count == 0)
        {
            collider.enabled = true;

            Physics.IgnoreCollision(other, collider);
        }
    }
}
