/*
 * Holds two arrays of localized dialogue entries: clue names, and the flavor text for clues.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ClueDataInstance", menuName = "Localization/ClueData", order = 1)]
public class ClueData : ScriptableObject
{
    [Header("Clue names")]
    public DialogueDataStructure[] Clues;

    [Space]
    [Header("Clue flavor text")]
    public DialogueDataStructure[] ClueFlavor;
}
