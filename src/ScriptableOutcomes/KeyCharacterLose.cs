/*
 * Marks a key-character loss; its own ApplyOutcome only flags the current encounter as ended, and
 * it raises no event.
 */
using UnityEngine;

public class KeyCharacterLose : EncounterOutcome
{
	public KeyCharacterLose()
	{
		myOutcome = OutcomeType.KeyCharacterLose;
	}

	public void ApplyOutcome()
	{
		Game.Instance.CurrentEncounter.encounterEnded = true;
	}
}
