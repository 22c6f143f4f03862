/*
 * Toggles the notebook panel on and off and plays the matching open or close sound. Every
 * initialization hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotebookPanelController : Singleton<NotebookController>
{

    [Header("Notebook")]
    [SerializeField] private GameObject notebookGameObject;

    public override void Initialize(GameStateChanged_Args state_args)
    {
        DisablePanel(notebookGameObject);

        
    }

    public void ClueBookPanelSwitch()
    {
        // The current state is read from activeSelf, so a panel hidden only through a parent still
        // counts as enabled here.
        if (IsPanelEnabled(notebookGameObject))
        {
            DisablePanel(notebookGameObject);
            Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.CloseNoteBook);
        }
        else
        {
            EnablePanel(notebookGameObject);
            Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.OpenNoteBook);

        }
    }

    private void EnablePanel(GameObject panel)
    {
        panel.SetActive(true);
    }

    private void DisablePanel(GameObject panel)
    {
        panel.SetActive(false);
    }

    private bool IsPanelEnabled(GameObject panel)
    {
        return panel.activeSelf;
    }
}
