/*
 * Each frame scrolls the texture's vertical offset with time and ping-pongs the color between
 * color1 and color2 over two-second cycles.
 */
using UnityEngine;

public class LavaScript : MonoBehaviour {
	
	public Material lavaFlow;

	public Color color1=Color.white; 

	public Color color2=Color.red;
	

	private float duration = 1.0f;
	
	void  Update ()
	{
		Debug.Log (-.05f*Time.time);
		lavaFlow.mainTextureOffset = new Vector2(1f,-.05f*Time.time);

		float lerp = Mathf.PingPong (Time.time, duration) / duration;
		lavaFlow.color = Color.Lerp (color1, color2, lerp);

	}
}
