/*
 * Omega personality with multipliers of 4, 2, 3 and 3, so level 2 gives 8, 4, 6 and 6. Weakness
 * Intimidate is the lowest and Strength Befriend the highest, with Fear answering befriend and
 * intimidate.
 */
using System.CodeDom;

public class Omega : Personality
{
	public Omega (int level) : base (level)
	{
		Keywords = new string[] {"Meek", "Indecisive", "Emotional"};
		DisplayName = "Omega";
		BefriendDefense = level * 4;
		IntimidateDefense = level * 2;
		ReasonDefense = level * 3;
		TrickDefense = level * 3;
		MyPersonality = PersonalityType.Omega;

		Weakness = PlayerStats.ActionType.Intimidate;
		Strength = PlayerStats.ActionType.Befriend;

		BefriendResponse = StatusEffect.StatusType.Fear;
		DominateResponse = StatusEffect.StatusType.Anger;
		IntimidateResponse = StatusEffect.StatusType.Fear;
		ReasonResponse = StatusEffect.StatusType.Suspicion;
		TrickResponse = StatusEffect.StatusType.Anger;
	}
}
