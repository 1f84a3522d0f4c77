// Stand-in for UnityEngine.Debug and StackTraceUtility (engine): one console line per message with its level
// (stdout for Log, stderr for warnings/errors), also handed to Application's log callbacks.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>
		/// Always true here; Unity gives false in non-development player builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		static readonly object s_lock = new object();

		internal static void Write(LogType type, string message, string stack)
		{
			lock (s_lock)
			{
				string line = (type == LogType.Log ? "[Log] " : type == LogType.Warning ? "[Warning] " : type == LogType.Exception ? "[Exception] " : type == LogType.Assert ? "[Assert] " : "[Error] ") + message;
				if (type == LogType.Log) Console.Out.WriteLine(line); else Console.Error.WriteLine(line);
			}
			Application.Dispatch(message, stack ?? "", type);
		}

		static string Str(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Write(LogType.Log, Str(message), null); }
		public static void Log(object message, Object context) { Write(LogType.Log, Str(message), null); }
		public static void LogWarning(object message) { Write(LogType.Warning, Str(message), null); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, Str(message), null); }
		public static void LogError(object message) { Write(LogType.Error, Str(message), null); }
		public static void LogError(object message, Object context) { Write(LogType.Error, Str(message), null); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception == null ? "Null" : exception.GetType().Name + ": " + exception.Message + " " + (exception.StackTrace ?? "").Replace(Environment.NewLine, " | "), exception?.StackTrace); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args), null); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args), null); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args), null); }
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", null); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, Str(message), null); }
		public static void Assert(bool condition, string message) { if (!condition) Write(LogType.Assert, message, null); }
		/// <summary>
		/// These draw nothing in this stub; Unity draws the lines in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class StackTraceUtility
	{
		public static string ExtractStackTrace() { return new StackTrace(1, true).ToString(); }
	}
}
