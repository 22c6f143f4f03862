// The events of EventController; its table holds one slot per member (22)
public enum GameEvent
{
	OpenDoor,
	Search,
	TalkToNPC,
	GameStateChanged,
	EncounterStart,
	SpecialEncounterStart,
	EncounterEnd,
	EncounterLoss,
	EscapeEncounter,
	AgentEncounterWon,
	UpdateNotebook,
	UpdateKeyCharacterNotebook,
	DestroyNPC,
	SpawnAgent,
	AgentArrived,
	SuspicionChanged,
	ImpatienceChanged,
	LiftUnlocked,
	LevelWin,
	LevelRestart,
	GameOver,
	LanguageUpdated
}
