/*
 * Keeps a UI Image's sprite matched to the current language, reading the sprite from
 * localizedImage. It refreshes on enable and on each LanguageUpdated event while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeImage : MonoBehaviour
{
    public GeneralLocalizedImage localizedImage;

    private void OnEnable()
    {
        EventController.Subscribe(GameEvent.LanguageUpdated, new EventController.Event(OnLanguageUpdated));
        SetImage();
    }

    private void OnDisable()
    {
        EventController.Unsubscribe(GameEvent.LanguageUpdated, new EventController.Event(OnLanguageUpdated));
    }

    private void OnLanguageUpdated(GameEventArgs args)
    {
        SetImage();
    }

    private void SetImage()
    {
        // Gets Image component
        Image img = this.gameObject.GetComponent<Image>();

        // Needs an Image on the same GameObject; without one it only logs.
        if(img != null)
        {
            img.sprite = localizedImage.GetSprite();
        }
        else
        {
            Debug.Log(" Couldn't find image component on localized image ");
        }

    }
}
