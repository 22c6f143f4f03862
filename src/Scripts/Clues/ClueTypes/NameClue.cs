/*
 * Clue whose description is the owning NPC's current Name; it leaves the clue's own Name property
 * unset.
 */
using UnityEngine;

public class NameClue : Clue
{
    private NPC npc;

    public NameClue(NPC npc) : base(npc)
    {
        Type = ClueTypes.Name;
        this.npc = npc;
    }

    protected override void ApplyClue()
    {
    }

    public override string GetClueDescription()
    {
        return npc.Name;
    }
}
