/*
 * Holds the localized names of NPC moods as dialogue entries.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "MoodsDataInstance", menuName = "Localization/MoodsData", order = 1)]
public class MoodsData : ScriptableObject
{
    [Header("Npc Moods")]
    public DialogueDataStructure[] Moods;
}
