// Stand-ins for UnityEngine.Screen, SystemInfo and the device settings: plain values of a simulated
// phone.
namespace UnityEngine
{
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable fields here, while Unity's Screen and SystemInfo report the
        /// real device and its display.
        /// </summary>
        public static int width = 1136;
        public static int height = 640;
        public static float dpi = 326f;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        public static string deviceModel = "iPhone6,1";
        public static string deviceName = "Player";
        public static string processorType = "ARMv7 @ 1300 MHz";
        public static int processorCount = 2;
        public static int systemMemorySize = 1024;
        public static string graphicsDeviceName = "Simulated GPU";
        public static int graphicsMemorySize = 256;
    }
}
