/*
 * Makes a platform collapse the first time something enters its trigger. The three blocks shake
 * for timeToTrigger seconds through iTween. The third block's shake then calls
 * ActivateBlockPhysics, which hands the blocks and the four pillars to physics, tips the pillars
 * over with torque and destroys this trigger's object.
 */
using UnityEngine;

public class ColapsingPlatform : MonoBehaviour {

	public GameObject blockOne;
	public GameObject blocktwo;
	public GameObject blockThree;
	public GameObject pillarOne;
	public GameObject pillarTwo;
	public GameObject pillarThree;
	public GameObject pillarFour;
	
	public float timeToTrigger;
	 
	/// <summary>
	/// Set on the first entry so that later entries during the shake start no new tweens.
	/// </summary>
	private bool alreadyTriggered;
	
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Every block and pillar needs a Rigidbody, or GetComponent returns null and this method
	/// throws.
	/// </summary>
	void ActivateBlockPhysics(){
		blockOne.gameObject.GetComponent<Rigidbody>().isKinematic = false;
		blocktwo.gameObject.GetComponent<Rigidbody>().isKinematic = false;
		blockThree.gameObject.GetComponent<Rigidbody>().isKinematic = false;
		
		
		pillarOne.gameObject.GetComponent<Rigidbody>().isKinematic = false;
		pillarTwo.gameObject.GetComponent<Rigidbody>().isKinematic = false;
		pillarThree.gameObject.GetComponent<Rigidbody>().isKinematic = false;
		pillarFour.gameObject.GetComponent<Rigidbody>().isKinematic = false;
		
		// Pillars one and four get -10 about z and pillars two and three get +10, so the pairs
		// fall in opposite directions.
		pillarOne.gameObject.GetComponent<Rigidbody>().AddTorque(0,0,-10);
		pillarTwo.gameObject.GetComponent<Rigidbody>().AddTorque(0,0,10);
		pillarThree.gameObject.GetComponent<Rigidbody>().AddTorque(0,0,10);
		pillarFour.gameObject.GetComponent<Rigidbody>().AddTorque(0,0,-10);
		
		// Destroys the object carrying this script once the pieces are released.
		Destroy(this.gameObject); // call once done
		
	}
	
	void OnTriggerEnter() {
		if(!alreadyTriggered){
			alreadyTriggered = true;

			iTween.ShakeRotation(blockOne.gameObject,iTween.Hash("Amount",new Vector3(7f,0,7f),"time",timeToTrigger));
			iTween.ShakeRotation(blocktwo.gameObject,iTween.Hash("Amount",new Vector3(7f,0,7f),"time",timeToTrigger));
			// Only this shake carries the completion callback, so ActivateBlockPhysics is called
			// once, by name, on this object.
			iTween.ShakeRotation(blockThree.gameObject,iTween.Hash("Amount",new Vector3(7f,0,7f),"time",timeToTrigger,"OnCompleteTarget",this.gameObject,"OnComplete","ActivateBlockPhysics"));
		}
	}
}
