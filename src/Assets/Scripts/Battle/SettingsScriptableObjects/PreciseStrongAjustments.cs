/*
 * Holds tuning numbers for the precise and strong abilities, an impatience modifier, status-effect
 * hit and miss values, and a status type for each of four abilities. Each asset is made from the
 * Settings create menu, and each field starts at the value shown until the inspector changes it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PreciseStrongBalance", menuName = "Settings/PreciseStrongBalance", order = 1)]
public class PreciseStrongAjustments : ScriptableObject
{
    [Header("Precise Ability - Hit")]
    public int HitPrecise = 4;

    [Header("Precise Ability - Damage")]
    public int DamagePrecise = 10;

    [Header("Precise Ability - Status Modifier")]
    public int StatusModifierPrecise = 10;

    [Header("Strong Ability - Hit")]
    public int HitStrong = 3;

    [Header("Strong Ability - Damage")]
    public int DamageStrong = 25;

    [Header("Strong Ability - Status Modifier")]
    public int StatusModifierStrong = 2;

    [Header("Impatience Modifier")]
    public int ImpatienceModifier = 30;

    /// <summary>
    /// Each of these four fields gives one ability's status type. Befriend and Trick both default
    /// to Happiness, so each of those two needs an inspector change before it can differ.
    /// </summary>
    [Header("Change Status Effect of Befriend")]
    public StatusEffect.StatusType StatusTypeBefriend = StatusEffect.StatusType.Happiness;

    [Header("Change Status Effect of Intimidate")]
    public StatusEffect.StatusType StatusTypeIntimidate = StatusEffect.StatusType.Fear;

    [Header("Change Status Effect of Reason")]
    public StatusEffect.StatusType StatusTypeReason = StatusEffect.StatusType.Interest;

    [Header("Change Status Effect of Trick")]
    public StatusEffect.StatusType StatusTypeTrick = StatusEffect.StatusType.Happiness;

    /// <summary>
    /// These two fields are plain integers with no Range attribute, so the inspector accepts any
    /// value, negatives included.
    /// </summary>
    [Header("Status Effect Hit")]
    public int StatusEffectHit = 10;

    [Header("Status Effect Miss")]
    public int StatusEffectMiss = 20;
}
