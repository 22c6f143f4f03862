/// <summary>
/// Lift outcome marker whose own ApplyOutcome has no body; LiftUnlocked is raised by
/// EncounterOutcome.ApplyOutcome given OutcomeType.Lift.
/// </summary>
public class Lift : EncounterOutcome
{
	public Lift ()
	{
		myOutcome = OutcomeType.Lift;
	}

	public void ApplyOutcome ()
    {
    }
}
