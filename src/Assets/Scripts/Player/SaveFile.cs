/*
 * Holds the player's progress and moves it between the live game singletons and JSON. Save copies
 * experience, unlocked encounter options, level indices and tutorial flags from Player,
 * GameController and TutorialController. Load reads the same values from parsed JSON and pushes
 * them back into those singletons. Unlocked stores each encounter action's option as its int
 * value.
 */
using UnityEngine;

public class SaveFile 
{
    public int Experience;
	public int[] Unlocked;
    public int CurrentLevel;
    public int InbetweenIndex;
	public bool MovementTutorialComplete;
	public bool EncounterTutorialComplete;
	public bool ClueTutorialComplete;
	public bool EinhajerSpawnTutorialComplete;
	public bool LevelUpTutorialComplete;
	public bool KeyEncounterLoseTutorialComplete;

    public SaveFile()
    {
        Experience = 0;
        CurrentLevel = 0;

    }

    public void Save() {

        Experience = Player.Instance.MyPlayerStats.ExperiencePoints;

		// The array is sized to the current action list, so the saved set matches the actions held
		// at save time.
		Unlocked = new int[Player.Instance.MyPlayerStats.EncounterActions.Count];

		int indexCounter = 0;

		foreach (EncounterAction action in Player.Instance.MyPlayerStats.EncounterActions)
		{
			Unlocked[indexCounter] = (int)action.EncounterOpt;
			indexCounter++;
		}
        
        CurrentLevel = GameController.Instance.LevelIndex;

        InbetweenIndex = GameController.Instance.InbetweenIndex;

		MovementTutorialComplete = TutorialController.Instance.MovementTutorialComplete;
		EncounterTutorialComplete = TutorialController.Instance.EncounterTutorialComplete;
		ClueTutorialComplete = TutorialController.Instance.ClueTutorialComplete;
		EinhajerSpawnTutorialComplete = TutorialController.Instance.EinhajerSpawnTutorialComplete;
		LevelUpTutorialComplete = TutorialController.Instance.LevelUpTutorialComplete;
		KeyEncounterLoseTutorialComplete = TutorialController.Instance.KeyEncounterLoseTutorialComplete;
    }

    public void Load(LitJson.JsonData jsonString)
    {
        // Fields are read by position, 0 through 9, in the order they are declared above, so
        // adding or reordering fields shifts every later index.
        Experience = (int)jsonString[0];

		Unlocked = new int[jsonString[1].Count];

		for (int i = 0; i < jsonString[1].Count; i++)
		{			
			Unlocked[i] = (int)jsonString[1][i];
		}
        CurrentLevel = (int)jsonString[2];
        InbetweenIndex = (int)jsonString[3];

		MovementTutorialComplete = (bool)jsonString[4];
		EncounterTutorialComplete = (bool)jsonString[5];
		ClueTutorialComplete = (bool)jsonString[6];
		EinhajerSpawnTutorialComplete = (bool)jsonString[7];
		LevelUpTutorialComplete = (bool)jsonString[8];
		KeyEncounterLoseTutorialComplete = (bool)jsonString[9];

		

		Debug.Log("Level Loaded " + CurrentLevel);

		GameController.CurrentGameState.playerStats.LoadVariables(Experience, Unlocked);
        // The level index is restored one below the saved value, e.g. a saved level 3 sets
        // LevelIndex to 2.
        GameController.Instance.LevelIndex = CurrentLevel - 1;
        GameController.Instance.InbetweenIndex = InbetweenIndex;
        
        TutorialController.Instance.MovementTutorialComplete = MovementTutorialComplete;
        TutorialController.Instance.EncounterTutorialComplete = EncounterTutorialComplete;
        TutorialController.Instance.ClueTutorialComplete = ClueTutorialComplete;
        TutorialController.Instance.EinhajerSpawnTutorialComplete = EinhajerSpawnTutorialComplete;
        TutorialController.Instance.LevelUpTutorialComplete = LevelUpTutorialComplete;
        TutorialController.Instance.KeyEncounterLoseTutorialComplete = KeyEncounterLoseTutorialComplete;
        
    }


}
