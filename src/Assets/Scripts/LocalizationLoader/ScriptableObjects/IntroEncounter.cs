/*
 * Holds the localized intro lines for an encounter. There is one array for the player and one for
 * each NPC group (Alpha, Beta, Delta, Lamda, Omega), each shown under its own Inspector header.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IntroEncounterInstance", menuName = "Localization/IntroEncounter", order = 1)]
public class IntroEncounter : ScriptableObject
{
    [Header("Player Intro Text")]
    public DialogueDataStructure[] PlayerIntro;

    [Space]
    [Header("Alpha NPC Intro Text")]
    public DialogueDataStructure[] AlphaNPCIntro;

    [Space]
    [Header("Beta NPC Intro Text")]
    public DialogueDataStructure[] BetaNPCIntro;

    [Space]
    [Header("Delta NPC Intro Text")]
    public DialogueDataStructure[] DeltaNPCIntro;

    [Space]
    [Header("Lamda NPC Intro Text")]
    public DialogueDataStructure[] LamdaNPCIntro;

    [Space]
    [Header("Omega NPC Intro Text")]
    public DialogueDataStructure[] OmegaNPCIntro;
}
