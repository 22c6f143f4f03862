/*
 * Reason action of the strong kind. It takes the strong hit, damage and status figures from the
 * shared adjustments and uses the Reason status type.
 */
using UnityEngine;

public class ReasonStrong : EncounterAction
{
    public ReasonStrong(PreciseStrongAjustments adj) : base(adj)
    {
        ActionType = PlayerStats.ActionType.Reason;
        EncounterOpt = PlayerStats.EncounterOption.ReasonStrong;
        AbilityType = PlayerStats.AbilityType.Strong;

        PositiveStatus = adj.StatusTypeReason;
        HitModifier = adj.HitStrong;
        Damage = adj.DamageStrong;
        StatusModifier = adj.StatusModifierStrong;
        // Simple sum, e.g. hit 4 and damage 1 give 5.
        AttackDamage = HitModifier + Damage;
        
        
        DisplayNames = new []{ "Dispute", "Prove Them Wrong", "Objective Truth"};
        DisplayName = "reasonStrong";
    }
}
