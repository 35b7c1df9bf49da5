// Stand-ins for NGUI's buttons. A tap reaches a button as the OnClick message on its GameObject
// (the host sends it, as UICamera does in NGUI): UIButton runs its onClick delegates and
// UIButtonMessage sends its functionName to its target. UIImageButton only swaps sprites in NGUI,
// so here it is a marker the scripts look up.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}

public class UIButtonMessage : MonoBehaviour
{
    /// Receiver of the message; the button's own GameObject when unset.
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName)) return;
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIImageButton : MonoBehaviour
{
}
