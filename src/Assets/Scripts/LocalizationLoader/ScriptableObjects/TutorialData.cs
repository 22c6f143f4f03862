/*
 * Holds the localized text entries used by the tutorial.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "TutorialDataInstance", menuName = "Localization/TutorialData", order = 1)]
public class TutorialData : ScriptableObject
{
    [Header("All text for tutorial related text")]
    public DialogueDataStructure[] TutorialNames;
}
