/*
 * A button for one encounter action: SetAction stores the action and shows its display name, and a
 * click hands that same action to the encounter panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyEncounterActionController : MonoBehaviour
{
    [SerializeField] Text keyActionText;
    
    protected EncounterAction myAction;
    protected PlayerStats.ActionType actionType = PlayerStats.ActionType.None;

    public void SetAction(EncounterAction encounterAction)
    {
        myAction = encounterAction;
        actionType = encounterAction.ActionType;
        keyActionText.text = encounterAction.getDisplayname();
    }

    public void OnClickAction()
    {
        Singleton<EncounterPanelController>.Instance.StartEncounterAction(myAction);
    }
}
