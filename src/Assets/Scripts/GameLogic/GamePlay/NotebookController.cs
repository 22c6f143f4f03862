/*
 * Drives an in-game notebook overlay. OpenCloseBook slides and rotates one RectTransform between a
 * closed pose and an open pose, and fades a dimming background image in or out. Five pages (NPC
 * clues, key characters, menu, stats and settings) are switched by toggling panels, moving tab
 * buttons between a foreground and a background container, and swapping the notebook sprite. When
 * an UpdateNotebook event arrives for a procedural NPC, a clue panel for that NPC is created from
 * a prefab and cached in currentNPCPanels by NPC id. bookIsGoingToBeActive is the open/closed flag
 * shared by the toggle, the reset and the background fade. Opening the notebook stops time, so
 * every animation is driven by unscaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NotebookController : Singleton<NotebookController>
{
    [Header("Settings")]
    [SerializeField] NotebookUISettings notebookUISettings;

    /// <summary>
    /// Open pose: the offsetMin/offsetMax and z rotation the main panel is animated to when the
    /// book opens; the Disabled_ fields below are the closed pose it returns to.
    /// </summary>
    [SerializeField, Tooltip("new Vector2(left, bottom);")] Vector2 Active_offsetMin;
    [Tooltip("new Vector2(-right, -top);"), SerializeField] Vector2 Active_offsetMax;
    [SerializeField] float Active_zRotation;

    [SerializeField, Tooltip("new Vector2(left, bottom);")] Vector2 Disabled_offsetMin;
    [Tooltip("new Vector2(-right, -top);"), SerializeField] Vector2 Disabled_offsetMax;
    [SerializeField] float Disabled_zRotation;

    [Header("General References")]
    #region References

    [SerializeField] RectTransform MainNotebookPanel;
    [SerializeField] GameObject ForegroundButtons;
    [SerializeField] GameObject BackgroundButtons;

    [SerializeField] Image BackgroundImage;
    [SerializeField] Image NotebookMainImage;

    [Header("Button References")]
    [SerializeField] GameObject OpenCloseBookButton;
    [SerializeField] Button OpenMenuButton;
    [SerializeField] Button OpenNpcCluesButton;
    [SerializeField] Button OpenKeyCharactersButton;
    [SerializeField] Button openStatsButton;

    [SerializeField] CanvasGroup SettingsButtons;

    [SerializeField] Slider MusicSlider;
    [SerializeField] Slider SFXSlider;
    #endregion

    [Header("Menu references and settings")]
    [SerializeField] GameObject MenuPanel;
    [SerializeField] Sprite MenuPanelSprite;



    [Header("NPC clue references and settings")]
    [SerializeField] GameObject NPCCluesMainPanel;
    [SerializeField] GameObject NPCCluesPanel;
    [SerializeField] GameObject NPCPanelPrefab;
    [SerializeField] Sprite NPCPanelSprite;

    [Header("Key character references and settings")]
    [SerializeField] public GameObject keyCharactersPanel;
    [SerializeField] Sprite keyCharactersPanelSprite;
    public List<KeyFlavorText> keyCharactersList;
    [SerializeField] List<KeyFlavorText> keyTextPanels;


    [Header("Player Stats page")]
    [SerializeField] public GameObject statPanel;
    [SerializeField] Sprite statsPanelSprite;

    [Header("Settings Page")]
    [SerializeField] GameObject settingsPanel;
    [SerializeField] Sprite settingsPanelSprite;

    /// <summary>
    /// Holds the target state rather than the finished state: it is flipped at the start of
    /// OpenCloseBook, before the animations run, and ChangeImageColor reads it when its fade ends.
    /// </summary>
    bool bookIsGoingToBeActive;
    int currentClueIndex;
    /// <summary>
    /// Keyed by Npc.GetID(); entries are added only after a TryGetValue miss, so Add does not meet
    /// an existing key.
    /// </summary>
    Dictionary<int, NPCCluePanel> currentNPCPanels;
    Dictionary<KeyCharacterType, KeyFlavorText> currentKeyPanels;

    /// <summary>
    /// The dictionary has to exist before OnNPCCluePanelPressed runs, because that method goes
    /// through UpdateCluesFound, which enumerates currentNPCPanels.
    /// </summary>
    protected override void AwakeExtended()
    {
        currentNPCPanels = new Dictionary<int, NPCCluePanel>();
        ResetTransform();
        OnNPCCluePanelPressed(false);

    }
    /// <summary>
    /// On every state change the notebook snaps to closed and resets to the clue page without
    /// sound. Only when the new state is Game is the main panel shown or hidden according to
    /// LevelController.EnableNotebook, and the UpdateNotebook event subscribed. Cached NPC panels
    /// are destroyed in every state.
    /// </summary>
    public override void Initialize(GameStateChanged_Args state_args)
    {
        bookIsGoingToBeActive = false;
        OnNPCCluePanelPressed(false);
        ResetTransform();
        if (state_args.newState.Equals(GameState.Game))
        {
            if (Singleton<LevelController>.Instance.EnableNotebook)
            {
                MainNotebookPanel.gameObject.SetActive(true);
            }
            else
            {
                MainNotebookPanel.gameObject.SetActive(false);
            }
            EventController.Subscribe(GameEvent.UpdateNotebook, OnNoteBookUpdated);
        }
        ResetNPCPanels();
    }
    void AdjustOffsetMax()
    {
    }
    /// <summary>
    /// Snaps to the closed pose with no animation. The menu tab image becomes fully transparent,
    /// tabs stop taking input, and the background becomes transparent, stops catching raycasts and
    /// is deactivated.
    /// </summary>
    void ResetTransform()
    {
        AdjustOffsetMax();
        OpenMenuButton.image.color = new Color(1, 1, 1, 0);
        AllButtonsSetActive(false);
        bookIsGoingToBeActive = false;
        MainNotebookPanel.offsetMin = Disabled_offsetMin;
        MainNotebookPanel.offsetMax = Disabled_offsetMax;
        MainNotebookPanel.localRotation = Quaternion.Euler(0, 0, Disabled_zRotation);
        Color col = BackgroundImage.color;
        col.a = 0;
        BackgroundImage.color = col;
        BackgroundImage.raycastTarget = false;
        BackgroundImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// The cast uses `as`, so args of any other type give null, which fails when NPC_ID is read.
    /// </summary>
    void OnNoteBookUpdated(GameEventArgs args)
    {
        NotebookUpdated_Args note_args = args as NotebookUpdated_Args;
        UpdateNPCPanels(note_args.NPC_ID);
    }

    /// <summary>
    /// If a panel is already cached, its clues are refreshed. Otherwise the NPC is looked up in
    /// LevelController: an unknown id logs an error and returns, and a non-procedural NPC returns
    /// silently, so neither of those reaches the tutorial call. A known procedural NPC gets a new
    /// panel filled with its discovered clues. Only the two successful paths notify
    /// TutorialController.OnClueFound.
    /// </summary>
    void UpdateNPCPanels(int npcID)
    {

        NPCCluePanel panel = null;
        NPCController npc_controller = null;
        List<Clue> current_npc_clues = new List<Clue>();
        if (currentNPCPanels.TryGetValue(npcID, out panel))
        {
            npc_controller = panel.NpcController;
            current_npc_clues = Player.Instance.MyClueBook.GetDiscoveredCluesForNPC(npc_controller.Npc);
            panel.UpdateClues(current_npc_clues);
        }
        else
        {
            if (!Singleton<LevelController>.Instance.NPCControllers.TryGetValue(npcID, out npc_controller))
            {
                Debug.LogError("NotebookController::UpdateNPCPanels -- There is no NPC controller with id: " + npcID);
                return;
            }
            if (npc_controller.Npc.MyType != NPCType.Procedural)
                return;
            current_npc_clues = Player.Instance.MyClueBook.GetDiscoveredCluesForNPC(npc_controller.Npc);
            panel = InitializeNPCPanel(npc_controller);
            panel.UpdateClues(current_npc_clues);
        }
        Singleton<TutorialController>.Instance.OnClueFound();
    }

    /// <summary>
    /// The prefab must carry an NPCCluePanel component; the new panel is parented under
    /// NPCCluesPanel so it appears in the clue page's layout.
    /// </summary>
    NPCCluePanel InitializeNPCPanel(NPCController npcController)
    {
        GameObject newPanel = Instantiate(NPCPanelPrefab, NPCCluesPanel.transform);
        NPCCluePanel npcCluePanel = newPanel.GetComponent<NPCCluePanel>();
        npcCluePanel.SetNPCController(npcController);
        currentNPCPanels.Add(npcController.Npc.GetID(), npcCluePanel);
        return npcCluePanel;
    }

    /// <summary>
    /// Every cached panel's GameObject is destroyed before the cache is emptied, so no orphaned
    /// panels stay in the hierarchy.
    /// </summary>
    void ResetNPCPanels()
    {
        foreach (NPCCluePanel panel in currentNPCPanels.Values)
            if (panel.gameObject != null)
                Destroy(panel.gameObject);
        currentNPCPanels.Clear();
        currentNPCPanels = new Dictionary<int, NPCCluePanel>();
    }

    /// <summary>
    /// Each call reverses the previous one. openCluePage picks the clue page; otherwise the key
    /// characters page is shown without sound. Opening animates from the Disabled pose to the
    /// Active pose, fades the background to alpha 0.5 and makes it catch raycasts so clicks behind
    /// the book are blocked, then stops time.
    /// </summary>
    public void OpenCloseBook(bool openCluePage = false)
    {
        bookIsGoingToBeActive = !bookIsGoingToBeActive;
        float animationDuration = notebookUISettings.AnimationDuration;
        AdjustOffsetMax();
        if (bookIsGoingToBeActive)
        {
            AllButtonsSetActive(true);

            if (openCluePage)
            {
                OnNPCCluePanelPressed();
            }
            else
            {
                OnKeyCharactersPanelPressed(false);
            }



            StartCoroutine(OpenCloseBookRotation(MainNotebookPanel, animationDuration, Disabled_zRotation, Active_zRotation, notebookUISettings.RotationCurve));
            StartCoroutine(OpenCloseBookMovement(MainNotebookPanel, animationDuration, Disabled_offsetMin, Disabled_offsetMax, Active_offsetMin, Active_offsetMax, notebookUISettings.MovementCurve));
            // background image needs to be faded in as well
            Color target = BackgroundImage.color; target.a = 0.5f;
            BackgroundImage.raycastTarget = true;
            StartCoroutine(ChangeImageColor(BackgroundImage, BackgroundImage.color, target, animationDuration, false));
            Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.OpenNoteBook);
            OpenMenuButton.image.color = new Color(1, 1, 1, 1);
            if (Singleton<TimeController>.Instance != null)
            {
                Singleton<TimeController>.Instance.StopTime();
            }
        }
        else
        {
            // Closing restores the time scale first, then runs the same animations in reverse: the
            // background fades to alpha 0 and is deactivated at the end, and the tabs stop taking
            // input.
            if (Singleton<TimeController>.Instance != null)
            {
                Singleton<TimeController>.Instance.ResetScale();
            }
            //reverse from pos to neg
            StartCoroutine(OpenCloseBookRotation(MainNotebookPanel, animationDuration, Active_zRotation, Disabled_zRotation, notebookUISettings.RotationCurve));

            StartCoroutine(OpenCloseBookMovement(MainNotebookPanel, animationDuration, Active_offsetMin, Active_offsetMax, Disabled_offsetMin, Disabled_offsetMax, notebookUISettings.MovementCurve));
            Color og = BackgroundImage.color; og.a = 0;
            BackgroundImage.raycastTarget = false;
            StartCoroutine(ChangeImageColor(BackgroundImage, BackgroundImage.color, og, animationDuration, true));
            Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.CloseNoteBook);
            AllButtonsSetActive(false);

            OpenMenuButton.image.color = new Color(1, 1, 1, 0);
        }
    }

    /// <summary>
    /// t advances by unscaledDeltaTime / duration, so the animation runs while time is stopped. For
    /// example, a duration of 0.5 s at about 60 fps adds about 0.033 per frame, which takes about
    /// 30 frames. The last step can push t past 1, so the final assignment snaps exactly to the
    /// target rotation.
    /// </summary>
    IEnumerator OpenCloseBookRotation(RectTransform rect, float duration, float originRotation, float targetRotation, AnimationCurve curve)
    {
        Quaternion origin_Rotation = Quaternion.Euler(0, 0, originRotation);
        rect.localRotation = origin_Rotation;
        Quaternion target_Rotation = Quaternion.Euler(0, 0, targetRotation);

        float t = 0f; // 0 to 1
        float curRotation = originRotation;
        while (t < 1f)
        {
            t += Time.unscaledDeltaTime / duration;
            rect.localRotation = Quaternion.Lerp(origin_Rotation, target_Rotation, curve.Evaluate(t));
            yield return null;
        }
        rect.localRotation = target_Rotation;
    }

    /// <summary>
    /// Both offsets share one curve value per frame, so the panel's corners move together. As with
    /// rotation, the end is snapped to the exact target offsets.
    /// </summary>
    IEnumerator OpenCloseBookMovement(RectTransform rect, float duration, Vector2 origin_offsetMin, Vector2 origin_offsetMax, Vector2 target_offsetMin, Vector2 target_offsetMax, AnimationCurve curve)
    {
        rect.offsetMin = origin_offsetMin;
        rect.offsetMax = origin_offsetMax;
        float t = 0f;
        while (t < 1)
        {
            t += Time.unscaledDeltaTime / duration;
            rect.offsetMin = Vector2.Lerp(origin_offsetMin, target_offsetMin, curve.Evaluate(t));
            rect.offsetMax = Vector2.Lerp(origin_offsetMax, target_offsetMax, curve.Evaluate(t));
            yield return null;
        }
        rect.offsetMin = target_offsetMin;
        rect.offsetMax = target_offsetMax;
    }

    /// <summary>
    /// The image is activated first so a fade-in is visible. Mathf.SmoothStep clamps t, so
    /// overshooting past 1 does not matter. At the end the image is hidden only if disableAtEnd is
    /// set and the book has not been reopened during the fade.
    /// </summary>
    IEnumerator ChangeImageColor(Image img, Color originColor, Color targetColor, float duration, bool disableAtEnd)
    {
        img.color = originColor;
        img.gameObject.SetActive(true);
        float t = 0f;
        while (t < 1)
        {
            t += Time.unscaledDeltaTime / duration;
            img.color = Color.Lerp(originColor, targetColor, Mathf.SmoothStep(0, 1, t));
            yield return null;
        }
        img.color = targetColor;
        if (disableAtEnd && !bookIsGoingToBeActive)
        {
            img.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Settings has no tab of its own among the four buttons, so all four go back to the background
    /// container and stay clickable.
    /// </summary>
    public void OnSettingsButtonPressed(bool playSound = true)
    {
        NPCCluesMainPanel.SetActive(false);
        keyCharactersPanel.SetActive(false);
        MenuPanel.SetActive(false);
        statPanel.SetActive(false);
        settingsPanel.SetActive(true);

        OpenNpcCluesButton.transform.SetParent(BackgroundButtons.transform);
        OpenNpcCluesButton.interactable = true;
        OpenKeyCharactersButton.transform.SetParent(BackgroundButtons.transform);
        OpenKeyCharactersButton.interactable = true;
        OpenMenuButton.transform.SetParent(BackgroundButtons.transform);
        OpenMenuButton.interactable = true;
        openStatsButton.transform.SetParent(BackgroundButtons.transform);
        openStatsButton.interactable = true;
        SetNotebookMainSprite(settingsPanelSprite);

        if (playSound)
        {
            Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.FlippingPages);
        }
    }

    /// <summary>
    /// i is cast straight to Settings.SelectableLanguages, so each UI button must pass a valid
    /// index of that enum.
    /// </summary>
    public void OnLanguageButtonPressed(int i)
    {
        Debug.Log("MainMenuController -- OnChangeLanguage");
        Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.PressMenuButton);
        Singleton<LocalizationController>.Instance.SelectLanguage((Settings.SelectableLanguages)i);

        Singleton<LocalizationController>.Instance.UpdateLanguage();

        StartCoroutine(LoadingLanguage());
    }

    /// <summary>
    /// The settings buttons stay non-interactable until LocalizationController reports that loading
    /// has finished, which blocks a second language change from starting mid-load.
    /// </summary>
    IEnumerator LoadingLanguage()
    {
        SettingsButtons.interactable = false;

        while (Singleton<LocalizationController>.Instance.IsLoadingLanguage)
            yield return null;

        SettingsButtons.interactable = true;

        Debug.Log(Singleton<GameController>.Instance.settings.GetLanguage());
    }

    public void OnCreditsButtonPressed()
    {

    }

    /// <summary>
    /// The slider's raw value is passed to AudioManager unchanged, so the slider's range sets the
    /// volume range.
    /// </summary>
    public void OnMusicChange()
    {
        Singleton<AudioManager>.Instance.SetMusicVolume(MusicSlider.value);
    }

    public void OnSFXChange()
    {
        Singleton<AudioManager>.Instance.SetSFXVolume(SFXSlider.value);
    }

    public void OnExitButtonPressed()
    {
        Singleton<GameController>.Instance.MainMenu();
    }

    /// <summary>
    /// For ids already cached, UpdateNPCPanels only refreshes and never adds to the dictionary, so
    /// enumerating Keys here is not disturbed. Each refreshed panel also calls
    /// TutorialController.OnClueFound once.
    /// </summary>
    public void UpdateCluesFound()
    {
        foreach (int npcID in currentNPCPanels.Keys)
        {
            UpdateNPCPanels(npcID);
        }
    }

    /// <summary>
    /// The pattern below is shared by every page switch: show one panel and hide the rest, move the
    /// selected tab into ForegroundButtons and disable it, return the other tabs to
    /// BackgroundButtons and enable them, then swap the sprite. Clues are refreshed before this
    /// page is shown.
    /// </summary>
    public void OnNPCCluePanelPressed(bool playSound = true)
    {
        UpdateCluesFound();
        NPCCluesMainPanel.SetActive(true);
        keyCharactersPanel.SetActive(false);
        MenuPanel.SetActive(false);
        statPanel.SetActive(false);
        settingsPanel.SetActive(false);
        OpenNpcCluesButton.transform.SetParent(ForegroundButtons.transform);
        OpenNpcCluesButton.interactable = false;
        OpenKeyCharactersButton.transform.SetParent(BackgroundButtons.transform);
        OpenKeyCharactersButton.interactable = true;
        OpenMenuButton.transform.SetParent(BackgroundButtons.transform);
        OpenMenuButton.interactable = true;
        openStatsButton.transform.SetParent(BackgroundButtons.transform);
        openStatsButton.interactable = true;
        SetNotebookMainSprite(NPCPanelSprite);
        if (playSound)
        {
            Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.FlippingPages);
        }

    }

    /// <summary>
    /// Same page-switch pattern; the menu tab is the one brought to the front.
    /// </summary>
    public void OnMenuPressed(bool playSound = true)
    {
        NPCCluesMainPanel.SetActive(false);
        keyCharactersPanel.SetActive(false);
        MenuPanel.SetActive(true);
        statPanel.SetActive(false);
        settingsPanel.SetActive(false);
        OpenNpcCluesButton.transform.SetParent(BackgroundButtons.transform);
        OpenNpcCluesButton.interactable = true;
        OpenKeyCharactersButton.transform.SetParent(BackgroundButtons.transform);
        OpenKeyCharactersButton.interactable = true;
        OpenMenuButton.transform.SetParent(ForegroundButtons.transform);
        OpenMenuButton.interactable = false;
        openStatsButton.transform.SetParent(BackgroundButtons.transform);
        openStatsButton.interactable = true;
        SetNotebookMainSprite(MenuPanelSprite);
        if (playSound)
        {
            Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.FlippingPages);
        }
    }

    /// <summary>
    /// Same page-switch pattern; OpenCloseBook calls this with false when the book opens without
    /// the clue page.
    /// </summary>
    public void OnKeyCharactersPanelPressed(bool playSound = true)
    {
        NPCCluesMainPanel.SetActive(false);
        keyCharactersPanel.SetActive(true);
        MenuPanel.SetActive(false);
        statPanel.SetActive(false);
        settingsPanel.SetActive(false);

        OpenNpcCluesButton.transform.SetParent(BackgroundButtons.transform);
        OpenNpcCluesButton.interactable = true;
        OpenKeyCharactersButton.transform.SetParent(ForegroundButtons.transform);
        OpenKeyCharactersButton.interactable = false;
        OpenMenuButton.transform.SetParent(BackgroundButtons.transform);
        OpenMenuButton.interactable = true;
        openStatsButton.transform.SetParent(BackgroundButtons.transform);
        openStatsButton.interactable = true;
        SetNotebookMainSprite(keyCharactersPanelSprite);
        if (playSound)
        {
            Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.FlippingPages);
        }
    }

    /// <summary>
    /// Same page-switch pattern; the stats tab is the one brought to the front.
    /// </summary>
    public void OnStatsPanelPressed(bool playSound = true)
    {
        NPCCluesMainPanel.SetActive(false);
        keyCharactersPanel.SetActive(false);
        MenuPanel.SetActive(false);
        statPanel.SetActive(true);
        settingsPanel.SetActive(false);

        OpenNpcCluesButton.transform.SetParent(BackgroundButtons.transform);
        OpenNpcCluesButton.interactable = true;
        OpenKeyCharactersButton.transform.SetParent(BackgroundButtons.transform);
        OpenKeyCharactersButton.interactable = true;
        OpenMenuButton.transform.SetParent(BackgroundButtons.transform);
        OpenMenuButton.interactable = true;
        openStatsButton.transform.SetParent(ForegroundButtons.transform);
        openStatsButton.interactable = false;
        SetNotebookMainSprite(statsPanelSprite);
        if (playSound)
        {
            Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.FlippingPages);
        }
    }

    /// <summary>
    /// Only interactability changes here; the tabs keep their parents and stay active, so a later
    /// page switch can turn individual tabs back on.
    /// </summary>
    void AllButtonsSetActive(bool value)
    {
        OpenNpcCluesButton.interactable = value;
        OpenKeyCharactersButton.interactable = value;
        OpenMenuButton.interactable = value;
        openStatsButton.interactable = value;
    }

    void SetNotebookMainSprite(Sprite s)
    {
        NotebookMainImage.sprite = s;
    }

    /// <summary>
    /// These toggle the whole controller GameObject; deactivating it stops any coroutines it is
    /// running, including the open and close animations.
    /// </summary>
    public void EnableNotebook()
    {
        this.gameObject.SetActive(true);
    }

    public void DisableNotebook()
    {
        this.gameObject.SetActive(false);
    }
}
