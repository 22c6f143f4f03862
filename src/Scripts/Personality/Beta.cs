/*
 * Beta personality with defense multipliers of 3 for befriend, 3 for intimidate, 2 for reason and
 * 4 for trick, so level 2 gives 6, 6, 4 and 8. Weakness Reason and Strength Trick match the lowest
 * and highest.
 */
using System.CodeDom;

public class Beta : Personality
{
	public Beta (int level) : base (level)
	{
		Keywords = new string[] {"Logical", "Cold", "Independent"};
		DisplayName = "Beta";
		BefriendDefense = level * 3;
		IntimidateDefense = level * 3;
		ReasonDefense = level * 2;
		TrickDefense = level * 4;
		MyPersonality = PersonalityType.Beta;

		Weakness = PlayerStats.ActionType.Reason;
		Strength = PlayerStats.ActionType.Trick;

		BefriendResponse = StatusEffect.StatusType.Suspicion;
		DominateResponse = StatusEffect.StatusType.Anger;
		IntimidateResponse = StatusEffect.StatusType.Anger;
		ReasonResponse = StatusEffect.StatusType.Suspicion;
		TrickResponse = StatusEffect.StatusType.Suspicion;
	}
}
