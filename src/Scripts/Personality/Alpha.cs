/*
 * Alpha personality whose defenses scale with level at 2x for befriend, 4x for intimidate and 3x
 * for reason and trick, so level 5 gives 10, 20, 15 and 15. Weakness is the lowest multiplier and
 * Strength the highest.
 */
using System.CodeDom;

public class Alpha : Personality
{
	public Alpha (int level) : base (level)
	{
		Keywords = new string[] {"Aggressive", "Domineering", "Confrontational"};
		DisplayName = "Alpha";
		BefriendDefense = level * 2;
		IntimidateDefense = level * 4;
		ReasonDefense = level * 3;
		TrickDefense = level * 3;
		MyPersonality = PersonalityType.Alpha;

		Weakness = PlayerStats.ActionType.Befriend;
		Strength = PlayerStats.ActionType.Intimidate;

		BefriendResponse = StatusEffect.StatusType.Suspicion;
		DominateResponse = StatusEffect.StatusType.Anger;
		IntimidateResponse = StatusEffect.StatusType.Anger;
		ReasonResponse = StatusEffect.StatusType.Suspicion;
		TrickResponse = StatusEffect.StatusType.Anger;
	}
}
