/*
 * Holds the localized text entries for the locate page of the notebook.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LocateDataInstance", menuName = "Localization/LocateData", order = 1)]
public class LocateData : ScriptableObject
{
    [Header("All text for locate notebookpage")]
    public DialogueDataStructure[] locateText;
}
