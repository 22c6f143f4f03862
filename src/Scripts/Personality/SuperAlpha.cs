/*
 * Super Alpha keeps Alpha's keywords and responses, but its defenses are 3x for befriend and 4x
 * for the rest, so level 2 gives 6, 8, 8 and 8. Weakness Befriend is the only lower value.
 */
using System.CodeDom;

public class SuperAlpha : Personality
{
	public SuperAlpha (int level) : base (level)
	{
		Keywords = new string[] {"Aggressive", "Domineering", "Confrontational"};
		DisplayName = "Super Alpha";
		BefriendDefense = level * 3;
		IntimidateDefense = level * 4;
		ReasonDefense = level * 4;
		TrickDefense = level * 4;
		MyPersonality = PersonalityType.SuperAlpha;

		Weakness = PlayerStats.ActionType.Befriend;
		Strength = PlayerStats.ActionType.Intimidate;

		BefriendResponse = StatusEffect.StatusType.Suspicion;
		DominateResponse = StatusEffect.StatusType.Anger;
		IntimidateResponse = StatusEffect.StatusType.Anger;
		ReasonResponse = StatusEffect.StatusType.Suspicion;
		TrickResponse = StatusEffect.StatusType.Anger;
	}
}
