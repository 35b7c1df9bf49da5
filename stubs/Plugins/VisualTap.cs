// Stand-in for the VisualTAP SDK's manager component: it keeps the product, the fallback link, the
// camera its ads are drawn for and whether they take input. It delivers no ad texture, so the
// interstitial keeps its fallback texture.
using UnityEngine;

public class VisualTAPSDKManager : MonoBehaviour
{
    public static VisualTAPSDKManager mgr;

    public string productID;
    public string myFallbackURL;

    Camera adCamera;
    bool inputEnabled = true;

    void Awake()
    {
        mgr = this;
    }

    public void setCamera(Camera camera)
    {
        adCamera = camera;
    }

    public void setInputEnabled(bool on)
    {
        inputEnabled = on;
    }
}
