/*
 * Commits the win panel's level-up choices to the saved game state before moving to the next
 * level.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameWinPanelController : Singleton<GameWinPanelController>
{
    [SerializeField] private Button nextLevelButton; 

    public override void Initialize(GameStateChanged_Args state_args)
    {
        Singleton<LevelUpController>.Instance.Initialize(state_args);
    }
    public void NextLevel()
    {
        //go through each stat and save bonuses
        for (int i = 0; i < Player.Instance.MyPlayerStats.PlayerAttributes.Count; i++)
        {
            // Attributes are matched by index, so the saved list must have the same order and be
            // at least as long as the player's. Example: a saved 10 plus a temporary 2 becomes 12,
            // and the temporary part goes back to 0.
            GameController.CurrentGameState.playerStats.PlayerAttributes[i].attributeValue += Player.Instance.MyPlayerStats.PlayerAttributes[i].temporaryAttributeValueIncrease;
            Player.Instance.MyPlayerStats.PlayerAttributes[i].temporaryAttributeValueIncrease = 0;
        }
        //save experience points
        Player.Instance.MyPlayerStats.ExperiencePoints = Singleton<LevelUpController>.Instance.GetRemainingPoints();
        // Unspent points have just been saved as experience; for example, 5 earned with 3
        // allocated leaves 2.
        Singleton<GameController>.Instance.NextLevel();
    }
}
