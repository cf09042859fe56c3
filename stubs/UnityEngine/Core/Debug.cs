// Stand-in for UnityEngine's Debug logging, written to standard output (Unity is not available here).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            // Severity is only a text prefix; Unity logs it as a separate type.
            Console.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }

        private static string Text(object message) => message == null ? "Null" : message.ToString();
    }
}
