/*
 * Holds the localized lines the player speaks when reacting in the world.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WorldReactionInstance", menuName = "Localization/WorldReactionData", order = 1)]
public class WorldReactionData : ScriptableObject
{
    [Header("Text for player in-world reactions")]
    public DialogueDataStructure[] WorldReactions;
}
