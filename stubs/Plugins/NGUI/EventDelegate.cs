// Stand-in for NGUI's EventDelegate: a callback kept in a widget's event list (UIButton.onClick,
// UISlider.onChange) and run when the widget raises that event.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    EventDelegate(Callback callback) { this.callback = callback; }

    /// Makes the callback the list's only delegate.
    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        list.Add(new EventDelegate(callback));
    }

    /// Runs every delegate of the list, as a widget does when its event happens.
    internal static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToArray())
        {
            if (del.callback != null) del.callback();
        }
    }
}
