	/*
	 * A named NPC the player can talk to. The first active interaction starts an encounter through
	 * Game, while later ones only report, via a TalkToNPC event, that the talk already happened.
	 * Passive interaction only logs an error, and highlighting does nothing.
	 */
	using System.Collections.Generic;
	using UnityEngine;

	public class KeyCharacter : NPC, IInteractable
	{
		public float DistanceToPlayer { get { return CurrentDistanceToPlayer; } set { CurrentDistanceToPlayer = value; } }

		public    KeyCharacterType Type;
		public    bool             HasBeenBeaten;

		/// <summary>
		/// Name and escapability are set only here; the base constructor has already handled ID,
		/// stats and placement.
		/// </summary>
		public KeyCharacter(NPCType npcType, Personality.PersonalityType personality, string name, Area room, Area myRoom, int npcLevel, KeyCharacterType keyChar, List<EncounterOutcome.OutcomeType> successfulOutcomes, bool escapable_Encounters, bool disableNPCAfterEncounterLoss, bool einherjerSpawnOnEncounterLoss) : base(npcType, personality, room, myRoom, npcLevel, successfulOutcomes, disableNPCAfterEncounterLoss, einherjerSpawnOnEncounterLoss)
		{
			Name                        = name;
			EinherjerSpawnOnEncounterLoss = einherjerSpawnOnEncounterLoss;
			Type                        = keyChar;
			EscapableEncounter          = escapable_Encounters;
		}


		public bool ActiveInteract() // Active -> Dialogues & encounters
		{
			bool interaction = false;
			AudioEventHandler.Instance.DialogueStarted(MyType, Type);
			// The dialogue audio cue above fires on every call. This method never sets
			// HasBeenInteractedWith itself, so each call starts a new encounter until the flag is
			// set elsewhere.
			if(HasBeenInteractedWith)
			{
				interaction       = false;
				interactionResult = "You already talked with: " + Name;
				Interact_EventArgs args = new Interact_EventArgs { InteractionResult = interactionResult};
				EventController.TriggerEvent(GameEvent.TalkToNPC, args );
			}
			else
			{
				Game.Instance.CreateEncounter(this);
				interaction = true;
				interactionResult = "You talked with key character: " + Name;
			}

			

			return interaction;
		}

		public bool PassiveInteract() // Passive -> Hear remarks & eavesdrop
		{
			Debug.LogError("Passive interaction with the key NPCs have not been implemented");
			return false;
		}

		public string GetTitle()
		{
			return "Talk with " + Name;
		}

		/// <summary>
		/// Active only until the NPC has been interacted with, matching the branch taken in
		/// ActiveInteract.
		/// </summary>
		public bool IsActive()
		{
			return !HasBeenInteractedWith;
		}

		public string GetInteractionResult()
		{
			return interactionResult;
		}

		public InteractableType GetInteractableType()
		{
			return InteractableType.NPC;
		}

		public Vector3 GetInteractablePosition()
		{
			return Position;
		}

		public void SetHighlight(bool state)
		{

		}
	}
