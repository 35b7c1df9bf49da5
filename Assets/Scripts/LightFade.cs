/*
 * Shrinks the attached light's range every frame so it fades out.
 */
using UnityEngine;

public class LightFade : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame keeps 1 - deltaTime of the range: at 60 fps, 10 becomes about 9.83.
		light.range = Mathf.Lerp( light.range, 0f, Time.deltaTime );
	}
}
