/*
 * Holds the localized text entries for the start and menu scenes.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "MenuDataInstance", menuName = "Localization/MenuData", order = 1)]
public class MenuData : ScriptableObject
{
    [Header("All text for start and menu scenes")]
    public DialogueDataStructure[] MenuNames;
}
