/// <summary>
/// Marks a loss outcome; its ApplyOutcome raises only EncounterLoss with null arguments, and it
/// raises no EncounterEnd event.
/// </summary>
public class EncounterLoss : EncounterOutcome
{
	public EncounterLoss ()
	{
		myOutcome = OutcomeType.Loss;
	}

	public void ApplyOutcome ()
    {
        EventController.TriggerEvent (GameEvent.EncounterLoss, null);
    }
}
