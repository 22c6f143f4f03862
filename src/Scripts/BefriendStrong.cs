/// <summary>
/// Builds the strong befriend action from the strong tuning numbers and the befriend status.
/// AttackDamage is summed once from hit and damage, and "befriendStrong" is the lookup key for its
/// label.
/// </summary>
public class BefriendStrong : EncounterAction
{
	public BefriendStrong(PreciseStrongAjustments adj) : base(adj)
    {
		ActionType = PlayerStats.ActionType.Befriend;
		EncounterOpt = PlayerStats.EncounterOption.BefriendStrong;
        AbilityType = PlayerStats.AbilityType.Strong;
        PositiveStatus = adj.StatusTypeBefriend;
        HitModifier = adj.HitStrong;
        Damage = adj.DamageStrong;
        StatusModifier = adj.StatusModifierStrong;
		AttackDamage = HitModifier + Damage;

		DisplayNames = new string[] {"Trust", "Ask a Favor", "A True Friend" };
		DisplayName = "befriendStrong";
	}
}
