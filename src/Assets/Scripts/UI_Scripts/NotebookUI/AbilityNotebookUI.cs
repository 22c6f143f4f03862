/*
 * Colors an ability's name and its strong and precise attack lines in the notebook. Awake applies
 * the lock color, and UpdateAttributes switches each line to the unlock color once the player's
 * level reaches its required level. Colors only ever move to unlocked here, and the name follows
 * the strong attack's requirement.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilityNotebookUI : MonoBehaviour
{
    [SerializeField] private Text name;
    [SerializeField] private Text strongAttack;
    [SerializeField] private Text preciseAttack;

    [SerializeField] private PlayerStats.ActionType type;

    [SerializeField] private int requiredLevelStrongAttack;
    [SerializeField] private int requiredLevelPreciseAttack;

    private Color lockColor = new Color(255, 73, 73);
    private Color unlockColor = new Color(255, 0, 0);
   
    void Awake()
    {
        // If the parse fails, the texts keep their editor colors.
        if(ColorUtility.TryParseHtmlString("#FF9F9FFF", out lockColor))
        {
            name.color = lockColor;
            strongAttack.color = lockColor;
            preciseAttack.color = lockColor;
        }
    }

    public void UpdateAttributes()
    {
        if (ColorUtility.TryParseHtmlString("#FF0000FF", out unlockColor))
        {
            // The comparison is >=, so a required level of 0 unlocks at any level of zero or
            // above.
            if (Player.Instance.MyPlayerStats.Level >= requiredLevelStrongAttack)
            {
                name.color = unlockColor;
                strongAttack.color = unlockColor;
            }
            if(Player.Instance.MyPlayerStats.Level >= requiredLevelPreciseAttack)
            {
                preciseAttack.color = unlockColor;
            }
        }
    }
}
