using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Drives the dialogue overlay: the portraits, the speech bubble, the letterbox and the pause
/// image. It covers encounter dialogue and player comments, which share one text field and one
/// click flag.
/// </summary>
public class SpeechCanvas : Singleton<SpeechCanvas>
{   
    [Header("Settings")]
    public SpeechCanvasSettings CurrentSettings;
    // The sprite of a basic speech bubble
    [Header("Sprites")]
    public Sprite SpeechBubble;
    // The sprite of a speech bubble with dotted lines, used for when Loki is thinking
    public Sprite ThinkingBubble;
    // The main canvas group
    [Header("References"), SerializeField]
    private CanvasGroup MainCanvasGroup;
    // The main speech bubble
    [SerializeField]
    private TextMeshProUGUI speechBubbleText;
    // The object containing the speech bubble
    [SerializeField]
    private RectTransform SpeechBubbleObject;
    // The letterbox canvas group
    [SerializeField]
    private CanvasGroup LetterboxCanvasGroup;
    // The upper part of the letterbox
    [SerializeField]
    private Image UpperBar;
    // The lower part of the letterbox
    [SerializeField]
    private Image LowerBar;
    // The pause image
    [SerializeField]
    private Image PauseImage;
    // The image containing the characters
    [SerializeField]
    private Image CharactersImage;
    // The Loki image
    public Image Loki;
    // The Gunther image
    public Image Gunther;
    // The Felix image
    public Image Felix;
    // The Hel image
    public Image Hell;
    // The Einherjer image
    public Image Einherjer;
    // The Angrboda image
    public Image Angrboda;
    private UnityEngine.UI.Image ActiveNPC;
    // Whether the current line of text has been clicked or not
    private bool hasBeenClicked;
    // Whether a dialogue text appear is in progress or not
    private bool dialogueInProgress;
    // Whether there is a player comment in progress
    public bool commentInProgress;
    // The image component attached to the speech bubble
    private Image SpeechBubbleImage;
    // Whether the main canvas is enabled or not
    private bool MainCanvasIsEnabled;
    // The dialogue text appearing speed - 1 is slow, 20 is fast
    public int textSpeed = 5;

    /// <summary>
    /// Initialize the canvas elements.
    /// </summary>
    public override void Initialize(GameStateChanged_Args state_args)
    {    
        // Cached for ChangeDialogueSprite, so Initialize must run before SetEncounterData or
        // OnPlayerComment.
        SpeechBubbleImage = SpeechBubbleObject.GetComponent<Image>();
        // Marked enabled first so the next call passes SetActiveState's change-of-state guard and
        // really fades the canvas out and hides the letterbox. Marked disabled, that call would do
        // nothing.
        MainCanvasIsEnabled = true;
        dialogueInProgress = false;
        SetActiveState(false);
        // Also clears Game.Instance.TutorialMessageInProgress.
        SetPauseState(false);
    }

