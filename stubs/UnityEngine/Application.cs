// Stand-in for UnityEngine.Application: the loaded scene, scene loading through the frame loop,
// the platform (the game ships on iOS), paths, and URLs that would open in a browser (logged).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

    public enum ThreadPriority { Low, BelowNormal, Normal, High }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = string.Empty;
        public static int loadedLevel { get; internal set; } = -1;
        public static int targetFrameRate = -1;
        public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
        public static bool isEditor { get; set; }   // set by the host for a copy that plays the desktop editor
        public static bool isPlaying { get { return true; } }
        public static bool QuitRequested { get; internal set; }

        public static RuntimePlatform platform
        {
#if UNITY_IOS
            get { return RuntimePlatform.IPhonePlayer; }
#else
            get { return RuntimePlatform.WindowsPlayer; }
#endif
        }

        public static string persistentDataPath
        {
            get
            {
                string dir = Path.Combine(Environment.GetEnvironmentVariable("PLAYERPREFS_DIR") ?? ".", "Documents");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string dataPath { get { return AppContext.BaseDirectory; } }

        public static void LoadLevel(string name) { EngineHost.RequestScene(name, null); }

        public static void LoadLevel(int index) { LoadLevel(EngineHost.SceneName(index)); }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            var operation = new AsyncOperation();
            EngineHost.RequestScene(name, operation);
            return operation;
        }

        public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(EngineHost.SceneName(index)); }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        public static void Quit()
        {
            QuitRequested = true;
            Debug.Log("Application.Quit");
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get { return isDone ? 1f : 0f; } }
    }
}
