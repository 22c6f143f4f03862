/// <summary>
/// Builds the strong intimidate action from the strong tuning numbers and the intimidate status.
/// AttackDamage is summed once from hit and damage, and "intimidateStrong" is the localization key
/// for its label.
/// </summary>
public class IntimidateStrong : EncounterAction
{
	public IntimidateStrong(PreciseStrongAjustments adj) : base(adj)
    {
		ActionType = PlayerStats.ActionType.Intimidate;
		EncounterOpt = PlayerStats.EncounterOption.IntimidateStrong;
        AbilityType = PlayerStats.AbilityType.Strong;
        PositiveStatus = adj.StatusTypeIntimidate;
        HitModifier = adj.HitStrong;
        Damage = adj.DamageStrong;
        StatusModifier = adj.StatusModifierStrong;
		AttackDamage = HitModifier + Damage;

		DisplayNames = new string[] {"Threaten", "Dominate", "Rage" };
		DisplayName = "intimidateStrong";
    }
}
