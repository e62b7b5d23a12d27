// Stand-in for the Unity engine (UnityEngine), not the engine: keys pressed through
// Host.PressKey, down for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> s_pressed = new HashSet<KeyCode>();   // pressed, for the next frame
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();      // down during this frame

		internal static void Press(KeyCode key) { s_pressed.Add(key); }

		internal static void BeginFrame()
		{
			s_down.Clear();
			s_down.UnionWith(s_pressed);
			s_pressed.Clear();
		}

		internal static void EndFrame() { s_down.Clear(); }

		internal static void Reset()
		{
			s_pressed.Clear();
			s_down.Clear();
		}

		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Menu = 319,
	}
}
