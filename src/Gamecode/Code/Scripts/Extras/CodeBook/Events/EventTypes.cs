/*
 * Provides a scene singleton that exposes three kinds of event: a custom delegate, an
 * Action<string, bool> and an EventHandler with EventHandlerArgs. Update fires all three once,
 * with test data, after two seconds of accumulated frame time.
 */
using System;
using UnityEngine;

public class EventTypes : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; if several EventTypes exist, the last one to wake overwrites it.
    /// </summary>
    public static EventTypes Instance;

    #region Events
    public class EventHandlerArgs : EventArgs
    {
        public string Name { get; set; }
        public bool Result { get; set; }
    }
    #endregion

    #region CustomDelegates
    public delegate void MyDelegate(string name, bool result);

    public event MyDelegate OnMyCustomDelegateEventTriggered;
    #endregion

    #region Actions
    public event Action<string, bool> OnMyActionTriggered;
    #endregion

    #region EventHandler
    public event EventHandler<EventHandlerArgs> OnMyEventHandlerTriggered;
    #endregion

    //Testing
    bool eventsTriggered = false;
    float timeElapsed = 0;
    float triggerTimeStamp = 2.0f;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        timeElapsed += Time.deltaTime;

        // eventsTriggered makes this fire only once; timeElapsed keeps growing afterwards but is
        // no longer acted on.
        if (timeElapsed >= triggerTimeStamp && !eventsTriggered)
        {
            TriggerEvents();
            eventsTriggered = true;
        }
    }

    private void TriggerEvents()
    {
        //Test data
        string name = "Test Name";
        bool result = true;

        //Triggering the custom delegate.
        if (OnMyCustomDelegateEventTriggered != null) OnMyCustomDelegateEventTriggered(name, result);

        //Triggering the action..
        if (OnMyActionTriggered != null) OnMyActionTriggered(name, result);

        //Triggering the event handler.
        EventHandlerArgs args = new EventHandlerArgs();
        args.Name = name;
        args.Result = result;

        // As with the two calls above, the null check skips an event with no subscribers, since
        // invoking a null delegate throws.
        if (OnMyEventHandlerTriggered != null) OnMyEventHandlerTriggered(this, args);
    }
}
