/*
 * Runs the main menu by sliding one notebook RectTransform between anchored positions for the main
 * page, the settings, the credits and MenuEndPosition. Each button handler plays a sound, sets
 * which CanvasGroup accepts input and starts a PlayPressedAnimation coroutine; game actions go to
 * GameController, audio to AudioManager and language changes to LocalizationController. When
 * GameController reports GameOverCredits in Awake, the menu goes straight to credits that cannot
 * be skipped and then back to the main page.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
    [Header("References")]
    [SerializeField] RectTransform NotebookObject = null;
    [SerializeField] CanvasGroup MainButtons = null;
    [SerializeField] CanvasGroup SettingsButtons = null;
    [SerializeField] Button TestEncounterButton = null;
    [SerializeField] Button continueButton = null;
    [SerializeField] Button IntroTextButton = null;
    [SerializeField] GameObject MainPanel = null;
    [SerializeField] GameObject SettingsPanel = null;
    [SerializeField] GameObject CreditsPanel = null;

    [Header("Animation Settings")]
    [SerializeField, Range(0, 4)] float MovementDuration = 2f;
    [SerializeField, Range(0, 10)] float DelayBeforeMovingToNextScene = 2f;
    [SerializeField] Vector2 MenuStartPosition = Vector2.zero;
    [SerializeField] Vector2 MenuEndPosition = new Vector2(-1000, 0);
    [SerializeField] Vector2 SettingsPosition = new Vector2(0, 1000);
    [SerializeField] Vector2 CreditsPosition = new Vector2(-1000, 2000);
    /// <summary>
    /// Units the credits panel rises per frame, so the scroll speed depends on the frame rate.
    /// </summary>
    [SerializeField, Range(0, 25)] float CreditSpeed = 7f;
    [SerializeField] AnimationCurve MovementAnimationCurve = null;

    [Header("Music/SFX Slider")]
    [SerializeField] Slider MusicSlider = null;
    [SerializeField] Slider SFXSlider = null;

    /// <summary>
    /// Only the main page starts interactive, and the continue button is hidden when PlayerPrefs
    /// has no "SaveData" key.
    /// </summary>
    private void Awake()
    {
        TestEncounterButton.gameObject.SetActive(false);

        if (!SavedGameExist())
        {
            //Turn off continue button
            continueButton.gameObject.SetActive(false);
        }
        
        MainButtons.interactable = true;
        SettingsButtons.interactable = false;

        IntroTextButton.interactable = false;

        if(GameController.Instance.GameOverCredits)
        {
            playEndcredits();
        }
    }

    /// <summary>
    /// Starts two coroutines that run side by side: one slides the notebook to the credits page
    /// while the other scrolls the credits panel.
    /// </summary>
    public void playEndcredits()
    {
        StartCoroutine(GoToCredits());
        StartCoroutine(PlayCredits());
    }

    #region Button Functions

    ///==================The Start Game Button / Intro Text Button Functions==================/// 
    public void OnPlayPressed()
    {
        MainButtons.interactable = false;
        SettingsButtons.interactable = false;

        // Both button groups are locked, leaving the intro text button as the only enabled input
        // once the notebook slides to MenuEndPosition.
        IntroTextButton.interactable = true;

        Singleton<AudioManager>.Instance.SetState(SoundBank.Music.Intro);
        Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.PressMenuButton);

        StartCoroutine(PlayPressedAnimation(MenuStartPosition, MenuEndPosition, MovementDuration, MovementAnimationCurve));
    }
    /// <summary>
    /// Jumps to origin, then advances t by unscaled frame time divided by duration, so it runs even
    /// while Time.timeScale is zero; the curve shapes the lerp. With duration 2 at 60 frames per
    /// second, t grows by about 0.0083 a frame and the move takes about 120 frames. The final
    /// assignment snaps to target because the last step usually overshoots 1.
    /// </summary>
    private IEnumerator PlayPressedAnimation(Vector2 origin, Vector2 target, float duration, AnimationCurve curve)
    {
        NotebookObject.anchoredPosition = origin;

        float t = 0;
        while (t < 1)
        {
            t += Time.unscaledDeltaTime / duration;
            NotebookObject.anchoredPosition = Vector2.Lerp(origin, target, curve.Evaluate(t));
            yield return null;
        }

        NotebookObject.anchoredPosition = target;
    }

    /**
     * Coroutine for the credit animation, when to start and end, in what speed etc.
     */
    private IEnumerator PlayCredits()
    {
        // The panel starts 100 units right of CreditsPosition.x and 50 below zero.
        Vector3 creditStartPosition = new Vector3(CreditsPosition.x + 100, -50, 0f);
        CreditsPanel.transform.position = creditStartPosition;
        CreditsPanel.SetActive(true);
        float creditsTime = 0f;

        Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.Credits);
        // Scrolling stops when the panel reaches y 9500, or on a left click unless these are
        // game-over credits.
        while (CreditsPanel.transform.position.y < 9500)
        {
            if (Input.GetMouseButtonDown(0) && !GameController.Instance.GameOverCredits)
            {
                break;
            }

            creditsTime += Time.deltaTime;
            CreditsPanel.transform.position += new Vector3(0.00f, CreditSpeed, 0f);
            yield return null;
        }
        Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.ExitCredits);

        CreditsPanel.transform.position = creditStartPosition;
        CreditsPanel.SetActive(false);

        // After game-over credits the flag is cleared and the notebook returns to the main page;
        // credits opened from settings return to the settings page with its buttons enabled.
        SettingsButtons.interactable = !GameController.Instance.GameOverCredits;
        if (GameController.Instance.GameOverCredits)
        {
            GameController.Instance.GameOverCredits = false;
            yield return PlayPressedAnimation(CreditsPosition, MenuStartPosition, MovementDuration, MovementAnimationCurve);
        }
        else
        {
            yield return PlayPressedAnimation(CreditsPosition, SettingsPosition, MovementDuration, MovementAnimationCurve);
        }
    }

    public IEnumerator GoToCredits()
    {
        yield return PlayPressedAnimation(MenuStartPosition, CreditsPosition, MovementDuration, MovementAnimationCurve);
    }

    public void OnIntroTextPressed()
    {
        Singleton<AudioManager>.Instance.SetState(SoundBank.Music.IntroTheme);
        Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.CloseNoteBook);

        GameController.Instance.NextLevel();
    }
    ///======================================================================================/// 

    //Moves the notebook to show the Settings
    public void OnSettingsButtonPressed()
    {
        Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.PressMenuButton);

        MainButtons.interactable = false;
        SettingsButtons.interactable = true;

        StartCoroutine(PlayPressedAnimation(MenuStartPosition, SettingsPosition, MovementDuration, MovementAnimationCurve));
    }

    public void OnCreditsButtonPressed()
    {
        Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.PressMenuButton);

        MainButtons.interactable = false;
        SettingsButtons.interactable = true;

        StartCoroutine(PlayPressedAnimation(SettingsPosition, CreditsPosition, MovementDuration, MovementAnimationCurve));
        StartCoroutine(PlayCredits());
    }

    public void OnReturnButtonPressed()
    {
        Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.PressMenuButton);

        MainButtons.interactable = true;
        SettingsButtons.interactable = false;

        StartCoroutine(PlayPressedAnimation(SettingsPosition, MenuStartPosition, MovementDuration, MovementAnimationCurve));
    }

    public void OnEncounterTestPressed()
    {
        Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.PressMenuButton);

        //Sets the variable to tell uiController that we are testing the level
        Singleton<UIController>.Instance.TESTING_MODE = true;
        GameController.Instance.TestLevel();
    }

    /// <summary>
    /// l is cast directly to Settings.SelectableLanguages, so the caller must pass that enum's
    /// integer value; the choice is stored first and the dictionaries are reloaded right after.
    /// </summary>
    public void OnChangeLanguage(int l)
    {
        Debug.Log("MainMenuController -- OnChangeLanguage");
        Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.PressMenuButton);

        Singleton<LocalizationController>.Instance.SelectLanguage((Settings.SelectableLanguages)l);
        Singleton<LocalizationController>.Instance.UpdateLanguage();
    }

    IEnumerator LoadingLanguage()
    {
        SettingsButtons.interactable = false;

        while (Singleton<LocalizationController>.Instance.IsLoadingLanguage)
        {
            yield return null;
        }

        SettingsButtons.interactable = true;
        Debug.Log(GameController.Instance.settings.GetLanguage());
    }
    #endregion

    /// <summary>
    /// Checks for the save key again, so the call does nothing when no save exists.
    /// </summary>
    public void OnContinuePressed()
    {
        if (SavedGameExist())
        {
            Debug.Log("Save Game Exists");

            GameController.Instance.Continue();
        }
    }
    bool SavedGameExist()
    {
        return PlayerPrefs.HasKey("SaveData");
    }

    //Music slider
    public void OnMusicChange()
    {
        Singleton<AudioManager>.Instance.SetMusicVolume(MusicSlider.value);
    }
    public void OnSFXChange()
    {
        Singleton<AudioManager>.Instance.SetSFXVolume(SFXSlider.value);
    }
}
