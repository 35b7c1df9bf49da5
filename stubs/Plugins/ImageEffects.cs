// Stand-ins for the Standard Assets image effects on the camera: nothing is rendered, each keeps
// its enabled state and the strength the scripts tune.
using UnityEngine;

public class BloomAndLensFlares : MonoBehaviour
{
    public float bloomIntensity = 1f;
}

public class Vignetting : MonoBehaviour
{
    public float intensity = 1f;
}

public class SunShafts : MonoBehaviour
{
    public float sunShaftIntensity = 1f;
}

public class ContrastStretchEffect : MonoBehaviour
{
}

public class ColorCorrectionCurves : MonoBehaviour
{
}
