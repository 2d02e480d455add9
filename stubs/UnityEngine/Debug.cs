// Stand-in for Unity's engine: Debug logging to the console.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Logs go to standard output or standard error, not to Unity's console, and carry no stack
	/// trace.
	/// </summary>
	public static class Debug
	{
		static readonly object s_Lock = new object();

		static void Write(LogType type, string text)
		{
			lock (s_Lock)
			{
				if (type == LogType.Log) Console.Out.WriteLine(text);
				else if (type == LogType.Warning) Console.Out.WriteLine("[Warning] " + text);
				else Console.Error.WriteLine((type == LogType.Exception ? "[Exception] " : "[Error] ") + text);
			}
		}
		static string Str(object o) { return o == null ? "Null" : o.ToString(); }

		public static void Log(object message) { Write(LogType.Log, Str(message)); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, Str(message)); }
		public static void LogError(object message) { Write(LogType.Error, Str(message)); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.ToString()); }
	}
}
