/*
 * Colors a Text label to show whether a stat entry is unlocked. Awake sets it to the lock color.
 * Each UpdateAttributes call scans the player's encounter actions and switches the label to the
 * unlock color if any of them matches this entry's configured action type or encounter option.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class SetActionType : MonoBehaviour {

    [SerializeField]
    private Text txt;
    [SerializeField]
    private PlayerStats.ActionType actionType;
    [SerializeField]
    private PlayerStats.EncounterOption encounterOption;

    private Color lockColor = new Color(255, 73, 73);
    private Color unlockColor = new Color(255, 0, 0);

    private List<EncounterAction> actions;

    void Awake () {
        // Replaces any serialized reference with the Text on this same object; lockColor is
        // overwritten only when the string parses.
        txt = GetComponent<Text>();
        if (ColorUtility.TryParseHtmlString("#FF9F9FFF", out lockColor)) {
            txt.color = lockColor;
        }
    }

    public void UpdateAttributes () {
        actions = new List<EncounterAction>();
        actions = Player.Instance.MyPlayerStats.EncounterActions;

        foreach (EncounterAction item in actions) {
            // A field set to None takes no part in matching, so an entry with actionType None and
            // an option set matches only on encounter option.
            if((item.ActionType == actionType 
                && actionType != PlayerStats.ActionType.None) 
                || (item.EncounterOpt == encounterOption 
                    && encounterOption != PlayerStats.EncounterOption.None)) {
                if(ColorUtility.TryParseHtmlString("#FF0000FF", out unlockColor)) {
                    txt.color = unlockColor;
                }
            }
        }
    }
}
