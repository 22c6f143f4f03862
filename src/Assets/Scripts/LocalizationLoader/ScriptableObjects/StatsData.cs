/*
 * Holds the localized text entries for the notebook's stats page.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "StatsDataInstance", menuName = "Localization/StatsData", order = 1)]
public class StatsData : ScriptableObject
{
    [Header("All text for notebook stats page")]
    public DialogueDataStructure[] statsText;
}
