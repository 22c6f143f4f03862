using UnityEngine;

[CreateAssetMenu(fileName = "GeneralLocalizedImageInstance", menuName = "Localization/GeneralLocalizedImage", order = 1)]
public class GeneralLocalizedImage : ScriptableObject
{
    [Header("General Text for one-input use")]
    public Sprite EnglishSprite;
    public Sprite DanishSprite;

    /// <summary>
    /// Gets the sprite in the selected language.
    /// </summary>
    /// <returns>The sprite in the selected language from the settings file.</returns>
    public Sprite GetSprite()
    {
        // Null for any language other than English or Danish; the language is read from settings
        // on every call.
        Sprite resultSprite = null;
        switch (Singleton<GameController>.Instance.settings.GetLanguage())
        {
            case Settings.SelectableLanguages.English:
                resultSprite = EnglishSprite;
                break;
            case Settings.SelectableLanguages.Danish:
                resultSprite = DanishSprite;
                break;
        }

        return resultSprite;
    }
}
