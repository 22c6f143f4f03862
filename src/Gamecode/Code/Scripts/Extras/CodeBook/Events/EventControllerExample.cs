using UnityEngine;

public class EventControllerExample : MonoBehaviour
{
    private void Start()
    {
        EventController.Subscribe(GameEvent.OpenDoor, OpenedDoor); //Add a listener for the OpenDoor event.

        OpenDoor_EventArgs args = new OpenDoor_EventArgs();

        // A null Door is acceptable here because the listener reads only OpenAmount.
        args.Door = null;
        args.OpenAmount = 0.99f;

        EventController.TriggerEvent(GameEvent.OpenDoor, args); //Invoke all the delegates that are subscribing to the OpenDoor event.
        // After Unsubscribe, the second TriggerEvent no longer reaches OpenedDoor, so the amount
        // prints once.
        EventController.Unsubscribe(GameEvent.OpenDoor, OpenedDoor); //Remove a listener

        EventController.TriggerEvent(GameEvent.OpenDoor, args); //Invoke all the delegates that are subscribing to the OpenDoor event.
    }

    //Listener for the OpenDoor Event.
    void OpenedDoor(GameEventArgs args)
    {
        // The as cast gives null for any other argument type.
        OpenDoor_EventArgs doorArgs = args as OpenDoor_EventArgs; //Get the Event Args as the type used for the event.
        
        print(doorArgs.OpenAmount);
    }
}
