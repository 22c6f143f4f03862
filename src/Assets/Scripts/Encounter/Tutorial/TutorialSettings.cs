/*
 * Tutorial timing values and the localization keys for tutorial messages, created from the
 * Settings create menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TutorialSettingsInstance", menuName = "Settings/TutorialSettings", order = 1)]
public class TutorialSettings : ScriptableObject
{
    [Range(0.0f, 10.0f), Tooltip("Time it takes before hold to move disappears after the player presses it")]
    public float HoldToMoveDisappearDelay = 5.0f;
    [Range(0.0f, 3.0f)]
    public float MovementButtonsFadeOutDuration = 2.0f;

    /// <summary>
    /// Each key is a plain string, and nothing here checks that it exists in the localization data;
    /// a typo is only found when the key is looked up.
    /// </summary>
    public string EncounterTutorialLocalizationKey  = "encounterGoal";
    public string LevelUpTutorialLocalizationKey    = "levelUp";
    public string LoseKeyEncounterLocalizationKey    = "loseKeyEncounter";


    public string EinhajerSpawnLocalizationKey  = "einhajerSpawn";
}
