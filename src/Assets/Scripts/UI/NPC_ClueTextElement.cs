/*
 * Displays one clue as a dash-prefixed line of text.
 */
using UnityEngine;
using UnityEngine.UI;

public class NPC_ClueTextElement : MonoBehaviour
{
    [SerializeField] public Text TextComponent;

    public void SetClue(Clue clue)
    {
        TextComponent.text = "- " + clue.GetClueDescription();
    }
}
