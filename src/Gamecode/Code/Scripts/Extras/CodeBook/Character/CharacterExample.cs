/*
 * A MonoBehaviour that logs the data of a linked ScriptableObjectExample on Start. It subscribes
 * three handlers to the EventTypes singleton's custom delegate, Action and EventHandler events,
 * and each handler logs the name and result it receives. All three are unsubscribed again in
 * OnDestroy.
 */
using UnityEngine;

public class CharacterExample : MonoBehaviour
{
    //Read Only: Interface

    [SerializeField]
    [Tooltip("ScriptableObect data instance")]
    ScriptableObjectExample data;
    
    private void Start()
    {
        //Getting Data from a scriptable object.
        data.PrintData();
        // EventTypes.Instance is only assigned in that object's Awake, so it must have woken
        // before this Start runs.
        StartListeners();
    }

    private void StartListeners()
    {
        EventTypes.Instance.OnMyCustomDelegateEventTriggered += OnCustomDelegateEventTriggered;
        EventTypes.Instance.OnMyActionTriggered += OnActionTriggered;
        EventTypes.Instance.OnMyEventHandlerTriggered += OnEventHandlerTriggered;
    }

    private void OnDestroy()
    {
        StopListeners();
    }

    /// <summary>
    /// Removing the same method groups detaches these handlers, so the singleton stops calling into
    /// this destroyed object.
    /// </summary>
    private void StopListeners()
    {
        EventTypes.Instance.OnMyCustomDelegateEventTriggered -= OnCustomDelegateEventTriggered;
        EventTypes.Instance.OnMyActionTriggered -= OnActionTriggered;
        EventTypes.Instance.OnMyEventHandlerTriggered -= OnEventHandlerTriggered;
    }

    private void OnCustomDelegateEventTriggered(string name, bool result)
    {
        Debug.Log("Custom delegate event triggered with name: " + name + " and result: " + result);
    }

    private void OnActionTriggered(string name, bool result)
    {
        Debug.Log("Action triggered with name: " + name + " and result: " + result);
    }

    private void OnEventHandlerTriggered(object sender, EventTypes.EventHandlerArgs args)
    {
        Debug.Log("EventHandler triggered by + " + sender + " with name: " + args.Name + " and result: " + args.Result);
    }
}
