/*
 * Wraps the Wwise sound engine for the rest of the game. It loads one sound bank on awake, then
 * forwards events, triggers, switches, states and game parameters (RTPCs) to AkSoundEngine,
 * turning signed enum values and group constants into unsigned ids with ToUint. Events posted
 * through TriggerEvent carry a TriggerEventData cookie, which Wwise hands back to
 * HandleWwiseCallback at end of event, so OnEventFinished subscribers learn which event ended on
 * which emitter. Overloads without an emitter use this manager's own GameObject. Mute stops all
 * sounds and then shuts the engine down with Term.
 */
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
    #region Subscribable AudioEvents
    /// <summary>
    /// Signature shared by both events: the posted event id and the GameObject it was posted on.
    /// </summary>
    public delegate void AudioEvent(SoundBank.Event eventId, GameObject soundEmitter);
    /// <summary>
    /// Raised right after an event is posted, whatever playing id Wwise returned.
    /// </summary>
    public event AudioEvent OnTriggerEvent;
    /// <summary>
    /// Raised from HandleWwiseCallback when Wwise reports the end of an event posted through
    /// TriggerEvent.
    /// </summary>
    public event AudioEvent OnEventFinished;
    #endregion

    #region Member Variables
    /// <summary>
    /// Enable this to mute all sound within the game.
    /// </summary>
    public bool AudioMuted = false;

    private const string SOUNDBANK_NAME = "FimbulSoundbank";
    private const float DEFAULT_VOLUME = 1.0f;

	/// <summary>
	/// Every debug log below is skipped unless this is set to true.
	/// </summary>
	readonly static bool DEBUG_ENABLED = false;

    #endregion


    #region MonoBehaviour Functions
    /// <summary>
    /// The bank is loaded first; if AudioMuted was already set before awake, Mute then stops
    /// everything and terminates Wwise.
    /// </summary>
    protected override void AwakeExtended()
    {
        LoadSoundbank();
        if (AudioMuted)
        {
            Mute();
        }
    }
    public override void Initialize(GameStateChanged_Args state_args) { }
    #endregion


    #region Public Functions
    /// <summary>
    /// Sounds are stopped before Term, while the engine is still running. AudioMuted itself is not
    /// set here, so the guards that read it behave as before.
    /// </summary>
    public void Mute()
    {
        if (DEBUG_ENABLED)
        {
            Debug.LogFormat("[AudioManager] Mute()");
        }

        StopAllSoundsGlobally();
        TerminateWwise();
    }

    public void SetMusicVolume(float value)
    {
        // Scales the value by 100 for the RTPC, e.g. 0.5 becomes 50, and sets it globally with no
        // emitter.
        Singleton<AudioManager>.Instance.SetGameParameter(SoundBank.GameParameter.Music_volume, value * 100.0f);
    }

    public void SetSFXVolume(float value)
    {
        Singleton<AudioManager>.Instance.SetGameParameter(SoundBank.GameParameter.SFX_volume, value * 100.0f);
    }

	#endregion

	#region Private Methods
	private void LoadSoundbank()
    {
        if (DEBUG_ENABLED)
        {
            Debug.LogFormat("[AudioManager] LoadSoundbank()");
        }

        uint mainBankId;
        string name = SOUNDBANK_NAME;
        // The result and bank id are only used by the debug log below; the code does nothing else
        // with a failed load.
        AKRESULT ak_result = AkSoundEngine.LoadBank(name,
            AkSoundEngine.AK_DEFAULT_POOL_ID,
            out mainBankId);

        if (DEBUG_ENABLED)
        {
            Debug.LogFormat("[AudioManager] Loaded Wwise bank {0} with ID {1} - AKRESULT: {2}", name, mainBankId, ak_result);
        }
    }

    /// <summary>
    /// Only this overload checks AudioMuted; the emitter overload, which PlayAudioEvent calls
    /// directly, posts without that check.
    /// </summary>
    public void TriggerEvent(SoundBank.Event eventId)
    {
        if (this.AudioMuted)
        {
            return;
        }

        TriggerEvent(eventId, gameObject);
    }

    public void TriggerEvent(SoundBank.Event eventId, GameObject soundEmitter)
    {
        // A null emitter drops the call, including the OnTriggerEvent notification.
        if (soundEmitter == null)
        {
            return;
        }

        // Wwise hands this cookie back to HandleWwiseCallback so it can recover the event id and
        // emitter; AK_EndOfEvent asks only for the end-of-event callback.
        TriggerEventData triggerData = new TriggerEventData(eventId, soundEmitter);
        // The enum value is moved into the unsigned id space by ToUint; the returned playing id is
        // not kept.
        uint playingId = AkSoundEngine.PostEvent(this.ToUint((int)eventId),
            soundEmitter,
            (uint)AkCallbackType.AK_EndOfEvent, HandleWwiseCallback, triggerData);

        
		if (DEBUG_ENABLED)
		{
			Debug.LogFormat("[AudioManager] TriggerEvent({0}, {1})",
				eventId.ToString(), soundEmitter.name);
		}

        if (OnTriggerEvent != null)
        {
            OnTriggerEvent(eventId, soundEmitter);
        }
    }

    public void PostTrigger(string triggerName)
    {
        if (this.AudioMuted)
        {
            return;
        }

        PostTrigger(triggerName, gameObject); 
    }

    public void PostTrigger(string triggerName, GameObject soundEmitter)
    {
        if (triggerName == string.Empty || soundEmitter == null)
        {
            return;
        }

        AKRESULT ak_result = AkSoundEngine.PostTrigger(triggerName, soundEmitter);
        if (DEBUG_ENABLED)
        {
            Debug.LogFormat("[AudioManager] PostTrigger({0}, {1}) - AKRESULT: {2}",
                triggerName, soundEmitter.name, ak_result);
        }
    }

    /// <summary>
    /// Shared body of the public SetSwitch overloads: returns early when muted or when the emitter
    /// is null, otherwise converts group and state through ToUint.
    /// </summary>
    private void SetSwitch(int switchGroupId, int switchStateId, GameObject soundEmitter)
    {
        if (this.AudioMuted)
        {
            return;
        }

        if (soundEmitter == null)
        {
            return;
        }

        AKRESULT ak_result = AkSoundEngine.SetSwitch(this.ToUint(switchGroupId), this.ToUint(switchStateId), soundEmitter);


    }

    /// <summary>
    /// Each typed overload pairs its enum with a fixed switch-group constant; the one-argument
    /// overloads below pass the manager's own GameObject into these.
    /// </summary>
    public void SetSwitch(SoundBank.Footsteps switchId, GameObject soundEmitter)
    {
        if (DEBUG_ENABLED)
        {
            Debug.LogFormat("[AudioManager] SetSwitch({0}, {1}, {2})", "Footsteps", switchId, soundEmitter.name);
        }

        SetSwitch(238144550, (int)switchId, soundEmitter);
    }

    public void SetSwitch(SoundBank.Impatience switchId)
    {
        SetSwitch(switchId, gameObject);
    }

    public void SetSwitch(SoundBank.Impatience switchId, GameObject soundEmitter)
    {
        if (DEBUG_ENABLED)
        {
            Debug.LogFormat("[AudioManager] SetSwitch({0}, {1}, {2})", "Impatience", switchId, soundEmitter.name);
        }

        SetSwitch(2101769514, (int)switchId, soundEmitter);
    }

    public void SetSwitch(SoundBank.Reaction switchId)
    {
        SetSwitch(switchId, gameObject);
    }

    public void SetSwitch(SoundBank.Reaction switchId, GameObject soundEmitter)
    {
        if (DEBUG_ENABLED)
        {
            Debug.LogFormat("[AudioManager] SetSwitch({0}, {1}, {2})", "Reaction", switchId, soundEmitter.name);
        }

        SetSwitch(-1258522828, (int)switchId, soundEmitter);
    }

    public void SetSwitch(SoundBank.NPCVoice switchId)
    {
        SetSwitch(switchId, gameObject);
    }

    public void SetSwitch(SoundBank.NPCVoice switchId, GameObject soundEmitter)
    {
        if (DEBUG_ENABLED)
        {
            Debug.LogFormat("[AudioManager] SetSwitch({0}, {1}, {2})", "NPCVoice", switchId, soundEmitter.name);
        }

        SetSwitch(1078258576, (int)switchId, soundEmitter);
    }

    public void SetSwitch(SoundBank.Loke_voice switchId)
    {
        SetSwitch(switchId, gameObject);
    }

    public void SetSwitch(SoundBank.Loke_voice switchId, GameObject soundEmitter)
    {
        if (DEBUG_ENABLED)
        {
            Debug.LogFormat("[AudioManager] SetSwitch({0}, {1}, {2})", "Loke_voice", switchId, soundEmitter.name);
        }

        SetSwitch(-574666767, (int)switchId, soundEmitter);
    }

    /// <summary>
    /// Returns 0 for a null emitter and ignores the AKRESULT. The group id is passed to Wwise as
    /// given, not through ToUint, and the state comes back raw, not through ToInt as in GetState.
    /// </summary>
    public uint GetSwitch(uint switchGroupId, GameObject soundEmitter)
    {
        uint switchStateId = 0;

        if (soundEmitter == null)
        {
            return switchStateId;
        }

        AKRESULT ak_result = AkSoundEngine.GetSwitch(switchGroupId, soundEmitter, out switchStateId);

        return switchStateId;
    }

    public void SetGameParameter(SoundBank.GameParameter id, float value)
    {
        // A null game object sets the RTPC globally rather than on one emitter.
        AKRESULT ak_result = AkSoundEngine.SetRTPCValue(this.ToUint((int)id), value, null);
        if (DEBUG_ENABLED)
        {
            Debug.LogFormat("[AudioManager] SetGameParameter({0}, {1}) - AKRESULT: {2}", id.ToString(), value, ak_result);
        }
    }

    public void SetGameParameter(SoundBank.GameParameter id, float value, GameObject soundEmitter)
    {
        if (soundEmitter == null)
        {
            return;
        }

        AKRESULT ak_result = AkSoundEngine.SetRTPCValue(this.ToUint((int)id),
            value, soundEmitter);

        if (DEBUG_ENABLED)
        {
            Debug.LogFormat("[AudioManager] SetGameParameter({0}, {1}, {2}) - AKRESULT: {3}",
                id.ToString(), value, soundEmitter.name, ak_result);
        }
    }

    public void ResetGameParameter(SoundBank.GameParameter id, GameObject soundEmitter)
    {
        if (soundEmitter == null)
        {
            return;
        }

        // Resets the parameter on this emitter only, back to its default value.
        AKRESULT ak_result = AkSoundEngine.ResetRTPCValue(this.ToUint((int)id), soundEmitter);
    }

    /// <summary>
    /// States are global, so no emitter is involved and AudioMuted is not checked.
    /// </summary>
    private void SetState(int stateGroupId, int stateValue)
    {
        AKRESULT ak_result = AkSoundEngine.SetState(this.ToUint(stateGroupId), this.ToUint(stateValue));
    }

    public void SetState(SoundBank.Ambience state)
    {
        if (DEBUG_ENABLED)
        {
            Debug.LogFormat("[AudioManager] SetState({0}, {1})", "Ambience", state.ToString());
        }

        SetState(-2062071495, (int)state);
    }

    public void SetState(SoundBank.Music state)
    {
        if (DEBUG_ENABLED)
        {
            Debug.LogFormat("[AudioManager] SetState({0}, {1})", "Music", state.ToString());
        }

        SetState(1844459222, (int)state);
    }

    public void SetState(SoundBank.PlaySound state)
    {
        if (DEBUG_ENABLED)
        {
            Debug.LogFormat("[AudioManager] SetState({0}, {1})", "PlaySound", state.ToString());
        }

        SetState(-3174460, (int)state);
    }

    /// <summary>
    /// Converts the signed group id with ToUint and maps the result back with ToInt, so it compares
    /// directly with the signed constants used by SetState.
    /// </summary>
    public int GetState(int stateGroupId)
    {
        uint switchStateId = 0;
        AkSoundEngine.GetState(this.ToUint(stateGroupId), out switchStateId);
        return this.ToInt(switchStateId);
    }



    public void StopAllSoundsForGameObject(GameObject soundEmitter)
    {
        AkSoundEngine.StopAll(soundEmitter);

        if (DEBUG_ENABLED)
        {
            Debug.LogFormat("[AudioManager] StopAllSoundsForGameObject({0})", soundEmitter.name);
        }
    }

    public void StopAllSoundsGlobally()
    {
        AkSoundEngine.StopAll();
        if (DEBUG_ENABLED)
        {
            Debug.LogFormat("[AudioManager] StopAllSoundsGlobally()");
        }
    }

    public void TerminateWwise()
    {
        AkSoundEngine.Term();
        if (DEBUG_ENABLED)
        {
            Debug.LogFormat("[AudioManager] TerminateWwise()");
        }
    }

    /// <summary>
    /// Counterpart of WakeupWwise; the result is only logged.
    /// </summary>
    public void SuspendWwise()
    {
        AKRESULT AK_Result = AkSoundEngine.Suspend();
        if (DEBUG_ENABLED)
        {
            Debug.LogFormat("[AudioManager] SuspendWwise() - AKRESULT: {0}", AK_Result);
        }
    }

    public void WakeupWwise()
    {
        AKRESULT AK_Result = AkSoundEngine.WakeupFromSuspend();
        if (DEBUG_ENABLED)
        {
            Debug.LogFormat("[AudioManager] WakeupWwise() - AKRESULT: {0}", AK_Result);
        }
    }

    /// <summary>
    /// Adds 2^31 with int wraparound, flipping the top bit: 0 becomes 2147483648 and -1 becomes
    /// 2147483647, so this is not a plain bit reinterpretation of the int.
    /// </summary>
    private uint ToUint(int i)
    {
        return (uint)(i - int.MinValue);
    }

    /// <summary>
    /// Inverse of ToUint: uint plus int is computed as long, so 2147483648 maps back to 0 and 0
    /// maps to int.MinValue.
    /// </summary>
    private int ToInt(uint ui)
    {
        return (int)(ui + int.MinValue);
    }

    /// <summary>
    /// Cookie passed to PostEvent so the end-of-event callback knows which event and emitter it
    /// belongs to.
    /// </summary>
    private class TriggerEventData
    {
        public SoundBank.Event eventId;
        public GameObject soundEmitter;

        public TriggerEventData(SoundBank.Event eventId, GameObject soundEmitter)
        {
            this.eventId = eventId;
            this.soundEmitter = soundEmitter;
        }
    }
    #endregion

    #region Private Methods
    private void HandleWwiseCallback(object eventCookie, AkCallbackType eventType, object eventInfo)
    {
        // TriggerEvent is the only caller of PostEvent in this class, so the cookie here is the
        // TriggerEventData it created.
        TriggerEventData triggerData = eventCookie as TriggerEventData;

        // Only end-of-event callbacks raise OnEventFinished; other callback types are ignored.
        if (eventType == AkCallbackType.AK_EndOfEvent)
        {
            if (OnEventFinished != null)
            {
                OnEventFinished(triggerData.eventId, triggerData.soundEmitter);
            }
        }
    }
    #endregion
}
