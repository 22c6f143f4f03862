/*
 * Clue that keeps the owning NPC's personality data and describes it by joining its keywords into
 * one sentence.
 */
using UnityEngine;

public class PersonalityTypeClue : Clue
{
  private Personality personalityData;

  public PersonalityTypeClue(NPC npc) : base (npc)
  {
    Type = ClueTypes.Key;
    Name = "Personality type clue";
    personalityData = npc.Stats.MyPersonality;
  }

  protected override void ApplyClue()
  {
  }

  public override string GetClueDescription()
  {
    string retMessage = "This person is ";
    
    // Joins with commas and an ampersand before the last, so [calm, kind, shy] gives "This person
    // is calm, kind & shy"; no keywords leaves "This person is ".
    for (int i = 0; i < personalityData.Keywords.Length; i++)
    {
      if(i == personalityData.Keywords.Length - 1) // last
      {
        retMessage += personalityData.Keywords[i];
      }
      else if(i == personalityData.Keywords.Length - 2) // Second to Last
      {
        retMessage += personalityData.Keywords[i] + " & ";
      }
      else
      {
        retMessage += personalityData.Keywords[i] + ", ";
      }
    }
    
    return retMessage + string.Empty;
  }
}
