// Stand-in for Unity's UnityEngine.Debug: log lines go to the console; Debug.quiet silences them.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		// Set by the host or tests to keep the console quiet.
		public static bool quiet;

		public static void Log(object message)
		{
			if (!quiet)
				Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			if (!quiet)
				Console.Error.WriteLine("Error: " + message);
		}

		public static void LogException(Exception e)
		{
			if (!quiet)
				Console.Error.WriteLine(e);
		}
	}
}
