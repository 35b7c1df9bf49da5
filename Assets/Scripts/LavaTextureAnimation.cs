/*
 * Scrolls the texture of one material on this mesh renderer, setting its offset each frame to
 * elapsed time times a per-axis speed.
 */
using UnityEngine;
using System.Collections;

public class LavaTextureAnimation : MonoBehaviour {
	
	public float YOffSetSpeed;
	public float XOffsetSpeed;
	public int materialIndex;
	
	Material maintexture;

	public Color color1;
	public Color color2;
	public float colorLerpValue;

	private bool FirstGlowCompleted;
	private float newcolorlerpvalue;

	// Use this for initialization
	void Start () {

		// Reading materials gives this renderer its own copies, so only this object scrolls;
		// materialIndex must be within range.
		maintexture = GetComponent<MeshRenderer>().materials[materialIndex];
	
	}
IEnumerator WaitForLerp2ToFinish()
	{
		yield return new WaitForSeconds (2.5f);
		FirstGlowCompleted = false;
	}

IEnumerator WaitForLerp1ToFinish()
	{
		yield return new WaitForSeconds (2.5f);
		FirstGlowCompleted = true;
	}
	// Update is called once per frame
	void Update () {
		float newY= Time.time*YOffSetSpeed;
		float newX= Time.time*XOffsetSpeed;
		newcolorlerpvalue = Time.time*colorLerpValue;
		maintexture.mainTextureOffset= new Vector2(newX,newY);
	}
}
