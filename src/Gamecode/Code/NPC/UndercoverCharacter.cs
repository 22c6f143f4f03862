using UnityEngine;

/// <summary>
/// The UndercoverCharacter class is a special case of the procedural NPC class.
/// This special case has no associated visuals in the scene and cannot be started without a 
/// third party "clue" who leads the player to them.
/// </summary>
class UndercoverCharacter : ProceduralNPC, IInteractable
{
    public UndercoverCharacter(NPCType npcType, Personality.PersonalityType personality, Area room, Area myRoom, BezierSpline spline, int npcLevel,
        System.Collections.Generic.List<EncounterOutcome.OutcomeType> successfulOutcomes, int experienceGain, bool escapable_Encounters,
        bool disableNPCAfterEncounterLoss, bool einherjerSpawnOnEncounterLoss)
        : base(npcType, personality, room, myRoom, spline, npcLevel, successfulOutcomes,
            experienceGain, escapable_Encounters, disableNPCAfterEncounterLoss, einherjerSpawnOnEncounterLoss)
    {
    }

    public override bool ActiveInteract()
    {
        bool result = false;
        UnityEngine.Debug.Log("Player interacted with undercover character");
        if (HasBeenInteractedWith)
        {
            result = false;
            interactionResult = "You already talked with: " + Name;
        }
        else
        {
            Game.Instance.CreateEncounter(this);
            result = true;
            interactionResult = "Started encounter with " + Name;
        }
        // Unlike ProceduralNPC, the TalkToNPC event is raised on both branches, so a started
        // encounter also reports its message.
        Interact_EventArgs args = new Interact_EventArgs();
        args.InteractionResult = interactionResult;
        EventController.TriggerEvent(GameEvent.TalkToNPC, args);
        return result;
    }

    public override bool PassiveInteract()
    {
        UnityEngine.Debug.LogError("Passive interaction with the undercover NPCs have not been implemented");
        return false;
    }

    /// <summary>
    /// IsActive is always false, whatever HasBeenInteractedWith holds.
    /// </summary>
    public override bool IsActive() { return false; }
}
