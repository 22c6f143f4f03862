/*
 * Delta personality with multipliers of 3, 4, 3 and 2, so level 3 gives 9, 12, 9 and 6. Weakness
 * Trick is the lowest, Strength Intimidate the highest, and every response is Anger.
 */
using System.CodeDom;

public class Delta: Personality
{
	public Delta (int level) : base (level)
	{
		Keywords = new string[] {"Creative", "Adventurous", "Unpredictable"};
		DisplayName = "Delta";
		BefriendDefense = level * 3;
		IntimidateDefense = level * 4;
		ReasonDefense = level * 3;
		TrickDefense = level * 2;
		MyPersonality = PersonalityType.Delta;

		Weakness = PlayerStats.ActionType.Trick;
		Strength = PlayerStats.ActionType.Intimidate;

		BefriendResponse = StatusEffect.StatusType.Anger;
		DominateResponse = StatusEffect.StatusType.Anger;
		IntimidateResponse = StatusEffect.StatusType.Anger;
		ReasonResponse = StatusEffect.StatusType.Anger;
		TrickResponse = StatusEffect.StatusType.Anger;
	}
}
