// Stand-in for Unity's Application and Screen (not Unity's code): data paths set by the host, a fixed screen size.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
		public static string streamingAssetsPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets", "StreamingAssets");
	}

	public static class Screen
	{
		public static int width => 1920;
		public static int height => 1080;
	}
}
