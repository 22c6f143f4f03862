// Stand-in for Unity's Debug (not Unity's code): each log call prints one line to standard output; errors and warnings are marked.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		// The example runs as a development build.
		public static bool isDebugBuild => true;

		static string Text(object message) => message == null ? "Null" : message.ToString();

		public static void Log(object message) => Console.Out.WriteLine(Text(message));
		public static void LogWarning(object message) => Console.Out.WriteLine("WARNING: " + Text(message));
		public static void LogError(object message) => Console.Out.WriteLine("ERROR: " + Text(message));
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
		public static void LogException(Exception exception) => LogError(exception.GetType().Name + ": " + exception.Message);

		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
