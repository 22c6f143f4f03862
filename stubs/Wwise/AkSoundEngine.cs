// Stand-in for the Wwise sound engine's C# API (not Audiokinetic's code): no sound is made; the engine keeps
// what it is told (banks, posted events and triggers, states, switches, RTPC values), answers GetState/GetSwitch
// from that, prints one line per call ("Wwise: ...") and delivers AK_EndOfEvent at once (events have no length).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public enum AKRESULT
{
	AK_Success = 1
}

public enum AkCallbackType
{
	AK_EndOfEvent = 0x0001
}

public static class AkCallbackManager
{
	public delegate void EventCallback(object in_cookie, AkCallbackType in_type, object in_info);
}

public static class AkSoundEngine
{
	public const int AK_DEFAULT_POOL_ID = -1;

	/// <summary>Optional, set by the host: gives a readable name for an event/group/state/RTPC id in the printed lines.</summary>
	public static Func<uint, string> Names;

	static readonly Dictionary<string, uint> banks = new Dictionary<string, uint>();
	static readonly List<(uint eventId, GameObject gameObject, uint playingId)> postedEvents = new List<(uint, GameObject, uint)>();
	static readonly List<(string trigger, GameObject gameObject)> postedTriggers = new List<(string, GameObject)>();
	static readonly Dictionary<uint, uint> states = new Dictionary<uint, uint>();
	static readonly Dictionary<(GameObject gameObject, uint group), uint> switches = new Dictionary<(GameObject, uint), uint>();
	static readonly Dictionary<uint, float> rtpcValues = new Dictionary<uint, float>();
	static readonly Dictionary<(GameObject gameObject, uint rtpc), float> objectRtpcValues = new Dictionary<(GameObject, uint), float>();
	static uint nextPlayingId = 1;

	public static IReadOnlyDictionary<string, uint> Banks => banks;
	public static IReadOnlyList<(uint eventId, GameObject gameObject, uint playingId)> PostedEvents => postedEvents;
	public static IReadOnlyDictionary<uint, uint> States => states;
	public static IReadOnlyDictionary<(GameObject gameObject, uint group), uint> Switches => switches;
	public static IReadOnlyDictionary<uint, float> RTPCValues => rtpcValues;
	public static bool Suspended { get; private set; }
	public static bool Terminated { get; private set; }

	/// <summary>Forgets everything the engine was told (Names stays).</summary>
	public static void Reset()
	{
		banks.Clear();
		postedEvents.Clear();
		postedTriggers.Clear();
		states.Clear();
		switches.Clear();
		rtpcValues.Clear();
		objectRtpcValues.Clear();
		nextPlayingId = 1;
		Suspended = false;
		Terminated = false;
	}

	public static AKRESULT LoadBank(string in_pszString, int in_memPoolId, out uint out_bankID)
	{
		// Wwise ids are the 32-bit FNV-1 hash of the lower-cased name
		uint hash = 2166136261;
		// Always returns AK_Success and reads no bank file; the id comes only from the name,
		// whereas Wwise reports an error when the bank cannot be loaded.
		foreach (char c in in_pszString.ToLowerInvariant())
		{
			hash = unchecked(hash * 16777619) ^ (byte)c;
		}
		out_bankID = hash;
		banks[in_pszString] = hash;
		Log("LoadBank " + in_pszString + " (" + hash + ")");
		return AKRESULT.AK_Success;
	}

	public static uint PostEvent(uint in_eventID, GameObject in_gameObjectID, uint in_uFlags, AkCallbackManager.EventCallback in_pfnCallback, object in_pCookie)
	{
		uint playingId = nextPlayingId++;
		postedEvents.Add((in_eventID, in_gameObjectID, playingId));
		Log("PostEvent " + Name(in_eventID) + " on " + On(in_gameObjectID));
		// The end-of-event callback runs inside PostEvent with null info, before the playing id is
		// returned; Wwise delivers it later, once the event has finished, with an info object.
		if (in_pfnCallback != null && (in_uFlags & (uint)AkCallbackType.AK_EndOfEvent) != 0)
		{
			in_pfnCallback(in_pCookie, AkCallbackType.AK_EndOfEvent, null);
		}
		return playingId;
	}

