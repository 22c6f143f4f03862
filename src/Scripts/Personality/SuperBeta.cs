/*
 * Super Beta keeps Beta's keywords and responses, with 4x defenses except 3x reason, so level 2
 * gives 8, 8, 6 and 8. Weakness Reason is the only lower value.
 */
using System.CodeDom;

public class SuperBeta : Personality
{
	public SuperBeta (int level) : base (level)
	{
		Keywords = new string[] {"Logical", "Cold", "Independent"};
		DisplayName = "Super Beta";
		BefriendDefense = level * 4;
		IntimidateDefense = level * 4;
		ReasonDefense = level * 3;
		TrickDefense = level * 4;
		MyPersonality = PersonalityType.SuperBeta;

		Weakness = PlayerStats.ActionType.Reason;
		Strength = PlayerStats.ActionType.Trick;

		BefriendResponse = StatusEffect.StatusType.Suspicion;
		DominateResponse = StatusEffect.StatusType.Anger;
		IntimidateResponse = StatusEffect.StatusType.Anger;
		ReasonResponse = StatusEffect.StatusType.Suspicion;
		TrickResponse = StatusEffect.StatusType.Suspicion;
	}
}
