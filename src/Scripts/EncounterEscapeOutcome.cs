/// <summary>
/// Escape outcome whose parameterless ApplyOutcome raises EscapeEncounter with null arguments. The
/// base class's escape branch, by contrast, sends arguments and also raises EncounterEnd.
/// </summary>
public class EncounterEscapeOutcome : EncounterOutcome
{
	public EncounterEscapeOutcome ()
	{
		myOutcome = OutcomeType.Escape;
	}

	public void ApplyOutcome ()
    {
		EventController.TriggerEvent (GameEvent.EscapeEncounter, null);
    }

	public void ApplyOutcome(Clue.ClueTypes type)
    {

    }
}
