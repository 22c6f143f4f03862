using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The ProceduralNPC class is a class meant to handle the procedural generation of NPC characters.
/// </summary>
class ProceduralNPC : NPC, IInteractable
{
    /// <summary>
    /// The constructor assigns data in a clean fashion by calling the <see cref="NPC"/> constructor once and setting remaining variables according to the passed data.
    /// The rest of the constructor is automatically generated with the <see cref="NPC_Generator"/>.
    /// </summary>
    /// <param name="npcType">Procedural, pre-defined or boss.</param>
    /// <param name="personality">Friendly, Aggressive or Angry.</param>
    /// <param name="room">The room in which the NPC is spawned.</param>
    /// <param name="myRoom">An additional room passed on to the <see cref="NPC"/> constructor.</param>
    /// <param name="spline">NPCs knows of the spline on which they are spawned.</param>
    /// <param name="npcLevel">How tough is the NPC? This value ranges from 1 to N, where N is decided by the <see cref="NPC_Generator"/>'s maxNpcLevel.</param>
    /// <param name="successfulOutcomes">List of encounter outcomes, may be changed and has only been tested with size of 1.</param>
    /// <param name="experienceGain">How much experience is gained by completing the encounter with this NPC?</param>
    /// <param name="escapable_Encounters">Are encounters escapable, (should be set by the NPC_Generator globally, but can be overridden here).</param>
    /// <param name="disableNPCAfterEncounterLoss">Should this character be disabled if the player loses the encounter?</param>
    /// <param name="einherjerSpawnOnEncounterLoss">Should einherjers be spawned if the player loses this encounter [Usually not intended]</param>
    /// <param name="testingMode">Ignore most logic to help with unit testing the class. Set to false in normal use.</param>
    public ProceduralNPC(NPCType npcType, Personality.PersonalityType personality, Area room, Area myRoom, BezierSpline spline,
        int npcLevel, List<EncounterOutcome.OutcomeType> successfulOutcomes, int experienceGain, bool escapable_Encounters, bool disableNPCAfterEncounterLoss, bool einherjerSpawnOnEncounterLoss,
        bool testingMode = false) : base(npcType, personality, room, myRoom, npcLevel, successfulOutcomes, disableNPCAfterEncounterLoss, einherjerSpawnOnEncounterLoss, testingMode)
    {
        EinherjerSpawnOnEncounterLoss = einherjerSpawnOnEncounterLoss;
        ExperienceGain = experienceGain;
        EscapableEncounter = escapable_Encounters;

        // In testing mode the method returns before GeneratePosition, so the spline is never read.
        if (testingMode) return;
        GeneratePosition(spline);
    }

  
    /// <summary>
    /// Starting an encounter with a procedural NPC (if the encounter has not already been completed, e.g. encounter has not already been started OR has been lost)
    /// </summary>
    /// <returns>Will return true if the player has interacted with this.</returns>
    public virtual bool ActiveInteract()
    {
        bool result;
        // After the first interaction, only a TalkToNPC event carrying the message is raised and
        // no new encounter is created.
        if (HasBeenInteractedWith)
        {
            result = false;
            this.interactionResult = "I have already talked with this individual";
            Interact_EventArgs interact_EventArgs = new Interact_EventArgs
            {
                InteractionResult = this.interactionResult
            };
            EventController.TriggerEvent(GameEvent.TalkToNPC, interact_EventArgs);
        }
        else
        {
            // This branch stores the message but raises no TalkToNPC event.
            Game.Instance.CreateEncounter(this);
            result = true;
            this.interactionResult = "Started encounter with " + Name;
        }
        return result;
    }

    /// <summary>
    /// Passing the highlight state to the NPC Controller, that manages the outline material.
    /// This will make the character appear outlined until false is passed.
    /// </summary>
    /// <param name="state"></param>
    public void SetHighlight(bool state)
    {
        // Without a controller there is no outline to change, so the call is ignored.
        if (controller == null)
        {
            return;
        }
        controller.SetHighlight(state);
    }

    /// <summary>
    /// Passive interaction is a method for interacting with NPCs that the player will only pass but is able to interact with (i.e., only disabled NPCs that can give free einherjer hires)
    /// </summary>
    /// <returns></returns>
    public virtual bool PassiveInteract()
    {
        Debug.LogError("Passive interaction with the procedurals NPCs have not been implemented");
        return false;
    }

    /// <summary>
    /// Talk with ProceduralNPC
    /// Reference: <see cref="IInteractable.GetTitle"/>
    /// </summary>
    /// <returns></returns>
    public string GetTitle()
    {
        return "Talk with " + Name;
    }

    /// <summary>
    /// Tells whether or not the character should show interactible stuff.
    /// This is false after an encounter has been completed but can be extended by overriding this.
    /// </summary>
    /// <returns></returns>
    public virtual bool IsActive() { return !HasBeenInteractedWith; }


    /// <summary>
    /// if the encounter has been lost the player will get this output.
    /// </summary>
    /// <returns></returns>
    public string GetInteractionResult()
    {
        return interactionResult;
    }
    public void AddItemToNpc(Clue clue)
    {
        NeededClues.Add(clue);
    }

    public static string GenerateName(int genderIndex)
    {
        // This reseeds Unity's global random generator with the current millisecond (0 to 999).
        // The seed therefore also affects every later UnityEngine.Random call, including
        // GeneratePosition.
        UnityEngine.Random.InitState(DateTime.Now.Millisecond);

        // A genderIndex below 2, negatives included, picks from indices 0 to 15, because the
        // integer upper bound is exclusive. Any other value picks from 16 upward, so Names must
        // hold more than 16 entries.
        return genderIndex < 2 ? Names[UnityEngine.Random.Range(0, 16)] : Names[UnityEngine.Random.Range(16, Names.Length)];
    }

    private void GeneratePosition(BezierSpline spline)
    {
        // The float Range includes both ends, so the NPC can land anywhere along the whole spline,
        // endpoints included.
        Position = spline.GetPoint(UnityEngine.Random.Range(0, 1.0f));
    }

    public InteractableType GetInteractableType()
    {
        return InteractableType.NPC;
    }

    public Vector3 GetInteractablePosition()
    {
        return Position;
    }

    public float DistanceToPlayer { get { return CurrentDistanceToPlayer; } set { CurrentDistanceToPlayer = value; } }
}
