/// <summary>
/// Builds the precise befriend action from the tuning object, using its precise hit, damage and
/// status numbers and its befriend status. AttackDamage is hit plus damage summed once here, so it
/// does not follow later edits to either field.
/// </summary>
public class BefriendPrecise : EncounterAction
{
	public BefriendPrecise(PreciseStrongAjustments adj) : base(adj)
    {
		ActionType = PlayerStats.ActionType.Befriend;
		EncounterOpt = PlayerStats.EncounterOption.BefriendPrecise;
		AbilityType = PlayerStats.AbilityType.Precise;
        PositiveStatus = adj.StatusTypeBefriend;
        HitModifier = adj.HitPrecise;
        Damage = adj.DamagePrecise;
        StatusModifier = adj.StatusModifierPrecise;
		AttackDamage = HitModifier + Damage;

		DisplayNames = new string[] {"Compliment", "Small Talk", "Joke Around" };
		DisplayName = "befriendPrecise";
    }
}
