using UnityEngine;

[CreateAssetMenu(fileName = "GeneralLocalizedTextInstance", menuName = "Localization/GeneralLocalizedText", order = 1)]
public class GeneralLocalizedText : ScriptableObject
{
    [Header("General Text for one-input use")]
    public string English;
    public string Danish;

    /// <summary>
    /// Gets the text in the selected language.
    /// </summary>
    /// <returns>The text in the selected language from the settings file.</returns>
    public string GetText()
    {
        // Empty for any language other than English or Danish; the language is read from settings
        // on every call.
        string resultString = string.Empty;
        switch (Singleton<GameController>.Instance.settings.GetLanguage())
        {
            case Settings.SelectableLanguages.English:
                resultString = English;
                break;
            case Settings.SelectableLanguages.Danish:
                resultString = Danish;
                break;
        }

        return resultString;
    }
}
