/*
 * Encounter UI timings: the delay between encounter actions, how fast the encounter meters update,
 * and the talking speed.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EncounterUISettingsInstance", menuName = "Settings/EncounterUISettings", order = 1)]
public class EncounterUISettings : ScriptableObject
{
    [Header("General Settings")]
    [Range(0.0f, 10.0f)]
    public float DelayBetweenEncounterActions = 2.0f;

    [Header("Visual Settings")]
    [Range(0.01f, 5.0f)]
    public float EncounterMetersUpdateSpeed = 0.1f;

    [Header("Visual Settings")]
    [Range(10.0f, 50.0f)]
    public float TalkingSpeed = 20.0f;
}
