/*
 * When something enters the trigger, a "GO!" message shows for two seconds. After
 * timeBeforeSpikeActivates, the spikes tween to yPosition over timeToActivate seconds. The spike
 * collider is enabled 0.1 seconds after that tween starts.
 */
using UnityEngine;
using System.Collections;

public class ActivateSpikes : MonoBehaviour
{
    public Collider spikeCollider;
    public GameObject spikes;
    public float yPosition = 1;
    public float timeToActivate = 1;
    public float colliderYposition = -2.5f;
    public float timeBeforeSpikeActivates = 0.1f;

    private IEnumerator DisplayGoMessage()
    {
        ClientInteraction.Instance.DisplayClientMessage("GO!", string.Empty, false, false, string.Empty, string.Empty, null, false, false, false, false, false);
        yield return new WaitForSeconds(2);
        ClientInteraction.Instance.CancelClientMessage();
    }

    private IEnumerator OnTriggerEnter()
    {
        // Runs as its own coroutine so that the two-second message wait does not hold back the
        // spikes.
        StartCoroutine(DisplayGoMessage());

        yield return new WaitForSeconds(timeBeforeSpikeActivates);

        iTween.MoveTo(spikes.gameObject, iTween.Hash("y", yPosition, "time", timeToActivate));

        yield return new WaitForSeconds(0.1f);

        spikeCollider.enabled = true;
    }
}
