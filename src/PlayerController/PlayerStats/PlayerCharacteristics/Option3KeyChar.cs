/*
 * Defines the third key-character option, flagged as a key-character action, with hit 2 and damage
 * 25 summed to AttackDamage 27.
 */
using UnityEngine;

public class Option3KeyChar : EncounterAction
{
	public Option3KeyChar(PreciseStrongAjustments adj) : base(adj)
	{
		ActionType = PlayerStats.ActionType.Option3Key;
		DisplayName = "Option 3";
		HitModifier = 2;
		Damage = 25;
		StatusModifier = 2;
		AttackDamage = HitModifier + Damage;

		KeyCharacterEncounter = true;
	}
}
