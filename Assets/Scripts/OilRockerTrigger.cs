/*
 * Ends the game when a layer 8 collider hits it at a relative speed above 5, only once per
 * component. When Head is set, Start moves this role onto Head's great-grandparent, resizes Head's
 * box collider and destroys its own object.
 */
using UnityEngine;
public class OilRockerTrigger : MonoBehaviour
{
    public GameObject Head;
    bool alreadyTriggered = false;
	

	void OnCollisionEnter(Collision collision)
	{
		Debug.Log("collision");
		Debug.Log(collision.relativeVelocity.magnitude);
		if(!alreadyTriggered){
			foreach (ContactPoint contact in collision.contacts) {
				if(contact.otherCollider.gameObject.layer==8){
					if (collision.relativeVelocity.magnitude > 5)
				  	{
						StartCoroutine(VehicleChassis.Instance.GameOver(-150));
						alreadyTriggered = true;
						break;
				  	}
				}
			}
		}
	}
	 
	// Use this for initialization
	void Start ()
	{
	    if(Head != null)
        {
            Head.transform.parent.parent.parent.gameObject.AddComponent<OilRockerTrigger>();
		    ( Head.collider as BoxCollider).size=new Vector3(1f,0.7f,1f);

	        Destroy(gameObject);
        }
	}
}
