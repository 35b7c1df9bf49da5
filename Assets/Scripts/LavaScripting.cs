/*
 * Each frame scrolls the lava texture sideways and ping-pongs its color between color1 and color2,
 * one second each way.
 */
using UnityEngine;

public class LavaScripting : MonoBehaviour {

	public Material LavaMaterial;
	private float lerpValue;
	private bool PingGoingUp=true;

	public Color color1=Color.red;

	public Color color2=Color.white;

	public float animationTime=8f;

	// Update is called once per frame
	void  Update (){
		LavaMaterial.mainTextureOffset= new Vector2 (Time.time / animationTime, LavaMaterial.mainTextureOffset.y);
		if (PingGoingUp == true) {
			lerpValue+= Time.deltaTime;
			} else {
			lerpValue-= Time.deltaTime;
		}

		// Bounds are checked after the step, so lerpValue can overshoot 0 or 1 slightly;
		// Color.Lerp clamps it.
		if (lerpValue <= 0 && PingGoingUp == false) {
			PingGoingUp = true;
		}

		if (lerpValue >= 1 && PingGoingUp == true) {
			PingGoingUp= false;
		}


		LavaMaterial.color = Color.Lerp (color1, color2, lerpValue);


	}
}
