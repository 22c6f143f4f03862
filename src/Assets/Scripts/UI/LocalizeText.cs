/*
 * Fills a text component with the entry for LocalizationKey in the chosen dictionary and refreshes
 * it whenever the language changes. If the lookup gives the unknown-key text or an empty string,
 * the text comes from DirtyLocalizationObject instead, when one is set. The subscription lasts
 * from Start to OnDestroy, so, unlike LocalizeImage, it is not dropped while the object is
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeText : MonoBehaviour
{
	[Header("Regular settings")]
	[Tooltip("The key from the SelectDictionary to use")]
	public string LocalizationKey;
	[Tooltip("The type of SelectDictionary to use")]
	public LocalizationController.SelectDictionary LocalizationDictionary;

	[Header("Only use this for 'dirty' localization when the above are not set")]
	public GeneralLocalizedText DirtyLocalizationObject;
	string localizationText;

	void Start()
	{
		EventController.Subscribe(GameEvent.LanguageUpdated, new EventController.Event(OnLanguageUpdated));

		SetText();
	}

	void OnDestroy()
	{
		EventController.Unsubscribe(GameEvent.LanguageUpdated, new EventController.Event(OnLanguageUpdated));
	}

	void OnLanguageUpdated(GameEventArgs args)
	{
		SetText();
	}

	void SetText()
	{
		localizationText = LocalizationController.Instance.GetDictionaryText(LocalizationKey, LocalizationDictionary);

		// Without a fallback object, the unknown-key text or empty string is shown as it is.
		if (localizationText == LocalizationController.UnknownKeyText || localizationText == string.Empty)
		{
			if (DirtyLocalizationObject != null)
			{
				localizationText = DirtyLocalizationObject.GetText();
			}
		}

		// Components are checked in order: UI Text, then TextMeshProUGUI, then world-space
		// TextMeshPro, and the first one found gets the text.
		Text textComp = this.gameObject.GetComponent<Text>();
		if (textComp != null)
		{
			textComp.text = localizationText;
		}
		else
		{
			TMPro.TextMeshProUGUI TMProTextComp = this.gameObject.GetComponent<TMPro.TextMeshProUGUI>();
			if (TMProTextComp != null)
			{
				TMProTextComp.SetText(localizationText);
			}
			else if (TMProTextComp == null)
			{
				TMPro.TextMeshPro TMProWorldSpaceTextComp = this.gameObject.GetComponent<TMPro.TextMeshPro>();
				if (TMProTextComp == null && TMProWorldSpaceTextComp != null)
				{
					TMProWorldSpaceTextComp.SetText(localizationText);
				}
				else
				{
					// Reached when none of the three text components is present.
					Debug.LogError(transform.name + ": No text component found");
				}
			}
			else
			{
				Debug.LogError(transform.name + ": No text component found");
			}
		}
	}
}
