// A fresh game world for each test: the example host's boot, with PlayerPrefs in a temp folder of its own.
using System.IO;
using UnityEngine;

namespace Game.Tests
{
	public static class World
	{
		// Boots the game to the main menu, as `dotnet run --project example` does.
		public static string Boot()
		{
			string saves = Directory.CreateTempSubdirectory("loke-tests").FullName;
			Example.Game.Boot(saves);
			return saves;
		}

		// An empty world with the asset data loaded and no scene: for rules that need only the engine and assets.
		public static void Empty()
		{
			Host.Reset();
			Application.persistentDataPath = Directory.CreateTempSubdirectory("loke-tests").FullName;
			AssetDatabase.Clear();
			AssetDatabase.LoadFolder(Path.Combine(Example.Game.Repo, "src", "Assets", "Data"));
		}
	}
}
