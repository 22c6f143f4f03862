/*
 * Holds the localized dialogue entries used as labels on the encounter action buttons.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ActionsDataInstance", menuName = "Localization/ActionsData", order = 1)]
public class ActionsData : ScriptableObject
{
    [Header("Text on in-Encounter 'Buttons'")]
    public DialogueDataStructure[] Actions;
}
