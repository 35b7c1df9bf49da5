// Stand-in for UnityEngine.Debug: the game's log goes to standard output, and to any listener the
// host adds.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static event Action<string> LogWritten;

        static void Write(string text)
        {
            Console.WriteLine(text);
            if (LogWritten != null) LogWritten(text);
        }

        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void LogException(Exception exception) { Write("Exception: " + exception); }
    }
}
