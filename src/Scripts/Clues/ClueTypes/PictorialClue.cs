/*
 * Clue for a picture that hints at who rents the room; its description does not use the stored
 * NPC.
 */
using UnityEngine;

public class PictorialClue : Clue
{
  private NPC npc;

  public PictorialClue(NPC npc) : base(npc) 
  {
    Type = ClueTypes.Pictorial;
    this.npc = npc;
  }

  protected override void ApplyClue()
  {
  }

  public override string GetClueDescription()
  {
    return "A picture... Must be of the individual renting the room.";
  }
}