    /// <summary>
    /// Turns off the visibility of the different characters.
    /// </summary>
    private void ResetImages()
    {
        Gunther.gameObject.SetActive(false);
        Felix.gameObject.SetActive(false);
        Hell.gameObject.SetActive(false);
        Loki.gameObject.SetActive(false);
        Einherjer.gameObject.SetActive(false);
        Angrboda.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the Image of the current NPC.
    /// </summary>
    public Image getCurrentNPC() {
        // Only key characters have a portrait here. Any other NPC yields null, and callers check
        // for it.
        if (Game.Instance.CurrentEncounter.TheNPC.MyType != NPCType.Key) {
            return null;
        }

        // Relies on MyType being Key only for KeyCharacter instances, otherwise this cast throws.
        KeyCharacterType current = ((KeyCharacter)Game.Instance.CurrentEncounter.TheNPC).Type;

        switch (current) {
            case KeyCharacterType.Gunther:
                return Gunther;
            case KeyCharacterType.Helen:
                return Hell;
            case KeyCharacterType.Fenrir:
                return Felix;
            // The End variants reuse the portrait of the same character.
            case KeyCharacterType.GuntherEnd:
                return Gunther;
            case KeyCharacterType.HelenEnd:
                return Hell;
            case KeyCharacterType.FenrirEnd:
                return Felix;
            case KeyCharacterType.Einhjerjer:
                return Einherjer;
            case KeyCharacterType.Car:
                return Angrboda;
            // An unmapped key type logs an error and falls back to the Loki image, so a key NPC
            // never yields null.
            default:
                Debug.LogError("There is no image for: " + current);
                return Loki;
        }
    }

    /// <summary>
    /// Enable/disable the main canvas and automatically enables/disables the letterbox and pause symbol as well.
    /// </summary>
    public void SetActiveState(bool enable, bool alsoEnableLetterBox = true)
    {
        // Acts only on a change of state, so repeated calls do not restart the fade or clear the
        // text again.
        if (enable && !MainCanvasIsEnabled) {
            ClearText();
            if (alsoEnableLetterBox) {
                SetLetterBoxState(true);
            }
            StartCoroutine(FadeInCanvasGroup(MainCanvasGroup, CurrentSettings.MainCanvasFadeDuration,0,1));
            MainCanvasIsEnabled = true;
        }
        else if (!enable && MainCanvasIsEnabled) {
            StartCoroutine(FadeInCanvasGroup(MainCanvasGroup, CurrentSettings.MainCanvasFadeDuration,1,0));
            // The letterbox vanishes at once while the main group is still fading out.
            SetLetterBoxState(false);
            ClearText();
            MainCanvasIsEnabled = false;
        }
    }

    /// <summary>
    /// Set the visibility of the letterbox to be either visible or invisible.
    /// </summary>
    /// <param name="enable">Whether the letterbox should be visible or not</param>
    private void SetLetterBoxState(bool enable)
    {
        if (enable) {
            LetterboxCanvasGroup.alpha = 1;
        }
        else {
            LetterboxCanvasGroup.alpha = 0;
        }
    }

    /// <summary>
    /// Enables the letterbox without any dialogue portion
    /// </summary>
    public void OnlyEnableLetterBox()
    {
        // Hides both portraits and the bubble, so only the letterbox shows while the main group
        // fades in from 0.
        SetBothCharactersAsInactice();
        SetLetterBoxState(true);
        SetSpeechBubbleState(false);
        StartCoroutine(FadeInCanvasGroup(MainCanvasGroup, CurrentSettings.MainCanvasFadeDuration, 0, 1));
    }

    /// <summary>
    /// Fades the given canvas group from the start alpha to the target alpha.
    /// </summary>
    IEnumerator FadeInCanvasGroup(CanvasGroup cv,float duration, float startAlpha, float targetAlpha) {
        // Uses unscaled time so fades still run while the game is paused. With a 0.5 s duration at
        // 60 fps, t reaches 1 after about 30 frames. A zero duration ends after one frame, and a
        // negative one never finishes.
        cv.alpha = startAlpha;

        float t = 0;
        float curAlpha = startAlpha;

        while (t < 1) {
            t += Time.unscaledDeltaTime/duration;
            curAlpha = Mathf.SmoothStep (startAlpha, targetAlpha, t);
            cv.alpha = curAlpha;
            yield return null;
        }
        cv.alpha = targetAlpha;
    }

    /// <summary>
    /// Set the visibility of the pause image
    /// </summary>
    /// <param name="enable">Whether the pause image should be visible or not</param>
    private void SetPauseState(bool enable)
    {
        // The pause image also drives Game.Instance.TutorialMessageInProgress, so both always
        // change together.
        Color pausecolor = PauseImage.color;
        if (enable) {
            pausecolor.a = 1;
            PauseImage.gameObject.SetActive(true);
            Game.Instance.TutorialMessageInProgress = true;
        }
        else {

            pausecolor.a = 0;
            PauseImage.gameObject.SetActive(false);
            Game.Instance.TutorialMessageInProgress = false;
        }
        PauseImage.color = pausecolor;
    }

    /// <summary>
    /// Clear the text in the speech bubble portion
    /// </summary>
    private void ClearText()
    {
        speechBubbleText.SetText(string.Empty);
    }

    /// <summary>
    /// Set the visibility of the speech bubble portion
    /// </summary>
    /// <param name="enable">Whether the speech bubble should be visible or not</param>
    private void SetSpeechBubbleState(bool enable)
    {
        // Text is cleared on both paths so stale text never shows when the bubble reappears.
        if (enable) {
            ClearText();
            SpeechBubbleObject.gameObject.SetActive(true);
        }
        else {
            SpeechBubbleObject.gameObject.SetActive(false);
            ClearText();
        }
    }

    /// <summary>
    /// Performs the set-up of the speech enabled canvas
    /// </summary>
    public void SetEncounterData()
    {
        // turn off the candidate for the active NPC, if one is set
        if(ActiveNPC != null) {
            // When the new NPC is not a key character, npc is null and ActiveNPC keeps the
            // previous, now hidden, image.
            ActiveNPC.gameObject.SetActive(false);
        }

        // set the new possible candidate for the active NPC
        UnityEngine.UI.Image npc = getCurrentNPC();

        // cache away the NPC information, including their type
        NPC encounteredNPC = Game.Instance.CurrentEncounter.TheNPC;
        // Non-key NPCs are reported to the audio handler as None.
        KeyCharacterType encounteredKeyNPCType = KeyCharacterType.None;

        if(encounteredNPC is KeyCharacter) {
            encounteredKeyNPCType = ((KeyCharacter)encounteredNPC).Type;
        }

        // set the next background music/ambience value
        Singleton<AudioEventHandler>.Instance.SetTalkingNPC(encounteredKeyNPCType, encounteredNPC.Agent.NpcController.npcGender);

        // if the npc is not null, specify it as the main character from now on
        if(npc != null) {
            ActiveNPC = npc;
        }

        // actually disable the speech bubble, turn on the images and set the speech bubble to pop up instead
        SetSpeechBubbleState(false);
        SetBothCharactersAsActive();
        SetActiveState(true);
        ChangeDialogueSprite(SpeechBubble);
        Singleton<EncounterPanelController>.Instance.playerTalking = true;
    }

    /// <summary>
    /// Starts the player dialogue function.
    /// </summary>
    /// <param name="text">The text to display in the dialogue box</param>
    public IEnumerator StartPlayerDialogue(string text)
    {
        // Null or space-only text skips the whole exchange and only yields one frame.
        if (!ConsistsOnlyOfWhiteSpace(text)) {
            SetSpeechBubbleState(true);
        }
        if (!ConsistsOnlyOfWhiteSpace(text)) {
            SetCharactersTint(true);

            EncounterPanelController EPC = Singleton<EncounterPanelController>.Instance;
            EPC.playerTalking = true;

            // A plain "..." line plays no talking sound.
            if (!text.Equals("...")) {
                Singleton<AudioEventHandler>.Instance.LokeTalking();
            }

            Loki.color = Color.white;
            Loki.gameObject.SetActive(true);

            // this rather joke OR condition check determines if to force flip the dialogue bubble and the characters image,
            // as it determines the orientation of the overall camera and the player's flipped state 
            if(Singleton<PlayerController>.Instance.camera.IsMirrored != Singleton<PlayerController>.Instance.player.IsPlayerFlipped) {
                SpeechBubbleObject.transform.localScale = new Vector3(-1,1,1);
                CharactersImage.transform.localScale    = new Vector3(-1,1,1);
            }
            else {
                SpeechBubbleObject.transform.localScale = new Vector3(1,1,1);
                CharactersImage.transform.localScale    = new Vector3(1,1,1);
            }

            // Returns only once the full line is shown and then clicked.
            yield return TextAppearOverTime(text);

            EPC.playerTalking = false;
        }
        yield return null;
    }

    /// <summary>
    /// Starts the npc dialogue function.
    /// </summary>
    /// <param name="text">The text to display in the dialogue box</param>
    public IEnumerator StartNPCDialogue(string text)
    {
        if (!ConsistsOnlyOfWhiteSpace(text)) {
            SetSpeechBubbleState(true);
        }
        if (!ConsistsOnlyOfWhiteSpace(text)) {
            SetCharactersTint(false);

            EncounterPanelController EPC = Singleton<EncounterPanelController>.Instance;
            EPC.npcTalking = true;

            // Both the three-dot and the single ellipsis character count as silence for NPCs.
            if(!text.Equals("...") && !text.Equals("…")) {
                KeyCharacterType encounteredKeyNPCType = Game.Instance.CurrentEncounter.TheNPC is KeyCharacter keyNPC ? keyNPC.Type : KeyCharacterType.None;
                Singleton<AudioEventHandler>.Instance.NPCTalking(encounteredKeyNPCType);
            }

            // this rather joke OR condition check determines if to force flip the dialogue bubble and the characters image,
            // as it determines the orientation of the overall camera and the player's flipped state 
            if(Singleton<PlayerController>.Instance.camera.IsMirrored != Singleton<PlayerController>.Instance.player.IsPlayerFlipped) {
                SpeechBubbleObject.transform.localScale = new Vector3(1,1,1);
                CharactersImage.transform.localScale    = new Vector3(-1,1,1);
            }
            else {
                SpeechBubbleObject.transform.localScale = new Vector3(-1,1,1);
                CharactersImage.transform.localScale    = new Vector3(1,1,1);
            }

            yield return TextAppearOverTime(text);

            EPC.npcTalking = false;
        }
        yield return null;
    }

    /// <summary>
    /// Starts the player comment function. A comment can pause the game for the player to read the comment, or they
    /// can be displayed for a duration.
    /// </summary>
    /// <param name="text">The comment text to display</param>
    /// <param name="freezeTime">Whether the comment waits for player input instead of disappearing by itself</param>
    /// <param name="commentAppearanceDuration">How long the comment stays visible when it disappears by itself</param>
    public void OnPlayerComment(string text, bool freezeTime, float commentAppearanceDuration = 4.0f) {
        // Blank text returns before anything changes, leaving commentInProgress as it was.
        string lokiText = string.Empty;

        if (!ConsistsOnlyOfWhiteSpace(text)) {
            // remember a comment is in progress, as this (coincidentally) changes the input state of the player,
            // so they cannot interact with object in the game world
            commentInProgress = true;
            // While a self-closing comment is showing, the canvas setup is skipped. The new text
            // still starts its own coroutine.
            if(!dialogueInProgress) {
                SetSpeechBubbleState(true);

                // only show the Letterbox regardless of the character size when the game is paused
                if(freezeTime) {
                    // Only a freezing comment shows the letterbox. Otherwise the canvas opens
                    // without it.
                    SetActiveState(true);
                }
                else {
                    SetActiveState(true, false);
                }

                // since a dialogue box is opened (for at least a moment), change the sprite of the dialogue box to showing
                // a thinking sprite over an actual dialogue box
                ChangeDialogueSprite(ThinkingBubble);
            }
            lokiText = text;
            Loki.color = Color.white;
            Loki.gameObject.SetActive(true);
            // Comments always use the unmirrored layout, whatever the camera or player
            // orientation.
            SpeechBubbleObject.transform.localScale = new Vector3(1,1,1);
            CharactersImage.transform.localScale = new Vector3(1,1,1);
            if(ActiveNPC != null) {
                ActiveNPC.gameObject.SetActive(false);
            }
        }
        else {
            return;
        }

        // call the appropriate coroutine which will display the comment
        if(freezeTime) {
            // The pause is set before the coroutine starts, and that coroutine clears it after the
            // closing click.
            SetPauseState(true);
            StartCoroutine(TextAppearOverTimeWaitForInput(lokiText));
        }
        else {
            StartCoroutine(TextAppearOverTimeWithAutoDisappear(lokiText, commentAppearanceDuration));
        }
    }

    /// <summary>
    /// Animates the dialogue text.
    /// </summary>
    /// <param name="text">The text to display</param>
    public IEnumerator TextAppearOverTime(string text) {
        // Reveals textSpeed characters per frame and then waits for a click. With textSpeed 5 and
        // 12 characters, frames show 0, 5, 10 and then 12 characters. A click mid-reveal jumps to
        // the full text and is consumed, so a second click ends the line.
        hasBeenClicked = false;

        EncounterPanelController EPC = Singleton<EncounterPanelController>.Instance;

        string currentString = string.Empty;
        int currentIndex = 0;
        while (!hasBeenClicked || currentString.Length < text.Length) {
            if (hasBeenClicked) {
                hasBeenClicked = false;
                currentIndex = text.Length;
            }
            currentString = text.Substring(0, currentIndex);
            // textSpeed must be positive, otherwise the reveal never advances.
            currentIndex += textSpeed;

            if(currentIndex > text.Length) {
                currentIndex = text.Length;
            }
            speechBubbleText.SetText(currentString);
            // The skip flag is cleared every frame while the text is being revealed.
            EPC.skipDialogue = false;
            yield return null;
        }
        // Ensures the full line stays shown even if the loop ended on a partial string.
        speechBubbleText.SetText(text);
    }

    /// <summary>
    /// Animates the dialogue text, but with no way of skipping. It displays the passed text for a set duration.
    /// It also, makes sure that there is no other dialogue which is also appearing at the same time.
    /// </summary>
    /// <param name="text">The text to display</param>
    /// <param name="textAppearanceDuration">How long the text should remain visible</param>
    public IEnumerator TextAppearOverTimeWithAutoDisappear(string text, float textAppearanceDuration) {
        // Waits until no other dialogue or encounter is showing. If it had to wait, the portraits
        // may have been left in another layout, so they are reset.
        bool resetImagesAfterWaiting = false;
        while(dialogueInProgress || Game.Instance.EncounterIsInProgress) {
            yield return null;
            resetImagesAfterWaiting = true;
        }

        // The time while waiting for the above loop causes images to be left in respective configurations.
        // Reset the visibility state and the tint then.
        if(resetImagesAfterWaiting) {
            ResetImages();
            SpeechBubbleObject.transform.localScale = new Vector3(1,1,1);
            CharactersImage.transform.localScale = new Vector3(1,1,1);
            Loki.gameObject.SetActive(true);
            SetSpeechBubbleState(true);
            // since a dialogue box is opened (for at least a moment), change the sprite of the dialogue box to showing
            // a thinking sprite over an actual dialogue box
            ChangeDialogueSprite(ThinkingBubble);
        }

        SetActiveState(true, false);
        // Marks this comment as showing so later self-closing comments queue behind it. Clicks
        // have no effect here.
        dialogueInProgress = true;
        hasBeenClicked = false;
        EncounterPanelController EPC = Singleton<EncounterPanelController>.Instance;

        string currentString = string.Empty;
        int currentIndex = 0;
        while (currentString.Length < text.Length) {
            currentString = text.Substring(0, currentIndex);
            currentIndex += textSpeed;

            if(currentIndex > text.Length) {
                currentIndex = text.Length;
            }

            speechBubbleText.SetText(currentString);
            EPC.skipDialogue = false;
            yield return null;
        }
        // show the last text
        speechBubbleText.SetText(text);

        // Real time, so the text stays for the full duration even while the game is paused.
        yield return new WaitForSecondsRealtime(textAppearanceDuration);

        // turn off the speech canvas, once the text has disappeared
        dialogueInProgress = false;
        // If an encounter started meanwhile, the canvas stays up for it.
        if(!Game.Instance.EncounterIsInProgress) {
            SetActiveState(false);
        }
        commentInProgress = false;
    }

    /// <summary>
    /// Animates the dialogue text, but with no way of skipping. It displays the passed text indefinetly
    /// until the user clicks on it. Once clicked, the text disappears.
    /// </summary>
    /// <param name="text">The text to display</param>
    public IEnumerator TextAppearOverTimeWaitForInput(string text) {
        // deactivate the Encounter Action Panel (it is enabled again once the dialouge box disappears - check the
        // end of this function
        if(Game.Instance.EncounterIsInProgress) {
            // The action panel is re-enabled at the end of this coroutine, after the closing
            // click.
            Singleton<EncounterPanelController>.Instance.DisableEncounterActionPanel();
        }
        hasBeenClicked = false;
        EncounterPanelController EPC = Singleton<EncounterPanelController>.Instance;

        string currentString = string.Empty;
        int currentIndex = 0;
        while (currentString.Length < text.Length) {
            currentString = text.Substring(0, currentIndex);
            currentIndex += textSpeed;

            if(currentIndex > text.Length) {
                currentIndex = text.Length;
            }
            speechBubbleText.SetText(currentString);
            EPC.skipDialogue = false;
            yield return null;
        }
        // when the text has appeared, temporarily pause

        yield return new WaitForSecondsRealtime(1);
        
        // Clicks made during the reveal and the one-second pause are discarded, so a fresh click
        // is needed to close.
        hasBeenClicked = false;
        while(!hasBeenClicked) {
            yield return null;
        }

        // turn the encounter panel back on once the dialogue box has finished appearing
        if(Game.Instance.EncounterIsInProgress) {
            Singleton<EncounterPanelController>.Instance.EnableEncounterActionPanel();
        }
        // Pause is cleared before the canvas fades. commentInProgress is cleared last, which also
        // restores the player's world input.
        SetPauseState(false);
        SetActiveState(false);
        commentInProgress = false;
    }

    /// <summary>
    /// Helper function, which helps set character images to being actively in use.
    /// </summary>
    private void SetBothCharactersAsActive()
    {
        Loki.color = Color.white;
        Loki.gameObject.SetActive(true);

        if(ActiveNPC != null) {
            ActiveNPC.gameObject.SetActive(true);
            ActiveNPC.color = Color.white;
        }
    }

    /// <summary>
    /// Helper function, which helps set character images to being actively inactive.
    /// </summary>
    private void SetBothCharactersAsInactice()
    {
        Loki.color = Color.white;
        Loki.gameObject.SetActive(false);

        if(ActiveNPC != null) {
            ActiveNPC.gameObject.SetActive(false);
            ActiveNPC.color = Color.white;
        }
    }

    /// <summary>
    /// Sets the tint of an inactively talking character to grey
    /// </summary>
    /// <param name="playerIsTalking">Represents whether the Player is curently talking</param>
    private void SetCharactersTint(bool playerIsTalking) {
        // The speaker is shown in white and the listener gets NonactiveCharacterTint. The NPC
        // portrait is made visible on both paths.
        if(playerIsTalking) {
            Loki.color = Color.white;
            if(ActiveNPC != null) {
                ActiveNPC.gameObject.SetActive(true);
                ActiveNPC.color = CurrentSettings.NonactiveCharacterTint;
            }
        }
        else {
            Loki.color = CurrentSettings.NonactiveCharacterTint;
            if(ActiveNPC != null) {
                ActiveNPC.gameObject.SetActive(true);
                ActiveNPC.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Starts the function to close the current encounter, disable the visuals and start a new encounter.
    /// </summary>
    /// <param name="npc">The npc that the player newly bumps into</param>
    public void NextEncounter(NPC npc)
    {
        // The canvas is hidden right away. The new encounter is only created once the old one has
        // ended.
        SetActiveState(false);
        StartCoroutine(Next(npc));
    }

    public IEnumerator Next(NPC npc)
    {
        while(Game.Instance.EncounterIsInProgress) {
            yield return null;
        }   
        // One extra frame separates the end of the old encounter from the start of the new one.
        yield return null;

        Game.Instance.CreateEncounter(npc);
        Singleton<PlayerController>.Instance.EncounterStarted(npc);
    }

    private void ChangeDialogueSprite (Sprite s) {
        SpeechBubbleImage.sprite = s;
    }
    
    void Update()
    {
        // if the left mouse button is pressed, skip the dialogue (in the case there is some)
        if (Input.GetMouseButtonDown(0)) {
            // Only the first press between resets sets the flag and plays the sound. The readers
            // clear the flag before they start waiting.
            if(!hasBeenClicked) {
                hasBeenClicked = true;

                Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.PressMenuButton);
            }
        }
    }

    /// <summary>
    /// Helper function which determines whether the given string consists only of spaces or not
    /// </summary>
    /// <param name="s">The string to check for spaces</param>
    /// <returns>Whether the string contains only spaces or not</returns>
    public bool ConsistsOnlyOfWhiteSpace(string s)
    {
        // Null counts as blank. Only the space character counts as blank, so "" and "  " are blank
        // but a tab or newline is content.
        if (s == null) {
            return true;
        }

        foreach (char c in s) {
            if (c != ' ') {
                return false;
            }
        }
        return true;
    }
}
