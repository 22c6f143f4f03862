/*
 * Trick action of the precise kind. It draws the precise hit, damage and status figures from the
 * adjustments, paired with the Trick status type.
 */
using UnityEngine;

public class TrickPrecise : EncounterAction
{
    public TrickPrecise(PreciseStrongAjustments adj) : base(adj)
    {
        ActionType = PlayerStats.ActionType.Trick;
        EncounterOpt = PlayerStats.EncounterOption.TrickPrecise;
        AbilityType = PlayerStats.AbilityType.Precise;

        PositiveStatus = adj.StatusTypeTrick;
        HitModifier = adj.HitPrecise;
        Damage = adj.DamagePrecise;
        StatusModifier = adj.StatusModifierPrecise;
        // Simple sum, e.g. hit 2 and damage 3 give 5.
        AttackDamage = HitModifier + Damage;
        

        DisplayNames = new []{ "White Lie", "Spin a Tale", "Your Idea All Along"};
        DisplayName = "trickPrecise";
    }
}
