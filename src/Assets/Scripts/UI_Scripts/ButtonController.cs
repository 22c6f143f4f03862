/*
 * Menu button handlers: start the game or a test level with music, return to the main menu, swap
 * between the main and options panels, and change the language. ChangeLanguage casts the button's
 * integer to the language enum, starts the update, and blocks input on the options panel until
 * loading finishes.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour
{
    [SerializeField] private GameObject optionsPanel;
    [SerializeField] private GameObject mainMenuPanel;
 
    public void StartGame()
    {
        GameController.Instance.NextLevel();
        AudioManager.Instance.TriggerEvent(SoundBank.Event.Music);
    }

    public void MainMenu()
    {
        GameController.Instance.MainMenu();
    }

    public void OpenOptionsPanel()
    {
        mainMenuPanel.SetActive(false);
        optionsPanel.SetActive(true);
    }

    public void ReturnFromOptions()
    {
        optionsPanel.SetActive(false);
        mainMenuPanel.SetActive(true);
    }

    public void ChangeLanguage(int l)
    {
        LocalizationController.Instance.SelectLanguage((Settings.SelectableLanguages)l);
        LocalizationController.Instance.UpdateLanguage();
        StartCoroutine(LoadingLanguage());
    }

    private System.Collections.IEnumerator LoadingLanguage()
    {
        // Requires a CanvasGroup on the options panel; the loop checks the loading flag once per
        // frame before restoring interaction.
        var cg = optionsPanel.GetComponent<CanvasGroup>();
        cg.interactable = false;

        while (LocalizationController.Instance.IsLoadingLanguage)
        {
            yield return null;
        }
        cg.interactable = true;
        Debug.Log(GameController.Instance.settings.GetLanguage());
    }

    public void TestEncounters()
    {
        // The testing flag is set before TestLevel, so the level starts with it already on.
        UIController.Instance.TESTING_MODE = true;
        GameController.Instance.TestLevel();
        AudioManager.Instance.TriggerEvent(SoundBank.Event.Music);
    }
}
