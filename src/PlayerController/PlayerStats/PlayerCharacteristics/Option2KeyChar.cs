/*
 * Defines the second key-character option with the same fixed numbers as the others: hit 2 plus
 * damage 25 gives AttackDamage 27.
 */
using UnityEngine;

public class Option2KeyChar : EncounterAction
{
	public Option2KeyChar(PreciseStrongAjustments adj) : base(adj)
	{
		ActionType = PlayerStats.ActionType.Option2Key;
		DisplayName = "Option 2";
		HitModifier = 2;
		Damage = 25;
		StatusModifier = 2;
		AttackDamage = HitModifier + Damage;

		KeyCharacterEncounter = true;
	}
}
