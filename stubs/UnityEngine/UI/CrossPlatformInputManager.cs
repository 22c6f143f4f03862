// Stand-in for Unity Standard Assets' CrossPlatformInputManager (not their code): virtual axes set by the host, arrow keys as fallback.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static void SetAxis(string name, float value) => axes[name] = value;
		public static void SetAxisZero(string name) => axes[name] = 0f;
		public static void Reset() => axes.Clear();

		// The virtual axis value, or the arrow keys while it is 0.
		public static float GetAxis(string name)
		{
			if (axes.TryGetValue(name, out float v) && v != 0f)
				return v;
			if (name == "Horizontal")
				return (Input.GetKey(KeyCode.RightArrow) ? 1f : 0f) - (Input.GetKey(KeyCode.LeftArrow) ? 1f : 0f);
			if (name == "Vertical")
				return (Input.GetKey(KeyCode.UpArrow) ? 1f : 0f) - (Input.GetKey(KeyCode.DownArrow) ? 1f : 0f);
			return 0f;
		}
	}
}
