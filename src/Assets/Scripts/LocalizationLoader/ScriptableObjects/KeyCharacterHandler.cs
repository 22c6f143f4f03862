/*
 * Holds the arrays of conversation nodes for each key character. Three of the characters also have
 * separate End arrays, while the car and the agent have a single array each.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "KeyCharacterHandlerInstance", menuName = "Localization/KeyCharacterHandler", order = 1)]
public class KeyCharacterHandler : ScriptableObject
{
    [Header("Handler for key character conversations")]

    public KeyEncounterData[] Helen;
    public KeyEncounterData[] Fenrir;
    public KeyEncounterData[] GuntherJörgmund;
    public KeyEncounterData[] HelenEnd;
    public KeyEncounterData[] FenrirEnd;
    public KeyEncounterData[] GuntherJörgmundEnd;
    public KeyEncounterData[] Car;
    public KeyEncounterData[] Agent_Einhjerjer;
}
