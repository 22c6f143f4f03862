/*
 * Writes a clue's description into a text element as a dash-prefixed line ending in a period, for
 * example "- description.".
 */
using UnityEngine;
using UnityEngine.UI;

public class CluebookElement : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private Text clueDescriptionText;

    public void SetClueText(Clue clue)
    {
        clueDescriptionText.text = "- " + clue.GetClueDescription() + ".";
    }
}
