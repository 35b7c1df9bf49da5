/*
 * Highlights an object while the pointer is over it, and lets the left mouse button drag it on a
 * plane at the depth it had from the main camera when pressed. The shared material's color is
 * recorded at start, so leaving the object restores it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DragTransform : MonoBehaviour {
	
	public Color mouseOverColor;
	// Set this color in the editor.  The color to be rendered when the mouse hovers over the object.
	
	private Color originalColor;
 
	public DragTransform()
	{	
		mouseOverColor = Color.blue;
	}
 
 	// Use this for initialization
	public void Start () {
 	originalColor = renderer.sharedMaterial.color;
 	}

	public void OnMouseEnter () {
	 // Writing renderer.material gives this object its own material copy, so other objects that
	 // share the material keep their color.
	 renderer.material.color = mouseOverColor;
	}
	
	public void OnMouseExit() {
	 renderer.material.color = originalColor;
	}
	
	public IEnumerator OnMouseDown () {
		
		// Convert the object's position in local space (world) to screen space coords.
	 Vector3 screenSpace = Camera.main.WorldToScreenPoint(transform.position);
	
	 // Find the offset between the object's position in world coords, and the mouse position in
	 // screen space coords.
	 Vector3 offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
	  Input.mousePosition.y, screenSpace.z));
	
	 // Runs once per frame until the left button is released; the press-time depth and grab offset
	 // stay fixed throughout.
	 while (Input.GetMouseButton(0))
	 {
	  // Store the x & y screen space values of the mouse.
	  Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y,
	   screenSpace.z);
	
	  // Convert the previous screen space values of the mouse back into world coords.  Add the
	  // offset so the object's origin's don't snap to the mouse's position.
	  Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
	
	  // Update the object's position.
	  transform.position = curPosition;
	
	// Wait until the next frame
	  yield return null;
	 }
	}
}
