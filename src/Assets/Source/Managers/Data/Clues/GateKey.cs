using System;
using UnityEngine;

// Key to gateway
public class GateKey : Clue
{
    public static string KeyInfo;
    private NPC npc;

    /// <summary>
    /// The owner is fixed at construction from the level's current key character. Later changes to
    /// that character do not update it.
    /// </summary>
    public GateKey(NPC npc)
    {
        this.npc = npc;
        Type = ClueTypes.Key;
        // NOTE: This key info is dependant on it only being spawned by the top hotspot!
        GateKeyOwner = LevelController.Instance.CurrentKeyCharacter;
    }

    public KeyCharacterType GateKeyOwner { get; set; }

    protected override void ApplyClue()
    {
        KeyCharacterType kType = LevelController.Instance.CurrentKeyCharacter;
    }
    
    public override string GetClueDescription()
    {
        return "A key element, for solving the riddle surrounding my children...";
    }
}
