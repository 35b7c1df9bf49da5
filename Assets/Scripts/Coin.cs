/*
 * A pickup that, on its first trigger entry, rises five units over half a second and is then
 * destroyed. Coins are credited only in the JumpDrive game.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    private bool HasTriggered = false;

	void Start ()
	{
		// Only the local Y angle is overwritten; X and Z keep their values.
		Vector3 yRotation = transform.localEulerAngles;
		yRotation.y = 180;
		transform.localEulerAngles = yRotation;
	}

    private void OnTriggerEnter(Collider other)
    {
        if (!HasTriggered)
        {
            HasTriggered = true;

            if (GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.JumpDrive)
            {
                Levels.CurrentLevel.Coins += 1;
                Coins.Instance.AddCoin();
            }

            // iTween calls DestroyMyself on this object when the rise ends, so the coin stays
            // visible while it floats up.
            iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y + 5, "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "oncomplete", "DestroyMyself"));
            // The tag is cleared right away, so tag-based lookups stop seeing the coin during its
            // rise.
            gameObject.tag = "Untagged";
        }
    }

    private void DestroyMyself()
    {
        Destroy(gameObject);
    }
}
