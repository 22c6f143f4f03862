/*
 * Clue that records the owning NPC's type and describes that NPC as harmless, one to avoid, or
 * worth talking to.
 */
using UnityEngine;

public class NPCTypeClue : Clue
{
  private NPCType NPCType;

  public NPCTypeClue(NPC npc) : base (npc)
  {
    Type = ClueTypes.Strength;
    Name = "NPC type clue";
    // Read once here, so the description won't follow later changes to npc.MyType.
    this.NPCType = npc.MyType;

  }

  protected override void ApplyClue()
  {
  }

  public override string GetClueDescription()
  {
    // Types without a case keep this fallback.
    string retMessage = "UNDEFINED NPC TYPE CLUE DESCRIPTION";
    switch(NPCType)
    {
      case global::NPCType.Procedural:
        retMessage = "There is nothing dangerous about this person";
        break;
      case global::NPCType.Undercover:
        retMessage = "I should stay away from the person";
        break;
      case global::NPCType.Key:
        retMessage = "I should talk with this person";
        break;
    }
    
    return retMessage;
  }
}
