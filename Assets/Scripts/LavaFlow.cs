/*
 * Animates a material each frame: it scrolls the texture sideways with elapsed time and ping-pongs
 * the tint between two colors, taking about one second each way.
 */
using UnityEngine;

public class LavaFlow : MonoBehaviour
{
    public Material lavaMaterial;
    public Color color1 = Color.red;
    public Color color2 = Color.white;
    private float lerpValue;
    private bool pingGoingUp = true;

    void Update()
    {
        lavaMaterial.mainTextureOffset = new Vector2(Time.time/8f, lavaMaterial.mainTextureOffset.y);

        // go from one color to the other constantly with a little ping
        if (pingGoingUp)
        {
            lerpValue += Time.deltaTime;
        }
        else
        {
            lerpValue -= Time.deltaTime;
        }
        // lerpValue can overshoot 1 or dip below 0 by one frame's delta before turning; Color.Lerp
        // clamps its t, so the color holds at the end color for that frame.
        if (lerpValue >= 1.0f && pingGoingUp)
        {
            pingGoingUp = false;
        }
        if (lerpValue <= 0.0f && !pingGoingUp)
        {
            pingGoingUp = true;
        }
        lavaMaterial.color = Color.Lerp(color1, color2, lerpValue);
    }
}
