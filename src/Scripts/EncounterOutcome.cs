/*
 * Turns an encounter result into game events. ApplyOutcome(type, npc) fills one EncounterEnd_Args,
 * raises any event specific to the outcome type, then raises EncounterEnd with those arguments.
 * Subclasses set myOutcome and declare their own ApplyOutcome, which hides these methods rather
 * than overriding them. The version that runs therefore depends on the static type of the
 * reference.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using UnityEngine;


public class EncounterOutcome
{
	public enum OutcomeType
	{
		Lift,
		Loss,
		Escape,
		EinherjerLose,
		EinherjerWin,
		KeyCharacterLose,
		KeyCharacterWin,
		InstantNewLevel,
		NPCBeaten
	}

	public OutcomeType					myOutcome;
		
	public EncounterOutcome ()
	{
	}

	public void ApplyOutcome ()
	{

	}

	public void ApplyOutcome(OutcomeType type, [CanBeNull] NPC npc)
    {
		// Starts as a win without escape, and the cases below change only what differs. A null npc
		// is reported as NPCType.None.
		EncounterEnd_Args args = new EncounterEnd_Args ();
		args.won = true;
		args.escaped = false;
		if(npc != null)
		{
			args.npcType = npc.MyType;
		}
		else
		{
			args.npcType = NPCType.None;
		}

		switch(type)
		{
		case OutcomeType.Lift:
			args.won = true;
			EventController.TriggerEvent(GameEvent.LiftUnlocked, null);
			break;
		case OutcomeType.Escape:
			args.escaped = true;
			EventController.TriggerEvent(GameEvent.EscapeEncounter, args);
			break;
		case OutcomeType.Loss:
			args.won = false;
			EventController.TriggerEvent(GameEvent.EncounterLoss, args);
			break;
		case OutcomeType.KeyCharacterLose:
			args.won = false;
			EventController.TriggerEvent(GameEvent.EncounterLoss, args);
			break;
		// Needs npc to be a KeyCharacter: its Type selects which notebook entries receive the
		// NPC's image, and the current encounter is then marked ended.
		case OutcomeType.KeyCharacterWin:
			args.escaped = false;
			args.won = true;
			List<KeyFlavorText> flavourText = Singleton<NotebookController>.Instance.keyCharactersList;
			Debug.Log("THE KEYCHARACTER TYPE IS AS FOLLOWS :: " + ((KeyCharacter)npc).Type);
			foreach (KeyFlavorText k in flavourText)
			{
				if (k.GetKeyCharType() == ((KeyCharacter)npc).Type)
				{
						Debug.Log("SETTTING THE IMAGE MAAAAAAAAAAAAAAAAN");
						k.SetImage(npc.Agent.NpcController.NpcImage);
				}
			}
			Game.Instance.CurrentEncounter.encounterEnded = true;
			break;
		case OutcomeType.EinherjerLose:
			args.won = false;
			break;
		case OutcomeType.EinherjerWin:
			args.won = true;
			DestroyNPC_Args npcArgs = new DestroyNPC_Args ();
			npcArgs.NpcData = npc;
			EventController.TriggerEvent(GameEvent.DestroyNPC, npcArgs);
			EventController.TriggerEvent(GameEvent.AgentEncounterWon, null);
			break;
		case OutcomeType.InstantNewLevel:
			args.won = true;
			break;
		// NPCBeaten reaches this branch because it has no case; EncounterEnd is still raised
		// below, with won left true.
		default:
			Debug.LogError("EncounterOutcome::ApplyOutcome -- There is no behavior for the outcome type: " + type);
			break;
		}

		EventController.TriggerEvent(GameEvent.EncounterEnd, args);
	}
}
