/// <summary>
/// Builds the precise intimidate action from the precise tuning numbers and the intimidate status.
/// AttackDamage is hit plus damage summed once, and "intimidatePrecise" is the lookup key for its
/// label.
/// </summary>
public class IntimidatePrecise : EncounterAction
{
	public IntimidatePrecise(PreciseStrongAjustments adj) : base(adj)
	{
		ActionType = PlayerStats.ActionType.Intimidate;
		EncounterOpt = PlayerStats.EncounterOption.IntimidatePrecise;
		AbilityType = PlayerStats.AbilityType.Precise;
        PositiveStatus = adj.StatusTypeIntimidate;
        HitModifier = adj.HitPrecise;
        Damage = adj.DamagePrecise;
        StatusModifier = adj.StatusModifierPrecise;
		AttackDamage = HitModifier + Damage;

		DisplayNames = new string[] {"Warn", "Be Aggressive", "Apply Pressure" };
		DisplayName = "intimidatePrecise";
	}
}
