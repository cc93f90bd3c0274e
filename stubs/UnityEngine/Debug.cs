// Stand-in of the Unity engine: Debug. Messages go to standard output; lines are not drawn.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine(message);

        public static void LogException(Exception exception) => Console.WriteLine(exception);

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}