	public static AKRESULT PostTrigger(string in_pszTrigger, GameObject in_gameObjectID)
	{
		postedTriggers.Add((in_pszTrigger, in_gameObjectID));
		Log("PostTrigger " + in_pszTrigger + " on " + On(in_gameObjectID));
		return AKRESULT.AK_Success;
	}

	public static AKRESULT SetSwitch(uint in_switchGroup, uint in_switchState, GameObject in_gameObjectID)
	{
		switches[(in_gameObjectID, in_switchGroup)] = in_switchState;
		Log("SetSwitch " + Name(in_switchGroup) + " = " + Name(in_switchState) + " on " + On(in_gameObjectID));
		return AKRESULT.AK_Success;
	}

	public static AKRESULT GetSwitch(uint in_switchGroup, GameObject in_gameObjectID, out uint out_rSwitchState)
	{
		switches.TryGetValue((in_gameObjectID, in_switchGroup), out out_rSwitchState);
		Log("GetSwitch " + Name(in_switchGroup) + " on " + On(in_gameObjectID) + " is " + Name(out_rSwitchState));
		return AKRESULT.AK_Success;
	}

	/// <summary>A null game object sets the global value.</summary>
	public static AKRESULT SetRTPCValue(uint in_rtpcID, float in_value, GameObject in_gameObjectID)
	{
		if ((object)in_gameObjectID == null)
		{
			rtpcValues[in_rtpcID] = in_value;
		}
		else
		{
			objectRtpcValues[(in_gameObjectID, in_rtpcID)] = in_value;
		}
		Log("SetRTPCValue " + Name(in_rtpcID) + " = " + in_value.ToString(CultureInfo.InvariantCulture) + " on " + On(in_gameObjectID));
		return AKRESULT.AK_Success;
	}

	public static AKRESULT ResetRTPCValue(uint in_rtpcID, GameObject in_gameObjectID)
	{
		if ((object)in_gameObjectID == null)
		{
			rtpcValues.Remove(in_rtpcID);
		}
		else
		{
			objectRtpcValues.Remove((in_gameObjectID, in_rtpcID));
		}
		Log("ResetRTPCValue " + Name(in_rtpcID) + " on " + On(in_gameObjectID));
		return AKRESULT.AK_Success;
	}

	public static AKRESULT SetState(uint in_stateGroup, uint in_state)
	{
		states[in_stateGroup] = in_state;
		Log("SetState " + Name(in_stateGroup) + " = " + Name(in_state));
		return AKRESULT.AK_Success;
	}

	public static AKRESULT GetState(uint in_stateGroup, out uint out_rState)
	{
		states.TryGetValue(in_stateGroup, out out_rState);
		Log("GetState " + Name(in_stateGroup) + " is " + Name(out_rState));
		return AKRESULT.AK_Success;
	}

	public static void StopAll()
	{
		// Only prints: PostedEvents keeps its entries and nothing else changes, unlike Wwise,
		// which stops the playing events.
		Log("StopAll");
	}

	public static void StopAll(GameObject in_gameObjectID)
	{
		Log("StopAll on " + On(in_gameObjectID));
	}

	public static void Term()
	{
		// Only sets Terminated, so later calls still record and succeed here, whereas Wwise shuts
		// its engine down.
		Terminated = true;
		Log("Term");
	}

	public static AKRESULT Suspend()
	{
		Suspended = true;
		Log("Suspend");
		return AKRESULT.AK_Success;
	}

	public static AKRESULT WakeupFromSuspend()
	{
		Suspended = false;
		Log("WakeupFromSuspend");
		return AKRESULT.AK_Success;
	}

	static string Name(uint id)
	{
		return Names?.Invoke(id) ?? id.ToString(CultureInfo.InvariantCulture);
	}

	static string On(GameObject go)
	{
		return (object)go == null ? "global" : go.name;
	}

	static void Log(string line)
	{
		Console.WriteLine("Wwise: " + line);
	}
}
