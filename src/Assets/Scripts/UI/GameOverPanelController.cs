/*
 * Shows the game-over panel and lets the player return to the menu or retry. It keeps the state
 * arguments it was initialized with, so a retry can rebuild the player from them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanelController : Singleton<GameOverPanelController>
{
    GameEventArgs state_args;
    [SerializeField] CanvasGroup fadeInCanvasGroup;
    float fadeDuration = 1.0f;

    public override void Initialize(GameStateChanged_Args state_args)
    {
        // Stored so Continue can pass the same arguments with the LevelRestart event.
        this.state_args = state_args;
        Singleton<LevelUpController>.Instance.Initialize(state_args);
    }

    public void TriggerFadeIn()
    {
        StartCoroutine(FadeIn());
    }

    /// <summary>
    /// Input stays blocked until the canvas group is fully opaque. Alpha climbs from 0 over
    /// fadeDuration seconds of scaled time, so it is half opaque after 0.5 s.
    /// </summary>
    private IEnumerator FadeIn()
    {
        fadeInCanvasGroup.interactable = false;
        float t = 0.0f;
            float startAlpha = fadeInCanvasGroup.alpha;

            while (t < fadeDuration)
            {
                t += Time.deltaTime;

                 fadeInCanvasGroup.alpha = Mathf.Lerp(0, 1, t / fadeDuration);

                 yield return null;
            }

        fadeInCanvasGroup.alpha = 1;

        fadeInCanvasGroup.interactable = true;
    }
    
    public void MainMenu()
    {
        Singleton<GameController>.Instance.MainMenu();
    }

    public void Continue()
    {
        /// Pass the state_args back so that the Player, and PlayerStats can rebuild themselves
        EventController.TriggerEvent(GameEvent.LevelRestart, state_args);

        // The restart event has already gone out before the state changes and Continue runs, so
        // listeners rebuild first.
        GameController.CurrentGameState.newState = GameState.Menu;
        Singleton<GameController>.Instance.Continue();
    }  
}
