// Stand-in for NGUI's UILabel: a text widget; nothing is drawn, the text is kept so the host can
// read what the game shows.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    [SerializeField] string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value; }
    }
}
