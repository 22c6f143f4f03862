/// <summary>
/// Stores the chosen localization language in a static field, so every Settings instance reads and
/// writes the same value.
/// </summary>
public class Settings
{
    private static SelectableLanguages currentLanguage = SelectableLanguages.Danish; //Default language for localization

    public Settings()
    {
    }

    public void SetLanguage(SelectableLanguages language)
    {
        currentLanguage = language;
    }

    public SelectableLanguages GetLanguage()
    {
        return currentLanguage;
    }

    public enum SelectableLanguages
    {
        English = 0,
        Danish = 1
    }
}
