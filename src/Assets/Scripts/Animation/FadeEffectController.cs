/*
 * Drives a full-screen Image's alpha to fade the view to or from a colour and, when asked, loads
 * the next level or the main menu once the screen is fully covered. Each public fade starts a
 * coroutine. Fade and FadeMenu share the same timing loop and differ only in what they do at the
 * end. latestColor carries the colour of the last fade-out, so the next fade-in uncovers the
 * screen from that same colour.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FadeEffectController : Singleton<FadeEffectController>
{
	[SerializeField, Range(0,2)]
	float FadeInDelay;

	[Header("References")]
	[SerializeField]
	Image FadeImage;

	[Header("Color settings")]
	public Color GameStartFadeColor = Color.black;
	public Color StandardFadeColor = Color.white;
	public Color GameOverFadeColor = Color.black;
	/// <summary>
	/// Colour the next FadeIn uses. It starts as GameStartFadeColor, is set by FadeOut and
	/// FadeOutMenu, and falls back to StandardFadeColor after any Fade that ends without loading a
	/// level.
	/// </summary>
	Color latestColor;

	[Header("Settings")]
	[SerializeField, Range(0.1f, 4)]
	float FadeDuration = 2;

    protected override void AwakeExtended()
    {
		latestColor = GameStartFadeColor;
    }
    public override void Initialize(GameStateChanged_Args state_args)
    {
		// Every initialization uncovers the screen, using whatever colour the last fade-out left
		// in latestColor.
		FadeIn();
	}

	public float GetFadeDuration()
    {
		return FadeDuration;
    }

	public float GetFadeDelay()
    {
		return FadeInDelay;
    }

	public void FadeInForGameOver()
    {
		StartCoroutine(Fade(GameOverFadeColor, 1, 0, FadeDuration, FadeInDelay));
	}

	public void FadeOutForGameOver()
	{
		// Covers the screen with no delay and loads no level, so when it completes it resets
		// latestColor to StandardFadeColor.
		StartCoroutine(Fade(GameOverFadeColor, 0, 1, FadeDuration, 0, false));
	}

	/// <summary>
	/// Fades in. If nextLevel is true the next level is loaded when the fade has finished.
	/// </summary>
	/// <param name="nextLevel">whether to load the next level after the fade</param>
	public void FadeIn(bool nextLevel = false)
    {
		StartCoroutine(Fade(latestColor, 1, 0, FadeDuration, FadeInDelay, nextLevel));
	}

	/// <summary>
	/// Standard fade out functionality
	/// </summary>
	/// <param name="col">fade color</param>
	/// <param name="nextLevel">whether to load the next level after the fade</param>
	public void FadeOut(Color col, bool nextLevel = true)
    {
		latestColor = col;
		StartCoroutine(Fade(col, 0, 1, FadeDuration, 0, nextLevel));
	}

    public void FadeOutMenu(Color col)
    {
        latestColor = col;
        StartCoroutine(FadeMenu(col, 0, 1, FadeDuration, 0, true));
    }

    /// <summary>
    /// Alpha progress uses Time.unscaledDeltaTime, so the fade keeps running while Time.timeScale
    /// is 0; the initial delay is a WaitForSeconds, so it is measured in scaled time. Example: a
    /// duration of 2 at 60 fps adds about 0.0083 to t per frame and reaches 1 after about 120
    /// frames.
    /// </summary>
    IEnumerator Fade(Color col, float startAlpha, float targetAlpha, float duration, float delay, bool nextLevel = false)
	{

		// The start alpha is applied before the delay, so the screen jumps to its starting state
		// immediately.
		col.a = startAlpha;
		FadeImage.color = col;

		float t = 0.0f;
		float curAlpha = startAlpha;

		yield return new WaitForSeconds(delay);
		while (t < 1.0f)
		{
			t += Time.unscaledDeltaTime / duration;
			curAlpha = Mathf.Lerp(startAlpha, targetAlpha, t);
			col.a = curAlpha;
			FadeImage.color = col;
			yield return null;
		}
		// Mathf.Lerp clamps t, but this assignment still guarantees the exact target alpha after
		// the last frame.
		col.a = targetAlpha;
		FadeImage.color = col;

		if (nextLevel)
        {
			// The end-game panel is hidden before the level changes.
			Singleton<TouchPanelController>.Instance.DisableEndGamePanel();

			Singleton<GameController>.Instance.NextLevel();
		} else
        {
			latestColor = StandardFadeColor;
        }
	}


	/// <summary>
	/// Uses the same timing as Fade, but completion opens the main menu, and latestColor is left as
	/// FadeOutMenu set it whether or not anything loads.
	/// </summary>
	IEnumerator FadeMenu(Color col, float startAlpha, float targetAlpha, float duration, float delay, bool nextLevel = false)
	{

		col.a = startAlpha;
		FadeImage.color = col;

		float t = 0.0f;
		float curAlpha = startAlpha;

		yield return new WaitForSeconds(delay);
		while (t < 1.0f)
		{
			t += Time.unscaledDeltaTime / duration;
			curAlpha = Mathf.Lerp(startAlpha, targetAlpha, t);
			col.a = curAlpha;
			FadeImage.color = col;
			yield return null;
		}

        col.a = targetAlpha;
        FadeImage.color = col;

        if (nextLevel)
        {
            Singleton<TouchPanelController>.Instance.DisableEndGamePanel();

            Singleton<GameController>.Instance.MainMenu();
           
        }
    }
}
