/*
 * Defines the first key-character encounter option with fixed numbers instead of tuned ones: hit 2
 * plus damage 25 gives AttackDamage 27.
 */
using UnityEngine;

public class Option1KeyChar : EncounterAction
{
	public Option1KeyChar(PreciseStrongAjustments adj) : base(adj)
	{
		ActionType = PlayerStats.ActionType.Option1Key;
		DisplayName = "Option 1";
		HitModifier = 2;
		Damage = 25;
		StatusModifier = 2;
		AttackDamage = HitModifier + Damage;

		KeyCharacterEncounter = true;
	}
}
