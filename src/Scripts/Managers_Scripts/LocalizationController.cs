/*
 * Builds per-language string lookup tables from serialized localization assets and serves text by
 * key. UpdateLanguage reads the current language from the game settings and uses it as an index
 * into every serialized array. It then replaces all dictionaries, refills them through
 * fillDictionaries and fillReactionDictionaries, picks the matching key character handler and
 * raises LanguageUpdated. Each block of entries also stores its entry count under its own key, so
 * callers can ask how many entries a section has. GetDictionaryText and
 * GetKeyCharacterConversation depend on UpdateLanguage having run, since the dictionaries and
 * handler start out null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class LocalizationController : Singleton<LocalizationController>
{
    #region Editor Variables

    /// <summary>
    /// Each of these arrays holds one asset per language and is indexed by the integer value of
    /// Settings.SelectableLanguages, so every array needs an element at each language index in use
    /// or UpdateLanguage throws an index error.
    /// </summary>
    [SerializeField] private MenuData[] menuData = null;
    [SerializeField] private ActionsData[] actionData = null;
    [SerializeField] private MoodsData[] moodData = null;
    [SerializeField] private ClueData[] clueData = null;
    [SerializeField] private IntroEncounter[] Intro = null;
    [SerializeField] private WorldReactionData[] worldReactionData = null;
    [SerializeField] private EncounterFeedbackData[] encounterFeedbackData = null;
    [SerializeField] private TutorialData[] tutorialData = null;

    //Read Only to check the dictionaries
#pragma warning disable CS0414 // The field 'LocalizationController.angerReactions' is assigned but its value is never used
    [SerializeField] private Reactions[] angerReactions = null;
    [SerializeField] private Reactions[] offendedReactions = null;
    [SerializeField] private Reactions[] happyReactions = null;
    [SerializeField] private Reactions[] fearReactions = null;
    [SerializeField] private Reactions[] interestReactions = null;
    [SerializeField] private Reactions[] neutralReactions = null;
    [SerializeField] private Reactions[] suspicionReactions = null;
    [SerializeField] private Reactions[] sadnessReactions = null;

    [SerializeField] private Reactions[] undercoverAngerReactions = null;
    [SerializeField] private Reactions[] undercoverOffendedReactions = null;
    [SerializeField] private Reactions[] undercoverHappyReactions = null;
    [SerializeField] private Reactions[] undercoverInterestReaction = null;
    [SerializeField] private Reactions[] undercoverNeutralReaction = null;
    [SerializeField] private Reactions[] undercoverFearReactions = null;
    [SerializeField] private Reactions[] undercoverSuspicionReactions = null;
    [SerializeField] private Reactions[] undercoverSadnessReactions = null;
    [SerializeField] private KeyCharacterHandler[] keyHandlers = null;
#pragma warning restore CS0414 // The field 'LocalizationController.angerReactions' is assigned but its value is never used
    #endregion

    //Private Dictionaries which are filled at runtime
    private Dictionary<string, string> menuDictionary;
    private Dictionary<string, string> actionDictionary;
    private Dictionary<string, string> moodDictionary;
    private Dictionary<string, string> clueDictionary;
    private Dictionary<string, string> introDictionary;
    private Dictionary<string, string> worldReactionDictionary;
    private Dictionary<string, string> encounterFeedbackDictionary;
    private Dictionary<string, string> tutorialDictionary;

    //Undercover and Regular Reactions are filled in the same dictionary
    private Dictionary<string, string> angerReactionsDictionary;
    private Dictionary<string, string> offendedReactionsDictionary;
    private Dictionary<string, string> happinessReactionsDictionary;
    private Dictionary<string, string> fearReactionsDictionary;
    private Dictionary<string, string> suspicionReactionsDictionary;
    private Dictionary<string, string> sadnessReactionsDictionary;
    private Dictionary<string, string> interestedReactionsDictionary;
    private Dictionary<string, string> neutralReactionsDictionary;

    /// <summary>
    /// Chosen from keyHandlers by UpdateLanguage; it stays null until then, so
    /// GetKeyCharacterConversation cannot work before the first language load.
    /// </summary>
    private KeyCharacterHandler keyHandler;

    /// <summary>
    /// Set at the start of UpdateLanguage and cleared before LanguageUpdated fires, so listeners of
    /// that event see it false.
    /// </summary>
    public bool IsLoadingLanguage = false;

    #region Public Methods

    /// <summary>
    /// Loads nothing; the dictionaries stay null until UpdateLanguage is called.
    /// </summary>
    public override void Initialize(GameStateChanged_Args state_args)
    {
    }

    /// <summary>
    /// Only stores the choice in the settings; UpdateLanguage must be called afterwards for the
    /// text to change, as MainMenuController.OnChangeLanguage does.
    /// </summary>
    public void SelectLanguage(Settings.SelectableLanguages language)
    {
        GameController.Instance.settings.SetLanguage(language);
    }

    public void UpdateLanguage()
    {
        IsLoadingLanguage = true;
        // Fresh dictionaries are created before refilling because fillDictionary adds its count
        // keys with Add, which would throw on a second load if the old entries remained.
        initiateDictionaries();

        // The enum's integer value is the index into every serialized array, e.g. the language
        // with value 1 uses menuData[1], actionData[1] and keyHandlers[1].
        int languageIndex = (int)GameController.Instance.settings.GetLanguage();

        fillDictionaries(languageIndex);

        keyHandler = keyHandlers[languageIndex];

        IsLoadingLanguage = false;
        EventController.TriggerEvent(GameEvent.LanguageUpdated, null);
    }


    /// <summary>
    /// Sections that share a dictionary (the six intro lists, and clues plus clue flavor) each get
    /// a distinct count key, because fillDictionary adds the count with Add and a repeated count
    /// key in one dictionary would throw.
    /// </summary>
    void fillDictionaries(int languageIndex)
    {
        //Menu Dictionary
        DialogueDataStructure[] SelData = menuData[languageIndex].MenuNames;
        fillDictionary(SelData, ref menuDictionary, string.Empty, "menuEntryCount");

        //Action Dictionary
        SelData = actionData[languageIndex].Actions;
        fillDictionary(SelData, ref actionDictionary, string.Empty, "actionEntryCount");

        //Mood Dictionary
        SelData = moodData[languageIndex].Moods;
        fillDictionary(SelData, ref moodDictionary, string.Empty, "moodEntryCount");

        //Clue Dictionary
        SelData = clueData[languageIndex].Clues;
        fillDictionary(SelData, ref clueDictionary, string.Empty, "clueEntryCount");

        //Intro Dictionary
        SelData = Intro[languageIndex].PlayerIntro;
        fillDictionary(SelData, ref introDictionary, string.Empty, "playerIntroEntryCount");

        SelData = Intro[languageIndex].AlphaNPCIntro;
        fillDictionary(SelData, ref introDictionary, string.Empty, "alphaIntroEntryCount");

        SelData = Intro[languageIndex].BetaNPCIntro;
        fillDictionary(SelData, ref introDictionary, string.Empty, "betaIntroEntryCount");

        SelData = Intro[languageIndex].DeltaNPCIntro;
        fillDictionary(SelData, ref introDictionary, string.Empty, "deltaIntroEntryCount");

        SelData = Intro[languageIndex].LamdaNPCIntro;
        fillDictionary(SelData, ref introDictionary, string.Empty, "lamdaIntroEntryCount");

        SelData = Intro[languageIndex].OmegaNPCIntro;
        fillDictionary(SelData, ref introDictionary, string.Empty, "omegaIntroEntryCount");

        //Encounter Feedback Dictionary
        SelData = encounterFeedbackData[languageIndex].data;
        fillDictionary(SelData, ref encounterFeedbackDictionary, string.Empty, "encounterFeedbackEntryCount");

        //World Reaction Dictionary
        SelData = worldReactionData[languageIndex].WorldReactions;
        fillDictionary(SelData, ref worldReactionDictionary, string.Empty, "worldReactionEntryCount");

        //Clue Flavor Dictionary
        SelData = clueData[languageIndex].ClueFlavor;
        // Added to clueDictionary after the clue names, so a flavor entry whose key matches an
        // existing clue key is skipped and the clue text is kept.
        fillDictionary(SelData, ref clueDictionary, string.Empty, "clueFlavorEntryCount");

        //Tutorial Dictionary
        SelData = tutorialData[languageIndex].TutorialNames;
        // Reuses the count name "menuEntryCount"; this works only because tutorialDictionary is
        // separate from menuDictionary.
        fillDictionary(SelData, ref tutorialDictionary, string.Empty, "menuEntryCount");

        fillReactionDictionaries(languageIndex);
    }

    /// <summary>
    /// Each mood dictionary gets two passes for the selected language: the regular set with no
    /// prefix, then the undercover set with the "undercover" prefix, so an undercover lookup key is
    /// "undercover" followed by the entry key.
    /// </summary>
    void fillReactionDictionaries(int languageIndex)
    {
        // Regular Enemy Reactions
        fillReactionDictionary(ref angerReactionsDictionary, angerReactions[languageIndex], string.Empty);
        fillReactionDictionary(ref offendedReactionsDictionary, offendedReactions[languageIndex], string.Empty);
        fillReactionDictionary(ref happinessReactionsDictionary, happyReactions[languageIndex], string.Empty);
        fillReactionDictionary(ref fearReactionsDictionary, fearReactions[languageIndex], string.Empty);
        fillReactionDictionary(ref suspicionReactionsDictionary, suspicionReactions[languageIndex], string.Empty);
        fillReactionDictionary(ref sadnessReactionsDictionary, sadnessReactions[languageIndex], string.Empty);
        fillReactionDictionary(ref interestedReactionsDictionary, interestReactions[languageIndex], string.Empty);
        fillReactionDictionary(ref neutralReactionsDictionary, neutralReactions[languageIndex], string.Empty);

        //Undercover Agent Reactions
        fillReactionDictionary(ref angerReactionsDictionary, undercoverAngerReactions[languageIndex], "undercover");
        fillReactionDictionary(ref offendedReactionsDictionary, undercoverOffendedReactions[languageIndex], "undercover");
        fillReactionDictionary(ref happinessReactionsDictionary, undercoverHappyReactions[languageIndex], "undercover");
        fillReactionDictionary(ref fearReactionsDictionary, undercoverFearReactions[languageIndex], "undercover");
        fillReactionDictionary(ref suspicionReactionsDictionary, undercoverSuspicionReactions[languageIndex], "undercover");
        fillReactionDictionary(ref sadnessReactionsDictionary, undercoverSadnessReactions[languageIndex], "undercover");
        fillReactionDictionary(ref interestedReactionsDictionary, undercoverInterestReaction[languageIndex], "undercover");
        fillReactionDictionary(ref neutralReactionsDictionary, undercoverNeutralReaction[languageIndex], "undercover");
    }

    /// <summary>
    /// Replaces every dictionary with an empty one so no entries or count keys from the previous
    /// language remain.
    /// </summary>
    void initiateDictionaries()
    {
        menuDictionary = new Dictionary<string, string>();
        actionDictionary = new Dictionary<string, string>();
        moodDictionary = new Dictionary<string, string>();
        clueDictionary = new Dictionary<string, string>();
        introDictionary = new Dictionary<string, string>();
        worldReactionDictionary = new Dictionary<string, string>();

        angerReactionsDictionary = new Dictionary<string, string>();
        offendedReactionsDictionary = new Dictionary<string, string>();
        happinessReactionsDictionary = new Dictionary<string, string>();
        fearReactionsDictionary = new Dictionary<string, string>();
        suspicionReactionsDictionary = new Dictionary<string, string>();
        sadnessReactionsDictionary = new Dictionary<string, string>();
        interestedReactionsDictionary = new Dictionary<string, string>();
        neutralReactionsDictionary = new Dictionary<string, string>();
        encounterFeedbackDictionary = new Dictionary<string, string>();
        tutorialDictionary = new Dictionary<string, string>();
    }

    /// <summary>
    /// Splits one Reactions asset into its five action lists and adds each to dic with its own
    /// count key. The empty-prefix branch uses lower-case count names such as "befriendEntryCount",
    /// while any non-empty npcType takes the second branch, whose capitalized names join with the
    /// prefix as "undercoverBefriendEntryCount".
    /// </summary>
    static void fillReactionDictionary(ref Dictionary<string, string> dic, Reactions reac, string npcType)
    {
        DialogueDataStructure[] befriendData = reac.BefriendReactions;
        DialogueDataStructure[] dominateData = reac.DominateReactions;
        DialogueDataStructure[] intimidateData = reac.IntimidateReactions;
        DialogueDataStructure[] reasonData = reac.ReasonReactions;
        DialogueDataStructure[] trickData = reac.TrickReactions;

        if (npcType == string.Empty)
        {
            fillDictionary(befriendData, ref dic, npcType, "befriendEntryCount");
            fillDictionary(dominateData, ref dic, npcType, "dominateEntryCount");
            fillDictionary(intimidateData, ref dic, npcType, "intimidateEntryCount");
            fillDictionary(reasonData, ref dic, npcType, "reasonEntryCount");
            fillDictionary(trickData, ref dic, npcType, "trickEntryCount");
        }
        else
        {
            fillDictionary(befriendData, ref dic, npcType, "BefriendEntryCount");
            fillDictionary(dominateData, ref dic, npcType, "DominateEntryCount");
            fillDictionary(intimidateData, ref dic, npcType, "IntimidateEntryCount");
            fillDictionary(reasonData, ref dic, npcType, "ReasonEntryCount");
            fillDictionary(trickData, ref dic, npcType, "TrickEntryCount");
        }
    }

    /// <summary>
    /// Adds each entry under npcType + Key, skipping keys already present so the first occurrence
    /// wins, and counts only the entries actually added. It then stores that count as a string
    /// under npcType + entryAmountKey. For example, with npcType "undercover", entries A, B, A and
    /// count name "TrickEntryCount", it adds "undercoverA", "undercoverB" and
    /// "undercoverTrickEntryCount" = "2". The count is added with Add, so it throws if that key
    /// already exists, including when an entry key equals the count key.
    /// </summary>
    static void fillDictionary(DialogueDataStructure[] dia, ref Dictionary<string, string> dic, string npcType, string entryAmountKey)
    {
        int index = 0;
        foreach (var e in dia)
        {
            if (!dic.ContainsKey(npcType+e.Key))
            {
                dic.Add(npcType + e.Key, e.Value);
                index++;
            }
        }
        dic.Add(npcType + entryAmountKey, index.ToString());
    }

    #endregion

    #region Getters
    /// <summary>
    /// Picks the dictionary named by dic and returns the text for key. Any exception inside the
    /// switch, such as a missing key or a dictionary still null before UpdateLanguage, is logged
    /// and turned into UnknownKeyText, so callers always get a string. None returns an empty
    /// string; values without a case, such as Dialogue, log an error and return UnknownKeyText.
    /// </summary>
    public string GetDictionaryText(string key, SelectDictionary dic)
    {
        try
        {
            switch (dic)
            {
                case SelectDictionary.Menu:
                    return menuDictionary[key];
                case SelectDictionary.Action:
                    return actionDictionary[key];
                case SelectDictionary.Mood:
                    return moodDictionary[key];
                case SelectDictionary.Clue:
                    return clueDictionary[key];
                case SelectDictionary.Intro:
                    return introDictionary[key];
                case SelectDictionary.WorldReaction:
                    return worldReactionDictionary[key];
                case SelectDictionary.AngerReaction:
                    return angerReactionsDictionary[key];
                case SelectDictionary.OffendedReaction:
                    return offendedReactionsDictionary[key];
                case SelectDictionary.HappyReaction:
                    return happinessReactionsDictionary[key];
                case SelectDictionary.FearReaction:
                    return fearReactionsDictionary[key];
                case SelectDictionary.SuspicionReaction:
                    return suspicionReactionsDictionary[key];
                case SelectDictionary.SadnessReaction:
                    return sadnessReactionsDictionary[key];
                case SelectDictionary.InterestReaction:
                    return interestedReactionsDictionary[key];
                case SelectDictionary.NeutralReaction:
                    return neutralReactionsDictionary[key];
                case SelectDictionary.EncounterFeedback:
                    return encounterFeedbackDictionary[key];
                case SelectDictionary.Tutorial:
                    return tutorialDictionary[key];

                case SelectDictionary.None:
                    return string.Empty;

                default:
                    Debug.LogError("LocalizationController::GetDictionrayText -- there is no dictionary of type: " + dic);
                    return UnknownKeyText;
            }
        }
        catch (Exception)
        {
            Debug.LogError("There is no key named \"" + key + "\" in dictionary \"" + dic+"\"");
        }

        return UnknownKeyText;
    }

    /// <summary>
    /// meetIndex is one-based: meeting 1 reads element 0 of that character's array. An index of 0
    /// or past the array end throws, since nothing here catches it; types without a case log an
    /// error and return null.
    /// </summary>
    public KeyEncounterData GetKeyCharacterConversation(KeyCharacterType keyType, int meetIndex)
    {
        switch (keyType)
        {
            case KeyCharacterType.Gunther:
                return keyHandler.GuntherJörgmund[meetIndex-1];
            case KeyCharacterType.Helen:
                return keyHandler.Helen[meetIndex - 1];
            case KeyCharacterType.Fenrir:
                return keyHandler.Fenrir[meetIndex - 1];
            case KeyCharacterType.GuntherEnd:
                return keyHandler.GuntherJörgmundEnd[meetIndex - 1];
            case KeyCharacterType.HelenEnd:
                return keyHandler.HelenEnd[meetIndex - 1];
            case KeyCharacterType.FenrirEnd:
                return keyHandler.FenrirEnd[meetIndex - 1];
            case KeyCharacterType.Car:
                return keyHandler.Car[meetIndex - 1];
            case KeyCharacterType.Einhjerjer:
                return keyHandler.Agent_Einhjerjer[meetIndex - 1];

            default:
                Debug.LogError("There is no KeyEncounterData for the Key type: " + keyType);
                return null;
        }
    }

    #endregion
    public const string UnknownKeyText = "UNKNOWN KEY";
    public const string PlayerPrefLanguageKey = "SelectedLanguage";

    /// <summary>
    /// Selects the table GetDictionaryText reads; each reaction value maps to one dictionary
    /// holding both the regular and the undercover entries for that mood.
    /// </summary>
    public enum SelectDictionary
    {
        Menu,
        Action,
        Mood,
        Clue,
        Intro,
        WorldReaction,
        AngerReaction,
        OffendedReaction,
        HappyReaction,
        FearReaction,
        InterestReaction,
        NeutralReaction,
        SuspicionReaction,
        SadnessReaction,
        EncounterFeedback,
        Tutorial,
        None,
        Dialogue
    }

}
