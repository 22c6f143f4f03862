/*
 * An expandable panel in a tree of encounter panels linked through IPanel, knowing its parent,
 * siblings and children. Pressing a closed panel slides the siblings and itself to the top, hides
 * the siblings, grows the background downward, shows the children and records itself as
 * lastOpenPanel. Pressing again reverses these steps and hands lastOpenPanel back to the parent.
 * Start captures the background offsets and the enabled and faded colours that EnablePanel and
 * DisablePanel apply. SetPanelTitle must run before Start and before any enable or disable call,
 * since it finds panelTitleText.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelElementController : MonoBehaviour, IPanel
{
    [SerializeField] RunesMatchingSettings runeSettings;
    public GameObject panelContainerGameObject;
    [SerializeField] ColorCode colorCodeSettings;
    [SerializeField] RectTransform title;
    private Text panelTitleText;
    [SerializeField] RectTransform container;
    [SerializeField] RectTransform backgroundRect;
    [SerializeField] Image runeImage;

    public RectTransform thisRectTransform;
    public Button panelButton;
    public Image panelImage;
    /// <summary>
    /// True while the open or close animation runs; the button is not interactable for that whole
    /// time.
    /// </summary>
    [HideInInspector] public bool PlayingPressAnimation;

    PanelElementController parentPanel;
    List<IPanel> siblingPanels = new List<IPanel>();
    List<IPanel> panelChildren = new List<IPanel>();

    bool isStartPanel;
    float animationSpeed = 25f;
    float duration = 0.3f;
    /// <summary>
    /// Starts closed and flips only at the end of each completed animation.
    /// </summary>
    bool closed = true;
    Vector2 animationMidwayPosition;
    Vector2 animationEndPosition;

    float animationDelay;

    Vector2 openOffsetMax;
    Vector2 openOffsetMin;

    Vector2 closedOffsetMax;
    Vector2 closedOffsetMin;

    Vector2 originalPosition;
    Vector2 topAnchoredPosition;

    [HideInInspector] public int PanelLevel;

    Color enabledPanelImageColor;
    Color enabledPanelTitleColor;
    Color enabledPanelRuneColor;

    Color disabledPanelImageColor;
    Color disabledPanelTitleColor;
    Color disabledPanelRuneColor;

    void Start()
    {
        openOffsetMax = new Vector2(container.offsetMax.x + backgroundRect.offsetMax.x, backgroundRect.offsetMax.y);
        // The open bottom edge keeps the background's own left offset but takes its bottom from
        // container, so opening stretches the background down over the container.
        openOffsetMin = new Vector2(backgroundRect.offsetMin.x, container.offsetMin.y);

        closedOffsetMax = backgroundRect.offsetMax;
        closedOffsetMin = backgroundRect.offsetMin;

        topAnchoredPosition = new Vector2(0, 0);

        // EnablePanel restores the colours read here, so SetPanelColor, called through
        // SetPanelTitle, must already have run.
        enabledPanelImageColor = panelImage.color;
        enabledPanelTitleColor = panelTitleText.color;
        enabledPanelRuneColor = runeImage.color;

        // The faded versions keep the same RGB with alpha 0.
        disabledPanelImageColor = new Color(panelImage.color.r, panelImage.color.g, panelImage.color.b, 0);
        disabledPanelTitleColor = new Color(panelTitleText.color.r, panelTitleText.color.g, panelTitleText.color.b, 0);
        disabledPanelRuneColor = new Color(runeImage.color.r, runeImage.color.g, runeImage.color.b, 0);

    }

    public void OpenPanel()
    {
        StartCoroutine(OpenPanelAnimation());
    }

    //Moves panel to the top position
    public void ToTopPosition()
    {
        // Saved so ToOriginalPosition can return here.
        originalPosition = thisRectTransform.anchoredPosition;
        StartCoroutine(LerpToPosition(originalPosition, topAnchoredPosition, thisRectTransform));
    }

    //Moves back to its original anchor position
    public void ToOriginalPosition()
    {
        StartCoroutine(LerpToPosition(topAnchoredPosition, originalPosition, thisRectTransform));
    }

    /// <summary>
    /// Eases instead of interpolating linearly: each frame covers unscaledDeltaTime × 25 of the
    /// remaining distance, about 42% at 60 fps. t grows by unscaledDeltaTime / duration and the
    /// loop stops once it reaches duration, so with 0.3 it ends after about 0.09 s (six frames at
    /// 60 fps). The last line snaps across the roughly 4% still left.
    /// </summary>
    IEnumerator LerpToPosition(Vector2 startPosition, Vector2 endPosition, RectTransform movingRectTransform)
    {
        float t = 0.0f;

        Vector2 originPosition = startPosition;

        while (t < duration)
        {
            t += Time.unscaledDeltaTime / duration;

            startPosition = Vector2.Lerp(startPosition, endPosition, Time.unscaledDeltaTime * animationSpeed);
            movingRectTransform.anchoredPosition = startPosition;
            yield return null;
        }

        movingRectTransform.anchoredPosition = endPosition;
    }

    IEnumerator OpenPanelAnimation()
    {
        PlayingPressAnimation = true;
        panelButton.interactable = false;
        // Waits one frame after locking the button, before anything moves.
        yield return null;

        if (closed)
        {

            Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.Inspect_attack);

            foreach (IPanel panel in siblingPanels)
            {
                // Each sibling starts its own coroutine and moves alongside this panel, which
                // waits only for its own slide.
                panel.ToTopPosition();
            }

            originalPosition = thisRectTransform.anchoredPosition;

            // The position is recorded right before the slide, so closing can return here.
            yield return LerpToPosition(originalPosition, topAnchoredPosition, thisRectTransform);

            // Siblings are deactivated only after this panel reaches the top.
            DisableSiblingPanels();

            // Yielding waits for the background to finish growing before the children appear.
            yield return StartCoroutine(ChangeHeight(closedOffsetMin, openOffsetMin, backgroundRect));

            EnableChildPanels();

            Singleton<EncounterPanelController>.Instance.lastOpenPanel = this;

            closed = !closed;
        }

        else
        {
            Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.Close_inspect);


            // Closing reverses the open order: the children go first, then the background shrinks,
            // then the siblings come back.
            DisableChildPanels();

            yield return ChangeHeight(openOffsetMin, closedOffsetMin, backgroundRect);

            EnableSiblingPanels();

            foreach (IPanel panel in siblingPanels)
            {
                panel.ToOriginalPosition();
            }
            
            // Returns to the position saved when this panel opened.
            yield return LerpToPosition(topAnchoredPosition, originalPosition, thisRectTransform);

            //when going back change the parent panel to a lower level
            Singleton<EncounterPanelController>.Instance.lastOpenPanel = parentPanel;


            closed = !closed;
        }

        // The button is re-enabled only after the full sequence has played.
        panelButton.interactable = true;

        PlayingPressAnimation = false;
    }

    IEnumerator ChangeWidth(Vector2 startOffsetMax, Vector2 endOffsetMax, RectTransform movingRectTransform)
    {
        float t = 0.0f;

        while (t < duration)
        {
            t += Time.unscaledDeltaTime / duration;
            startOffsetMax = Vector2.Lerp(startOffsetMax, endOffsetMax, Time.unscaledDeltaTime * animationSpeed);
            movingRectTransform.offsetMax = startOffsetMax;

            yield return null;
        }
        backgroundRect.offsetMax = endOffsetMax;
    }

    /// <summary>
    /// Uses the same easing and timing as LerpToPosition, applied to offsetMin. The final snap
    /// writes backgroundRect, which is the rect every call here passes in.
    /// </summary>
    IEnumerator ChangeHeight(Vector2 startOffsetMin, Vector2 endOffsetMin, RectTransform movingRectTransform)
    {
        float t = 0.0f;

        while (t < duration)
        {
            t += Time.unscaledDeltaTime / duration;
            startOffsetMin = Vector2.Lerp(startOffsetMin, endOffsetMin, Time.unscaledDeltaTime * animationSpeed);
            movingRectTransform.offsetMin = startOffsetMin;

            yield return null;
        }

        backgroundRect.offsetMin = endOffsetMin;
    }

    //Set by ObjectController
    public void SetPanelLevel(int level)
    {
        PanelLevel = level;
    }

    //Set parent panel for future references
    public void SetParentPanel(PanelElementController parentPanel)
    {
        this.parentPanel = parentPanel;
    }

    public void AddChildToThisPanel(IPanel panelGameObject)
    {
        panelChildren.Add(panelGameObject);
    }

    public void AddSiblingToThisPanel(IPanel panel)
    {
        siblingPanels.Add(panel);
    }

    public void SetAnimationDelay(float newDelay)
    {
        animationDelay = newDelay;
    }

    public void SetPanelTitle(string displayName, PlayerStats.ActionType actionType)
    {
        panelTitleText = title.gameObject.GetComponent<Text>();
        panelTitleText.text = displayName;
        // The colour is set here, before Start records it as the enabled colour.
        SetPanelColor(actionType);
    }


    private void EnableSiblingPanels()
    {
        foreach(IPanel panel in siblingPanels)
        {
            panel.EnablePanel(); 
        }
    }
    private void DisableSiblingPanels()
    {
        foreach(IPanel panel in siblingPanels)
        {
            panel.DisablePanel(); 
        }
    }
    private void EnableChildPanels()
    {
        foreach(IPanel panel in panelChildren)
        {
            panel.EnablePanel(); 
        }
    }
    private void DisableChildPanels()
    {
        foreach(IPanel panel in panelChildren)
        {
            panel.DisablePanel(); 
        }
    }

    public void DisablePanel()
    {
        panelButton.interactable = false;

        // Alpha goes to 0 before deactivation, so the panel stays invisible if it is reactivated
        // before EnablePanel runs.
        panelImage.color = disabledPanelImageColor;
        panelTitleText.color = disabledPanelTitleColor;
        runeImage.color = disabledPanelRuneColor;


        // Deactivating the GameObject also stops any coroutine still running on this component.
        gameObject.SetActive(false); 
    }

    public void EnablePanel()
    {
        gameObject.SetActive(true);

        panelButton.interactable = true;

        panelImage.color = enabledPanelImageColor;
        panelTitleText.color = enabledPanelTitleColor;
        runeImage.color = enabledPanelRuneColor;
    }

    public void SetPanelRune(PlayerStats.ActionType actionType)
    {
        // The sprite comes from runeSettings for the given action type.
        runeImage.sprite = runeSettings.GetRuneSprite(actionType);
    }

    void SetPanelColor(PlayerStats.ActionType actionType)
    {
        // Escape and any unlisted type keep the current panel colour.
        Color defaultImageColor = panelImage.color;
        switch (actionType)
        {
            case PlayerStats.ActionType.Befriend:
                defaultImageColor = colorCodeSettings.BefriendColor;
                break;
            case PlayerStats.ActionType.Intimidate:
                defaultImageColor = colorCodeSettings.IntimidateColor;
                break;
            case PlayerStats.ActionType.Reason:
                defaultImageColor = colorCodeSettings.ReasonColor;
                break;
            case PlayerStats.ActionType.Trick:
                defaultImageColor = colorCodeSettings.TrickColor;
                break;
            case PlayerStats.ActionType.Escape:
                break;
            default:
                break;
        }
        panelImage.color = defaultImageColor;
    }
}
