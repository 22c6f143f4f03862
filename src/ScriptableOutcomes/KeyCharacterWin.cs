/*
 * Marks a key-character win; its own ApplyOutcome only flags the current encounter as ended, and
 * it sets no notebook image.
 */
using UnityEngine;

public class KeyCharacterWin : EncounterOutcome
{
	public KeyCharacterWin()
	{
		myOutcome = OutcomeType.KeyCharacterWin;
	}

	public void ApplyOutcome()
	{		
		Game.Instance.CurrentEncounter.encounterEnded = true;

	}
}
