/*
 * An asset listing encounter options in unlock order, and how many of them, from 1 to 8, start
 * unlocked.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AbilityOrder", menuName = "Settings/Abilities", order = 1)]
public class AbilityUnlockOrder : ScriptableObject
{
    [Header("Number of Initial Abilities")]
    [Range(1, 8)]
    public int NumberInitial;

    [Header("Ability Order")]
    public PlayerStats.EncounterOption[] Options;
}
