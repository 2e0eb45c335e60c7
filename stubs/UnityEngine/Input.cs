// Stand-in for Unity's UnityEngine.Input and KeyCode: keys the host presses. PressKey(k) makes
// GetKeyDown true during the next frame, and GetKeyUp true the frame after.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static HashSet<KeyCode> up = new HashSet<KeyCode>();

		public static void PressKey(KeyCode key)
		{
			pressed.Add(key);
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		// Called by EngineLoop at the start of each frame.
		internal static void NextFrame()
		{
			up = down;
			down = pressed;
			pressed = new HashSet<KeyCode>();
		}

		internal static void Clear()
		{
			pressed.Clear();
			down.Clear();
			up.Clear();
		}
	}
}
