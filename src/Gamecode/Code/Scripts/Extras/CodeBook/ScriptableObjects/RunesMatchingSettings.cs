/*
 * An asset holding eight rune sprites; GetRuneSprite maps each of the four encounter action types
 * to one of the first four sprites.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RunesMatchingSetting", menuName = "Settings/RunesMatchingSettings", order = 1)]
public class RunesMatchingSettings : ScriptableObject
{
    [Header("Rune Images")]
    public Sprite RuneSprite1;
    public Sprite RuneSprite2;
    public Sprite RuneSprite3;
    public Sprite RuneSprite4;
    public Sprite RuneSprite5;
    public Sprite RuneSprite6;
    public Sprite RuneSprite7;
    public Sprite RuneSprite8;

    public Sprite GetRuneSprite(PlayerStats.ActionType actionType)
    {
        switch (actionType)
        {
            case PlayerStats.ActionType.Befriend:
                return RuneSprite1;
            case PlayerStats.ActionType.Intimidate:
                return RuneSprite2;
            case PlayerStats.ActionType.Reason:
                return RuneSprite3;
            case PlayerStats.ActionType.Trick:
                return RuneSprite4;
            // Any other action type logs a message and returns null, so callers get no sprite for
            // it.
            default:
                Debug.Log("WRONG ACTION TYPE FOR RUNES");
                return null;
        }
    }
    
}
