/*
 * Translates gameplay moments (encounters, dialogue, NPC reactions, player attack choices,
 * impatience changes) into AudioManager calls for music and ambience states, voice and reaction
 * switches, and voice events. Voice methods set a switch first and then post an event on the
 * manager's own GameObject, so the switch selects the variant that plays. On the level whose index
 * equals fenrisLevelIndex, the level music returns after a loss through a coroutine that waits
 * fenrisDelay real-time seconds. EncounterEnded and NPCTalking share wereInKeyEncounter to skip
 * one speech line after a key encounter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class AudioEventHandler : Singleton<AudioEventHandler>
{
	#region Variables

	/// <summary>
	/// At most one delayed music change is pending; starting another stops this one first.
	/// </summary>
	IEnumerator delayRoutine;

	public int fenrisLevelIndex = 4;

	public float fenrisDelay = 5f;

	/// <summary>
	/// Guards the one-time startup audio in Initialize.
	/// </summary>
	bool first = true;

	bool debug = false;

	/// <summary>
	/// Set by EncounterEnded after a key encounter (except on the delayed Fenrir-loss path) and
	/// cleared by the next NPCTalking, which then plays nothing.
	/// </summary>
	bool wereInKeyEncounter = false;

	bool gameover = false;
	#endregion

	/// <summary>
	/// The Fenris check runs before the menu check, so in the menu Music.None wins even when the
	/// level index matches. The startup block sets the ambience and PlaySound states before posting
	/// its four events.
	/// </summary>
	public override void Initialize(GameStateChanged_Args state_args)
	{
		EventController.Subscribe(GameEvent.GameOver, GameOver);
		EventController.Subscribe(GameEvent.ImpatienceChanged, ImpatienceChanged);

		if(Singleton<GameController>.Instance.LevelIndex == fenrisLevelIndex)
		{
			Singleton<AudioManager>.Instance.SetState(SoundBank.Music.FenrisLevel);
		}

		if(state_args.newState == GameState.Menu)
		{
			Singleton<AudioManager>.Instance.SetState(SoundBank.Music.None);
			Singleton<AudioManager>.Instance.SetGameParameter(SoundBank.GameParameter.Caught, 0);
		}

		if(first)
		{
			first = false;
			Singleton<AudioManager>.Instance.SetState(SoundBank.Ambience.Outside);
			Singleton<AudioManager>.Instance.SetState(SoundBank.PlaySound.Play);
			Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.Music);
			Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.Drones);
			Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.SoftWind);
			Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.Suspicion);
		}
	}

	public void GameOver(GameEventArgs args)
	{
		// Only records that game over happened; repeat calls return early.
		if(gameover)
		{
			return;
		}
		else
		{
			gameover = true;
		}

		
	}

	#region NPCEncounters
	public void EncounterStarted(NPCType type, KeyCharacterType keyType = KeyCharacterType.None)
	{
		if(debug)
		{
			Debug.LogFormat("[AudioEvent]::EncounterStarted Type({0}) KeyType({1})", type, keyType);
		}

		#region Music
		// Types without a case keep Music.None, which is still applied below.
		SoundBank.Music state = SoundBank.Music.None;
		switch (type)
		{
			// Key encounters default to KCEncounter, with Car and Einhjerjer overriding it; the
			// key character's voice switch is set before the music changes.
			case NPCType.Key:
			state = SoundBank.Music.KCEncounter;
			if(keyType == KeyCharacterType.Car)
			{
				state = SoundBank.Music.AngerbodaEncounter;
			}
			else if (keyType == KeyCharacterType.Einhjerjer)
			{
				state = SoundBank.Music.EinherjerEncounter;
			}
			SetTalkingNPC(keyType);
			break;

			case NPCType.Undercover:
			state = SoundBank.Music.EinherjerEncounter;
			break;

			case NPCType.Procedural:
			state = SoundBank.Music.NPCEncounter;
			break;

			default:
			break;
		}

		Singleton<AudioManager>.Instance.SetState(state);
		#endregion
	}

	public void EncounterEscaped(NPCType type)
	{
		#region Music
		// The escape music is applied at once; on the Fenris level the coroutine later replaces it
		// with FenrisLevel, e.g. after 5 seconds with the default fenrisDelay.
		SoundBank.Music state = SoundBank.Music.EscapeEncounter;

		//Delay activation of Fenris music here after every loss, to account for music fade
		if(Singleton<GameController>.Instance.LevelIndex == fenrisLevelIndex)
		{
			// Stopping the earlier routine means a previous escape can't cut the new wait short.
			if(delayRoutine != null)
			{
				StopCoroutine(delayRoutine);
			}

			delayRoutine = DelayMusicStateChange(SoundBank.Music.FenrisLevel, fenrisDelay);
			StartCoroutine(delayRoutine);
		}
		
		Singleton<AudioManager>.Instance.SetState(state);
		#endregion
	}
	#endregion

	#region NPCDialogue

	public void DialogueStarted(NPCType type, KeyCharacterType keyType = KeyCharacterType.None)
	{
		if(debug)
		{
			Debug.LogFormat("[AudioEvent]::DialogueStarted Type({0}) KeyType({1})", type, keyType);
		}

		// Non-key characters change no music when dialogue starts.
		if(keyType == KeyCharacterType.None)
		{
			return;
		}

		#region Music
		SoundBank.Music state = SoundBank.Music.None;
		switch (keyType)
		{
			// Car dialogue leaves the current music unchanged.
			case KeyCharacterType.Car:
			return;

			case KeyCharacterType.Einhjerjer:
			state = SoundBank.Music.EinherjerDialogue;
			break;

			default:
			state = SoundBank.Music.KCDialogue;
			break;
		}
		Singleton<AudioManager>.Instance.SetState(state);
		#endregion
	}

	public void NPCReaction(StatusEffect.StatusType reactionType, KeyCharacterType keyType = KeyCharacterType.None)
	{
		if(debug)
		{
			Debug.LogFormat("[AudioEvent]::NPCReaction Type({0}) KeyType({1})", reactionType, keyType);
		}

		#region Reactions
		// Status types without a case keep the Speech reaction.
		SoundBank.Reaction state = SoundBank.Reaction.Speech;
		switch (reactionType)
		{
			case StatusEffect.StatusType.Offended:
			case StatusEffect.StatusType.Anger:
			state = SoundBank.Reaction.Anger;
			break;

			case StatusEffect.StatusType.Fear:
			state = SoundBank.Reaction.Fear;
			break;
			
			case StatusEffect.StatusType.Happiness:
			state = SoundBank.Reaction.Happy;
			break;
			
			case StatusEffect.StatusType.Interest:
			state = SoundBank.Reaction.Interested;
			break;
			
			case StatusEffect.StatusType.Suspicion:
			state = SoundBank.Reaction.Suspicion;
			break;
		}
		

		// The one-argument SetSwitch targets the manager's GameObject, the same emitter the event
		// below is posted on.
		Singleton<AudioManager>.Instance.SetSwitch(state);
		// Gunther characters use a separate voice event in place of NPC_voice.
		if(keyType == KeyCharacterType.Gunther || keyType == KeyCharacterType.GuntherEnd)
		{
			Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.JorgmundVoice);
		}
		else
		{
			Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.NPC_voice);
		}
		#endregion
	}
	#endregion

	#region NPC Voices

	/// <summary>
	/// Used for Dialogue and non key character dialogue
	/// </summary>
	public void SetTalkingNPC(KeyCharacterType type, int npcGender = 0)
	{
		if(debug)
		{
			Debug.LogFormat("[AudioEvent]::SetTalkingNPC Type({0}) Gender({1})", type, npcGender);
		}

		// Key types without a case keep MaleNPC.
		SoundBank.NPCVoice state = SoundBank.NPCVoice.MaleNPC;
		// Gender values 0 and 1 both count as female, so the default argument gives a female
		// voice; any other value gives Malenpc. This applies only to KeyCharacterType.None.
		bool femaleNPC = npcGender == 0 || npcGender == 1;

		switch (type)
		{
			case KeyCharacterType.Car:
			state = SoundBank.NPCVoice.Angerboda;
			break;
			
			case KeyCharacterType.Fenrir:
			case KeyCharacterType.FenrirEnd:
			state = SoundBank.NPCVoice.Fenrir;
			break;
			
			case KeyCharacterType.Helen:
			case KeyCharacterType.HelenEnd:
			state = SoundBank.NPCVoice.Hel;
			break;
			
			case KeyCharacterType.Einhjerjer:
			state = SoundBank.NPCVoice.Einherjer;
			break;

			case KeyCharacterType.None:
			state = femaleNPC ? SoundBank.NPCVoice.Femalenpc : SoundBank.NPCVoice.Malenpc;
			break;

			case KeyCharacterType.Gunther:
			case KeyCharacterType.GuntherEnd:
			// Gunther gets no voice switch; callers choose its event instead.
			return;

			default:
			break;
		}
		Singleton<AudioManager>.Instance.SetSwitch(state);
	}

	public void NPCTalking(KeyCharacterType keyType = KeyCharacterType.None)
	{
		if(debug)
		{
			Debug.LogFormat("[AudioEvent]::NPCTalking");
		}
		// Consumes the flag left by EncounterEnded, so exactly one call after a key encounter is
		// skipped.
		if(wereInKeyEncounter)
		{
			wereInKeyEncounter = false;
			return;
		}
		Singleton<AudioManager>.Instance.SetSwitch(SoundBank.Reaction.Speech);
		if(keyType == KeyCharacterType.Gunther || keyType == KeyCharacterType.GuntherEnd)
		{
			Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.JorgmundVoice);
		}
		else
		{
			Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.NPC_voice);
		}
	}
	#endregion

	#region Loke Voices
	public void LokeAttack(PlayerStats.EncounterOption encounterOption)
	{
		if(debug)
		{
			Debug.LogFormat("[AudioEvent]::LokeAttack Type({0})", encounterOption);
		}
		// Options without a case use the Speech variant, as LokeTalking does.
		SoundBank.Loke_voice voice = SoundBank.Loke_voice.Speech;

		switch (encounterOption)
		{
			case PlayerStats.EncounterOption.BefriendStrong:
			voice = SoundBank.Loke_voice.Connect;
			break;

			case PlayerStats.EncounterOption.BefriendPrecise:
			voice = SoundBank.Loke_voice.Joke;
			break;

			case PlayerStats.EncounterOption.IntimidateStrong:
			voice = SoundBank.Loke_voice.Threaten;
			break;

			case PlayerStats.EncounterOption.IntimidatePrecise:
			voice = SoundBank.Loke_voice.Provoke;
			break;

			case PlayerStats.EncounterOption.ReasonStrong:
			voice = SoundBank.Loke_voice.Conclude;
			break;

			case PlayerStats.EncounterOption.ReasonPrecise:
			voice = SoundBank.Loke_voice.Debate;
			break;

			case PlayerStats.EncounterOption.TrickStrong:
			voice = SoundBank.Loke_voice.Deceive;
			break;

			case PlayerStats.EncounterOption.TrickPrecise:
			voice = SoundBank.Loke_voice.Bluff;
			break;

			default:
			break;
		}
		Singleton<AudioManager>.Instance.SetSwitch(voice);
		Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.Loke_voice);
	}
	public void LokeTalking()
	{
		if(debug)
		{
			Debug.LogFormat("[AudioEvent]::LokeTalking");
		}
		Singleton<AudioManager>.Instance.SetSwitch(SoundBank.Loke_voice.Speech);
		Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.Loke_voice);
	}
	#endregion

	#region Encounter Ended
	public void EncounterEnded(NPCType type, bool won, KeyCharacterType keyType = KeyCharacterType.None)
	{
		if(debug)
		{
			Debug.LogFormat("[AudioEvent]::EncounterEnded Type({0}) Won({1}) KeyType({2})", type, won, keyType);
		}

		#region Music

		SoundBank.Music state = SoundBank.Music.None;

		// Einhjerjer encounters end with the black-ops music, whatever type was passed.
		if(keyType == KeyCharacterType.Einhjerjer)
		{
			type = NPCType.Undercover;
		}
		
		switch (type)
		{
			case NPCType.Key:
			{
				// A Fenrir loss on the Fenris level sets EscapeEncounter now and schedules
				// FenrisLevel; its break skips setting wereInKeyEncounter.
				state = won ? SoundBank.Music.VictoryEncounter : SoundBank.Music.EscapeEncounter;

				//Delay activation of Fenris music here after every loss, to account for music fade
				if(keyType == KeyCharacterType.Fenrir && !won && Singleton<GameController>.Instance.LevelIndex == fenrisLevelIndex)
				{
					if(delayRoutine != null)
					{
						StopCoroutine(delayRoutine);
					}
					
					delayRoutine = DelayMusicStateChange(SoundBank.Music.FenrisLevel, fenrisDelay);
					StartCoroutine(delayRoutine);
					break;
				}
				
				wereInKeyEncounter = true;
				break;
			}

			case NPCType.Undercover:
			{
				state = won ? SoundBank.Music.VictoryBlackOps : SoundBank.Music.EscapeBlackOps;
				break;
			}

			case NPCType.Procedural:
			{
				// Procedural losses share the key-encounter escape music.
				state = won ? SoundBank.Music.VictoryNCP : SoundBank.Music.EscapeEncounter;
				break;
			}

			default:
			break;
		}

		Singleton<AudioManager>.Instance.SetState(state);
		#endregion
	}
	#endregion

	public void ImpatienceChanged(GameEventArgs eventArgs)
	{
		ImpatienceChanged_Args impatienceChangedArgs = eventArgs as ImpatienceChanged_Args;

		SoundBank.Impatience state;

		// Comparisons are strict: 76 gives Over75, exactly 75 gives Over50, and 25 or below gives
		// Under25.
		if(impatienceChangedArgs.impatience > 75)
		{
			state = SoundBank.Impatience.Over75;
		}
		else if(impatienceChangedArgs.impatience > 50)
		{
			state = SoundBank.Impatience.Over50;
		}
		else if(impatienceChangedArgs.impatience > 25)
		{
			state = SoundBank.Impatience.Over25;
		}
		else
		{
			state = SoundBank.Impatience.Under25;
		}

		Singleton<AudioManager>.Instance.SetSwitch(state);
		// The raw value also goes to the Impatience RTPC, set globally.
		Singleton<AudioManager>.Instance.SetGameParameter(SoundBank.GameParameter.Impatience, impatienceChangedArgs.impatience);
	}

	public IEnumerator DelayMusicStateChange(SoundBank.Music state, float delay)
	{
		// A real-time wait, so a lowered Time.timeScale does not stretch the delay.
		yield return new WaitForSecondsRealtime(delay);
		Singleton<AudioManager>.Instance.SetState(state);
	}
}
