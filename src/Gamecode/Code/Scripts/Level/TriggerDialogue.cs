/*
 * Shows a localized player comment through the speech canvas when the Player-tagged object enters
 * the trigger, then deactivates itself so it fires only once.
 */
using UnityEngine;

public class TriggerDialogue : MonoBehaviour
{
    [SerializeField]
    [Tooltip("How long this message should stay on screen before it disappears")]
    [Range(1, 10)]
    float DialogueAppearanceDuration = 4.0f;
    [SerializeField]
    [Tooltip("If set, then Dialogue Appearance Duration is ignored")]
    bool FreezeTime;
    [SerializeField]
    GeneralLocalizedText PlayerDialogue;

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.gameObject.tag.Equals("Player"))
        {
            // The duration is passed even when FreezeTime is set.
            Singleton<SpeechCanvas>.Instance.OnPlayerComment(
                PlayerDialogue.GetText(), 
                FreezeTime, 
                DialogueAppearanceDuration
            );
            gameObject.SetActive(false);
        }
    }
}
