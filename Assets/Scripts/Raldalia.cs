/*
 * Logo splash: after two seconds it plays the jingle and bounces the colour from black to white.
 * iTween's onComplete then calls Shake1 by name, which flashes grey and shakes the position.
 * Shake2 then returns the colour to white, so both method names must match the strings.
 */
using UnityEngine;
using System.Collections;

public class Raldalia : MonoBehaviour {

  
    private IEnumerator Start()
    {
        yield return new WaitForSeconds(2);
        GameEngine.PlaySound("Jingle");
        renderer.material.color = Color.black;
        iTween.ColorTo(gameObject, iTween.Hash("color", Color.white, "time", .6f, "easetype", "easeOutBounce", "onComplete", "Shake1", "onCompleteTarget", gameObject));
    }

    void Shake1()
    {
        iTween.ColorTo(gameObject, iTween.Hash("color", Color.gray, "time", .2f, "easetype", "easeOutBounce", "onComplete", "Shake2", "onCompleteTarget", gameObject));
        iTween.ShakePosition(gameObject, iTween.Hash("amount", new Vector3(.02f, .01f, .02f), "time", .3f, "easetype", "easeOutBounce"));
    }

    void Shake2()
    {
        iTween.ColorTo(gameObject, iTween.Hash("color", Color.white, "time", .1f, "easetype", "easeOutBounce"));
    }
}
