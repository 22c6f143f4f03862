/*
 * Reason action of the precise kind. Its hit, damage and status figures come from the precise
 * fields of the shared adjustments, paired with the Reason status type.
 */
using UnityEngine;

public class ReasonPrecise : EncounterAction
{
    public ReasonPrecise(PreciseStrongAjustments adj) : base(adj)
    {
        ActionType = PlayerStats.ActionType.Reason;
        EncounterOpt = PlayerStats.EncounterOption.ReasonPrecise;
        AbilityType = PlayerStats.AbilityType.Precise;

        PositiveStatus = adj.StatusTypeReason;
        HitModifier = adj.HitPrecise;
        Damage = adj.DamagePrecise;
        StatusModifier = adj.StatusModifierPrecise;
        // Simple sum, e.g. hit 2 and damage 3 give 5.
        AttackDamage = HitModifier + Damage;
        

        DisplayNames = new []{ "Logical Argument", "Present the Facts", "Debate"};
        DisplayName = "reasonPrecise";
    }
}
