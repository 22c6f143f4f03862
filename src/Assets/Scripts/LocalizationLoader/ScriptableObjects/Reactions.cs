/*
 * Holds localized NPC reaction lines, one array per encounter action (befriend, dominate,
 * intimidate, reason and trick), each under its own Inspector header.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ReactionsInstance", menuName = "Localization/ReactionsData", order = 1)]
public class Reactions : ScriptableObject
{
    [Header("Befriend Reactions")]
    public DialogueDataStructure[] BefriendReactions;

    [Space]
    [Header("Dominate Reactions")]
    public DialogueDataStructure[] DominateReactions;

    [Space]
    [Header("Intimidate Reactions")]
    public DialogueDataStructure[] IntimidateReactions;

    [Space]
    [Header("Reason Reactions")]
    public DialogueDataStructure[] ReasonReactions;

    [Space]
    [Header("Trick Reactions")]
    public DialogueDataStructure[] TrickReactions;
}
