/*
 * Interaction timing for the general UI: how long an interaction takes and how long its result
 * stays on screen.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GeneralUISettingsInstance", menuName = "Settings/GeneralUISettings", order = 1)]
public class GeneralUISettings : ScriptableObject
{
    [Header("Interaction Settings")]
    [Range(0.0f, 4.0f)]
    public float InteractionTime = 0.5f;
    [Range(0.0f, 5.0f)]
    public float InteractionResultDuration = 2.0f;
}
