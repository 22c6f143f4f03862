/*
 * Static event bus: one multicast delegate per GameEvent, indexed by its integer value. Subscribe
 * and Unsubscribe combine handlers into that slot, and TriggerEvent invokes all of them. Reset
 * drops every slot not marked permanent. Unity calls Initialize automatically at load.
 */
using UnityEngine;

public class EventController {
	private static readonly bool DEBUG = false;

	public delegate void Event (GameEventArgs args);
	private static Event[] eventList;
	private static bool[] eventPermanent;

    [RuntimeInitializeOnLoadMethod]
    public static void Initialize()
    {
		if (DEBUG)
			Debug.Log ("[EventController] Initialize");

        // Every GameEvent value must be below 22, or indexing throws.
        eventList = new Event[22];
		eventPermanent = new bool[22];

	    // These two slots survive Reset, which GameController calls before changing scenes.
	    MakeEventPermanent (GameEvent.GameStateChanged);
	    MakeEventPermanent (GameEvent.LanguageUpdated);

		Reset ();
	}	    

	public static void Reset () {
		if (DEBUG) Log ("Reset");

		for (int i = 0; i < eventList.Length; ++i) {
			if (!eventPermanent [i]) {
				eventList [i] = null;
			}
		}
	}

	public static void MakeEventPermanent (GameEvent e) {
		if (DEBUG) Log (e.ToString () + " Made Permanent");

		eventPermanent [(int)e] = true;
	}

	public static void TriggerEvent (GameEvent type, GameEventArgs args) {
		// With no subscribers, triggering an event does nothing.
		if (eventList [(int)type] != null) {
			if (DEBUG) Log (type.ToString () + " Triggered");
			eventList [(int)type] (args);
		} 
		else if (DEBUG) Log (type.ToString () + " Triggered (No one is subscribed)");
	}

	public static void Subscribe (GameEvent gameEvent, Event function) {
		if (DEBUG) LogFormat ("{1} Subscribed to {0}", gameEvent.ToString (), function.Target.GetType ().ToString ());

		// Adding to a null slot creates the delegate. A handler subscribed twice runs twice.
		eventList [(int)gameEvent] += function;
	}

	public static void Unsubscribe (GameEvent gameEvent, Event function) {
		if (DEBUG) LogFormat ("{1} Unsubscribed to {0}", gameEvent.ToString (), function.Target.GetType ().ToString ());

		eventList [(int)gameEvent] -= function;
	}

	static void Log (string message) {
		Debug.Log (string.Format ("[EventController] {0}", message));
	}

	static void LogFormat (string message, params object[] args) {
		Debug.LogFormat (string.Format ("[EventController] {0}", message), args);
	}
}
