/*
 * Forwards each trigger entry, with this collider and the other, to the parent's
 * ActivateColliderBasedOnTriggers.
 */
using UnityEngine;

public class TriggerParent : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
    {
        transform.parent.GetComponent<ActivateColliderBasedOnTriggers>().TriggerOccured(this.collider,other);
    }
}
