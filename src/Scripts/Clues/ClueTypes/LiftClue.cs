/*
 * Clue marking an NPC as able to give a lift; finding it changes nothing beyond the base
 * bookkeeping.
 */
using UnityEngine;

public class LiftClue : Clue
{
  
  public LiftClue(NPC npc) : base (npc)
  {
    Type = ClueTypes.Lift;
    Name = "Lift type clue";
  }

  protected override void ApplyClue()
  {
  }

  public override string GetClueDescription()
  {
    return "This person can give you a lift to the next motel";
  }
}
