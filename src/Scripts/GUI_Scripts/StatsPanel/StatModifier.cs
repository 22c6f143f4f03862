/*
 * One row of the level-up screen, bound to an Attribute through SetAttribute, which must run
 * before AddPoint or RemovePoint. Points are staged in temporaryAttributeValueIncrease and counted
 * in LevelUpController.currentStatPointsAllocated. The row shows the base value plus the staged
 * points, in red while any are staged.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatModifier : MonoBehaviour
{
    private Attribute modifiedAttribute;

    public Text statValueText;
    [SerializeField]
    private Text statNameText;

    void Start () {
    }

    /// <summary>
    /// Shows the base value only; staged points appear after the next add or remove.
    /// </summary>
    public void SetAttribute(Attribute attribute) {
        modifiedAttribute = attribute;
        statNameText.text = attribute.LinkedActionType.ToString();
        statValueText.text = attribute.attributeValue.ToString();
    }

    /// <summary>
    /// With attributeValue 3 and nothing staged, one add shows 4 in red and raises the allocated
    /// count by 1. UpdateLevelUpUI runs even when the controller refuses the point.
    /// </summary>
    public void AddPoint() {
        if(Singleton<LevelUpController>.Instance.CanAddPoint()) {
            modifiedAttribute.temporaryAttributeValueIncrease++;
            Singleton<LevelUpController>.Instance.currentStatPointsAllocated++;
            statValueText.text = (modifiedAttribute.attributeValue + modifiedAttribute.temporaryAttributeValueIncrease).ToString();
            if(modifiedAttribute.temporaryAttributeValueIncrease != 0) {
                statValueText.color = Color.red;
            }
        }
        Singleton<LevelUpController>.Instance.UpdateLevelUpUI();
    }

    public void RemovePoint() {
        // Removes only points staged on this row, so a row with nothing staged ignores removal
        // even when the controller would allow it.
        if(Singleton<LevelUpController>.Instance.CanRemovePoint() && modifiedAttribute.temporaryAttributeValueIncrease != 0) {
            modifiedAttribute.temporaryAttributeValueIncrease--;
            Singleton<LevelUpController>.Instance.currentStatPointsAllocated--;
            statValueText.text = (modifiedAttribute.attributeValue + modifiedAttribute.temporaryAttributeValueIncrease).ToString();
            if (modifiedAttribute.temporaryAttributeValueIncrease == 0) {
                statValueText.color = Color.black;
            }
        }
        Singleton<LevelUpController>.Instance.UpdateLevelUpUI();
    }
}
