/*
 * Super Omega keeps Omega's keywords and responses, with 4x defenses except 3x intimidate, so
 * level 2 gives 8, 6, 8 and 8. Weakness Intimidate is the only lower value.
 */
using System.CodeDom;

public class SuperOmega : Personality
{
	public SuperOmega (int level) : base (level)
	{
		Keywords = new string[] {"Meek", "Indecisive", "Emotional"};
		DisplayName = "Super Omega";
		BefriendDefense = level * 4;
		IntimidateDefense = level * 3;
		ReasonDefense = level * 4;
		TrickDefense = level * 4;
		MyPersonality = PersonalityType.SuperOmega;

		Weakness = PlayerStats.ActionType.Intimidate;
		Strength = PlayerStats.ActionType.Befriend;

		BefriendResponse = StatusEffect.StatusType.Fear;
		DominateResponse = StatusEffect.StatusType.Anger;
		IntimidateResponse = StatusEffect.StatusType.Fear;
		ReasonResponse = StatusEffect.StatusType.Suspicion;
		TrickResponse = StatusEffect.StatusType.Anger;
	}
}
