/*
 * Shows experience and level from the player's stats and refreshes every SetActionType label in
 * Types. The XP target starts at 100 and grows by 100 for each level gained.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsPanel : MonoBehaviour
{
    // Encounter Statistics variables
    private int requiredExp = 100;
    [Header("Experience Variables")]
    private int experience = 0;
    [SerializeField]
    private Text expText;
    private int level = 1;
    [SerializeField]
    private Text levelText;
    [SerializeField]
    private SetActionType[] Types;

    // Attributes
    [Header("Attribute Variables")]
    private GameObject attributes;

    public void UpdateStats () {

        // Level and target change only when XP changes. Going from level 1 to 3 raises requiredExp
        // from 100 to 300.
        if(experience != Player.Instance.MyPlayerStats.ExperiencePoints) {
            experience = Player.Instance.MyPlayerStats.ExperiencePoints;

            if (level < Player.Instance.MyPlayerStats.Level) {
                requiredExp += 100 * (Player.Instance.MyPlayerStats.Level - level);
            }

            level = Player.Instance.MyPlayerStats.Level;
        }

        expText.text = "XP.: " + experience + " / " + requiredExp;
        levelText.text = "Level.: " + level;

        // Labels refresh on every call, even when XP has not changed.
        foreach (SetActionType item in Types) {
            item.UpdateAttributes();
        }
    }
}
