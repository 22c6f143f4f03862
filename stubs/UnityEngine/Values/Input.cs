// Stand-in for Unity's Input and KeyCode (not Unity's code): keys and mouse buttons held or pressed this frame, set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Space = 32,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Mouse0 = 323
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

		// Host side: press or release a key; the Down edge lasts until EndFrame.
		public static void SetKey(KeyCode key, bool down)
		{
			if (down && held.Add(key))
				pressed.Add(key);
			else if (!down)
				held.Remove(key);
		}

		public static void SetMouseButton(int button, bool down)
		{
			SetKey(KeyCode.Mouse0 + button, down);
		}

		public static void EndFrame()
		{
			pressed.Clear();
		}

		public static void Reset()
		{
			held.Clear();
			EndFrame();
		}
	}
}
