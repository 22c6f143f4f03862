/*
 * Holds an array of localized dialogue entries for encounter feedback.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EncounterFeedbackInstance", menuName = "Localization/EncounterFeedbackData", order = 1)]
public class EncounterFeedbackData : ScriptableObject
{
    public DialogueDataStructure[] data;
}
