/*
 * Clue describing which player action the owning NPC is weak against, built from localized
 * dictionary text like StrengthClue but from the personality's Weakness.
 */
using UnityEngine;

public class WeaknessClue : Clue
{   NPC npc;

    public WeaknessClue(NPC npc) : base(npc)
    {
        this.npc = npc;
        Type = ClueTypes.Weakness;
    }

    protected override void ApplyClue()
    {

    }

    public override string GetClueDescription()
    {
        string returnMessage;
        string encounterType;
        // Looked up on every call, so a change to the NPC's weakness after construction shows in
        // the next description.
        switch (npc.Stats.MyPersonality.Weakness)
        {
            case PlayerStats.ActionType.Befriend:
                encounterType = Singleton<LocalizationController>.Instance.GetDictionaryText("befriend", LocalizationController.SelectDictionary.Action);
                break;
            case PlayerStats.ActionType.Reason:
                encounterType = Singleton<LocalizationController>.Instance.GetDictionaryText("reason", LocalizationController.SelectDictionary.Action);
                break;
            case PlayerStats.ActionType.Intimidate:
                encounterType = Singleton<LocalizationController>.Instance.GetDictionaryText("intimidate", LocalizationController.SelectDictionary.Action);
                break;
            case PlayerStats.ActionType.Trick:
                encounterType = Singleton<LocalizationController>.Instance.GetDictionaryText("trick", LocalizationController.SelectDictionary.Action);
                break;
            default:
                // Unmatched actions yield no word, leaving the localized weakAgainst text with a
                // trailing space.
                encounterType = string.Empty;
                break;
        }
        // Each piece comes from a different dictionary: the prefix from EncounterFeedback, the
        // action word from Action.
        returnMessage = Singleton<LocalizationController>.Instance.GetDictionaryText("weakAgainst", LocalizationController.SelectDictionary.EncounterFeedback) + " " + encounterType;
        return returnMessage;
    }
}
