/// <summary>
/// Escape action with HitModifier 0; Damage, AttackDamage and StatusModifier stay 0, and "Escape"
/// serves as its display key.
/// </summary>
public class EscapeEncounter : EncounterAction
{
	public EscapeEncounter (PreciseStrongAjustments adj) : base (adj)
	{
		ActionType = PlayerStats.ActionType.Escape;
		DisplayName = "Escape";
		HitModifier = 0;
	}
}
