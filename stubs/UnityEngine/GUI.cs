// Stand-in for Unity's immediate-mode GUI: nothing is drawn and no button is pressed.
namespace UnityEngine
{
    public class GUILayoutOption { }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }
    }
}
