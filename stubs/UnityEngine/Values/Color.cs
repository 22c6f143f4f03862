// Stand-in for Unity's Color and ColorUtility (not Unity's code): RGBA floats, named colors, Lerp, HTML color strings.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Color : IEquatable<Color>
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color white => new Color(1f, 1f, 1f);
		public static Color black => new Color(0f, 0f, 0f);
		public static Color red => new Color(1f, 0f, 0f);
		public static Color green => new Color(0f, 1f, 0f);
		public static Color blue => new Color(0f, 0f, 1f);
		public static Color magenta => new Color(1f, 0f, 1f);

		public static Color Lerp(Color x, Color y, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}

		public bool Equals(Color o) => r == o.r && g == o.g && b == o.b && a == o.a;
		public override bool Equals(object o) => o is Color c && Equals(c);
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public static class ColorUtility
	{
		// "#RGB", "#RGBA", "#RRGGBB", "#RRGGBBAA" or a few color names.
		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			color = new Color(0f, 0f, 0f, 1f);
			if (string.IsNullOrEmpty(htmlString))
				return false;
			if (htmlString[0] != '#')
				return TryName(htmlString.ToLowerInvariant(), out color);
			string hex = htmlString.Substring(1);
			if (hex.Length == 3 || hex.Length == 4)
			{
				string wide = string.Empty;
				foreach (char c in hex)
					wide += new string(c, 2);
				hex = wide;
			}
			if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v))
				return false;
			if (hex.Length == 6)
				v = (v << 8) | 0xFF;
			color = new Color((v >> 24) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
			return true;
		}

		static bool TryName(string name, out Color color)
		{
			// Only these seven names are recognised here. Unity's ColorUtility also accepts names
			// such as "cyan", "grey", "orange" and "purple", which return false in this stub.
			switch (name)
			{
				case "red": color = Color.red; return true;
				case "green": color = new Color(0f, 0.5f, 0f); return true;
				case "blue": color = Color.blue; return true;
				case "white": color = Color.white; return true;
				case "black": color = Color.black; return true;
				case "yellow": color = new Color(1f, 1f, 0f); return true;
				case "magenta": color = Color.magenta; return true;
				default: color = new Color(0f, 0f, 0f, 1f); return false;
			}
		}

		static int Byte(float f) => (int)Math.Round(Mathf.Clamp01(f) * 255f);

		public static string ToHtmlStringRGB(Color c)
		{
			return string.Format("{0:X2}{1:X2}{2:X2}", Byte(c.r), Byte(c.g), Byte(c.b));
		}

		public static string ToHtmlStringRGBA(Color c)
		{
			return ToHtmlStringRGB(c) + Byte(c.a).ToString("X2");
		}
	}
}
