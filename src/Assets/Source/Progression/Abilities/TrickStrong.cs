/*
 * Trick action of the strong kind. It reads the strong hit, damage and status figures from the
 * adjustments and uses the Trick status type.
 */
using UnityEngine;

public class TrickStrong : EncounterAction
{
    public TrickStrong(PreciseStrongAjustments adj) : base(adj)
    {
        ActionType = PlayerStats.ActionType.Trick;
        EncounterOpt = PlayerStats.EncounterOption.TrickStrong;
        AbilityType = PlayerStats.AbilityType.Strong;

        PositiveStatus = adj.StatusTypeTrick;
        HitModifier = adj.HitStrong;
        Damage = adj.DamageStrong;
        StatusModifier = adj.StatusModifierStrong;
        // Simple sum, e.g. hit 4 and damage 1 give 5.
        AttackDamage = HitModifier + Damage;
        
        
        DisplayNames = new []{ "Defraud", "Seduce", "Cheat"};
        DisplayName = "trickStrong";
    }
}
