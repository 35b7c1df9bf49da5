// Stand-in for the VisualTAP SDK's manager component: it keeps the product, the fallback link, the
// camera its ads are drawn for and whether they take input. Once it runs with a product ID it
// delivers an ad texture to the renderer the scene draws its ads on (adRenderer), so the
// interstitial's texture is no longer its fallback.
using UnityEngine;

public class VisualTAPSDKManager : MonoBehaviour
{
    public static VisualTAPSDKManager mgr;

    public string productID;
    public string myFallbackURL;
    public Renderer adRenderer;

    Camera adCamera;
    bool inputEnabled = true;
    bool delivered;

    void Awake()
    {
        mgr = this;
    }

    void Update()
    {
        if (delivered || string.IsNullOrEmpty(productID)) return;
        delivered = true;
        adRenderer.material.mainTexture = new Texture2D(1, 1) { name = "VisualTAP ad " + productID };
        Debug.Log("VisualTAP ad delivered: " + productID);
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
