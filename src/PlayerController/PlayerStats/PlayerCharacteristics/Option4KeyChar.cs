/*
 * Defines the fourth key-character option; only its action type and "Option 4" label differ, and
 * hit 2 plus damage 25 gives 27.
 */
using UnityEngine;

public class Option4KeyChar : EncounterAction
{
	public Option4KeyChar(PreciseStrongAjustments adj) : base(adj)
	{
		ActionType = PlayerStats.ActionType.Option4Key;
		DisplayName = "Option 4";
		HitModifier = 2;
		Damage = 25;
		StatusModifier = 2;
		AttackDamage = HitModifier + Damage;

		KeyCharacterEncounter = true;
	}
}
