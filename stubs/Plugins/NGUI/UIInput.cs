// Stand-in for NGUI's UIInput: a text field over a label. In NGUI, UICamera sends what a person
// types to the selected field as the OnInput message; here the host sends it
// (send PATH OnInput TEXT), and the typed text becomes the label's text.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;

    void OnInput(string typed)
    {
        if (label == null) label = GetComponentInChildren<UILabel>();
        if (label != null) label.text = typed;
    }
}
