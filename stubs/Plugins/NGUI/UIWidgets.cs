// Stand-ins for NGUI's layout and event parts: UITexture (a texture widget: texture and tint
// kept), UIAnchor and UIRoot (screen layout, markers here), UICamera (turns touches into NGUI
// events in NGUI; here the host sends OnClick itself, so it keeps its settings only).
using UnityEngine;

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
    public Color color = Color.white;
}

public class UIAnchor : MonoBehaviour
{
}

public class UIRoot : MonoBehaviour
{
}

public class UICamera : MonoBehaviour
{
    public enum EventType { World_3D }

    public EventType eventType;
    /// Layers whose colliders receive events.
    public int eventReceiverMask = -1;
}
