// Stand-ins for NGUI's UISlider, UIScrollBar and UIScrollView: a slider holds a value from 0 to 1,
// moved by the arrow keys (OnKey), and runs its onChange delegates when the value changes; a
// scroll view holds its scroll bars.
// Nothing is laid out or drawn.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float clamped = Mathf.Clamp01(value);
            if (clamped == mValue) return;
            mValue = clamped;
            EventDelegate.Execute(onChange);
        }
    }

    /// The older NGUI name of value.
    public float sliderValue
    {
        get { return value; }
        set { this.value = value; }
    }

    /// A key sent to the selected slider (by UICamera in NGUI; here by the host: send PATH OnKey
    /// LeftArrow) moves it an eighth down or up.
    void OnKey(KeyCode key)
    {
        if (!enabled) return;
        if (key == KeyCode.LeftArrow || key == KeyCode.DownArrow) value = mValue - 0.125f;
        else if (key == KeyCode.RightArrow || key == KeyCode.UpArrow) value = mValue + 0.125f;
    }
}

public class UIScrollBar : UISlider
{
    /// The older NGUI name of value.
    public float scrollValue
    {
        get { return value; }
        set { this.value = value; }
    }
}

public class UIScrollView : MonoBehaviour
{
    public UIScrollBar horizontalScrollBar;
    public UIScrollBar verticalScrollBar;

    /// Moves the content back to its start in NGUI; content is not laid out here.
    public void ResetPosition()
    {
    }
}
