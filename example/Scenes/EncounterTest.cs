// The encounter test scene, built in code as its scene file would hold it: the game level's prefabs, with the first
// level's controller handed to GameController as the test level (GameController.TestLevel instantiates it; the
// bootstrap's encounter test canvas drives the encounter).
using UnityEngine;

namespace Example
{
	public static class EncounterTestScene
	{
		public static void Build()
		{
			GameLevelScene.Build();
			var game = Object.FindObjectOfType<GameController>();
			if (game != null && game.LevelContainers.Count > 0)
				game.TestEncounterLevelController = game.LevelContainers[0].levelControllerPrefabs[0];
		}
	}
}
