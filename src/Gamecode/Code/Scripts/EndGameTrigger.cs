/*
 * Runs the ending once, when the Player-tagged object enters this trigger. Movement is disabled
 * and only the letterbox is shown. After DelayBeforeTitle seconds the end panel fades in, and
 * after a further DelayBeforeCredits seconds the credits flag is set and the menu fades out.
 */
using System.Collections;
using UnityEngine;

public class EndGameTrigger : MonoBehaviour
{
    [Header("Delays")]
    [Range(0, 10)]
    public float DelayBeforeTitle = 3.0f;
    [Range(0, 20)]
    public float DelayBeforeCredits = 8.0f;

    [Header("Visual Settings")]
    public Color FadeOutColor; 
    [Range(0, 3)]
    public float EndTitleFadeInDuration = 2.0f;
    [Range(0, 1)]
    public float EndSpriteAlphaValue = 0.5f;

    /// <summary>
    /// Set before the coroutine starts, so later trigger entries cannot start the sequence again.
    /// </summary>
    bool hasBeenTriggered = false;

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.gameObject.tag.Equals("Player") && !hasBeenTriggered)
        {
            hasBeenTriggered = true;

            StartCoroutine(EndGameSequence());
        }
    }

    IEnumerator EndGameSequence()
    {
        Singleton<PlayerController>.Instance.SetMovementIsDisabled(true);
        Singleton<SpeechCanvas>.Instance.OnlyEnableLetterBox();

        // WaitForSecondsRealtime ignores Time.timeScale, so the delays still run while game time
        // is paused or slowed.
        yield return new WaitForSecondsRealtime(DelayBeforeTitle);
        DisplayEndTitle();

        yield return new WaitForSecondsRealtime(DelayBeforeCredits);
        FadeToCredits();
    }

    void DisplayEndTitle()
    {
        Singleton<TouchPanelController>.Instance.ActivateEndGamePanel(EndTitleFadeInDuration, EndSpriteAlphaValue);
    }

    void FadeToCredits()
    {
        Singleton<GameController>.Instance.GameOverCredits = true;
        Singleton<FadeEffectController>.Instance.FadeOutMenu(FadeOutColor);
    } 
}
