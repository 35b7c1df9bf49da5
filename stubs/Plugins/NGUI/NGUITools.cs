// Stand-in for NGUI's NGUITools: the helper that switches a UI object on or off.
using UnityEngine;

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }
}
