// The kind of scene the game is in (LevelPack.SceneType holds one per scene)
public enum GameState
{
	None,
	Game,
	Menu,
	InBetween,
	EncounterTest
}
