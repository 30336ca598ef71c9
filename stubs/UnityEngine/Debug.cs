// Stand-in for UnityEngine's Debug (the engine is not here): the log goes to standard output.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Logs to standard output with a severity prefix, unlike Unity's console.
	/// </summary>
	public class Debug
	{
		static readonly object gate = new object();

		static void Write(string text)
		{
			lock (gate)
				Console.WriteLine(text);
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message)
		{
			Write(Text(message));
		}

		public static void LogWarning(object message)
		{
			Write("Warning: " + Text(message));
		}

		public static void LogError(object message)
		{
			Write("Error: " + Text(message));
		}

		public static void LogException(Exception exception)
		{
			Write("Exception: " + exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
		}
	}
}
