// Stand-in for the Unity engine (UnityEngine), not the engine: Debug writes to the console;
// Gizmos draw nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Console.WriteLine(Text(message)); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + Text(message)); }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
