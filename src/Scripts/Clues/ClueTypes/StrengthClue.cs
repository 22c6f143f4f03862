/*
 * Clue describing which player action the owning NPC is strong against, built from localized
 * dictionary text.
 */
using UnityEngine;

public class StrengthClue : Clue
{
  private NPC npc;
  
  public StrengthClue (NPC npc) : base(npc)
  {
    this.npc = npc;
    Type = ClueTypes.Strength;
  }

  protected override void ApplyClue()
  {
    
  }

  public override string GetClueDescription()
  {
    string encounterType;
    // Reads the NPC's strength on each call rather than at construction, so the text follows the
    // personality's current value.
    switch (npc.Stats.MyPersonality.Strength)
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
        // An action without a case gives an empty word, so the result is the localized prefix
        // followed by a trailing space.
        encounterType = string.Empty;
        break;
    }
    // Joins the strongAgainst feedback text and the action word with one space.
    string returnMessage =  Singleton<LocalizationController>.Instance.GetDictionaryText("strongAgainst", LocalizationController.SelectDictionary.EncounterFeedback) + " " + encounterType;
    return returnMessage;
  }
}
