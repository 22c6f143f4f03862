/*
 * Lambda personality with multipliers of 2, 3, 4 and 3, so level 4 gives 8, 12, 16 and 12.
 * Weakness Befriend is the lowest and Strength Reason the highest, and intimidation provokes Fear.
 */
using System.CodeDom;

public class Lambda : Personality
{
	public Lambda (int level) : base (level)
	{
		Keywords = new string[] {"Impulsive", "Dramatic", "Empathetic"};
		DisplayName = "Lambda";
		BefriendDefense = level * 2;
		IntimidateDefense = level * 3;
		ReasonDefense = level * 4;
		TrickDefense = level * 3;
		MyPersonality = PersonalityType.Lambda;

		Weakness = PlayerStats.ActionType.Befriend;
		Strength = PlayerStats.ActionType.Reason;

		BefriendResponse = StatusEffect.StatusType.Suspicion;
		DominateResponse = StatusEffect.StatusType.Anger;
		IntimidateResponse = StatusEffect.StatusType.Fear;
		ReasonResponse = StatusEffect.StatusType.Suspicion;
		TrickResponse = StatusEffect.StatusType.Suspicion;
	}
}
