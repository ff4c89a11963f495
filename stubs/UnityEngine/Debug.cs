// Stand-in for the Unity engine (not Unity): the log, which prints and raises
// Application.logMessageReceived, and the application's folders.
using System;
using System.Diagnostics;
using System.Text;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Write(message, LogType.Log);
		}

		public static void LogWarning(object message)
		{
			Write(message, LogType.Warning);
		}

		public static void LogError(object message)
		{
			Write(message, LogType.Error);
		}

		public static void LogException(Exception exception)
		{
			Console.WriteLine("[Exception] " + exception);
			Application.Raise(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty, LogType.Exception);
		}

		private static void Write(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine("[" + type + "] " + text);
			Application.Raise(text, CallerStack(), type);
		}

		// The callers above Debug, one "Type:Method()" a line, as Unity writes a log's stack.
		private static string CallerStack()
		{
			StringBuilder sb = new StringBuilder();
			foreach (StackFrame frame in new StackTrace(3, false).GetFrames())
			{
				System.Reflection.MethodBase method = frame.GetMethod();
				if (method == null || method.DeclaringType == null || method.DeclaringType.Namespace == "System.Reflection" || method.DeclaringType == typeof(Host))
					break;
				// a coroutine's or lambda's generated class stands for its method in the outer class
				Type type = method.DeclaringType;
				string name = method.Name;
				if (type.Name.StartsWith("<") && type.DeclaringType != null)
				{
					name = type.Name.Substring(1, type.Name.IndexOf('>') - 1);
					type = type.DeclaringType;
				}
				sb.Append(type.Name).Append(':').Append(name.Length > 0 ? name : method.Name).Append("()\n");
			}
			return sb.ToString().TrimEnd('\n');
		}
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;
		public static string persistentDataPath = string.Empty;
		public static string streamingAssetsPath = string.Empty;

		// No browser here: the address is logged.
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL : " + url);
		}

		internal static void Raise(string condition, string stackTrace, LogType type)
		{
			if (logMessageReceived != null)
				logMessageReceived(condition, stackTrace, type);
		}

		internal static void ClearLogListeners()
		{
			logMessageReceived = null;
		}
	}
}
