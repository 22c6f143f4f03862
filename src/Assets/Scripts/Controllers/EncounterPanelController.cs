/*
 * Runs the on-screen side of one NPC encounter as a staged flow: an optional opening dialogue, a
 * battle, an optional closing dialogue, and an end. StartEncounter takes the NPC from the current
 * encounter, sets the stage flags, places the UI on the side picked from the camera angle and
 * player flip, and then runs CheckStateAndUpdate. That coroutine works out which transition
 * applies, plays any dialogue, switches the notebook, escape button and info panel, ends the
 * encounter when due, and rebuilds the action buttons. Each action the player picks runs
 * NormalBattleLoop or KeyBattleLoop, and both call CheckStateAndUpdate again when they finish, so
 * the cycle repeats until EndEncounterUI clears the UI and shared state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Instance comes from the Singleton base and is used throughout, and Initialize overrides a base
/// hook that takes game-state arguments. Encounter state lives in the stage flags and NPC fields
/// below, and Clean resets it between encounters.
/// </summary>
public class EncounterPanelController : Singleton<EncounterPanelController>
{

    /// <summary>
    /// Supplies TalkingSpeed, copied into textSpeed in Initialize, and EncounterMetersUpdateSpeed,
    /// the fill rate UpdateBars uses in bar fractions per second.
    /// </summary>
    [Header("Settings")]
    public EncounterUISettings encounterUISettings;

    #region GameObject variables

    [Header("Encounter UI objects")]
    [SerializeField]
    Text statusTextLeft;

    [SerializeField]
    Text statusTextRight;

    /// <summary>
    /// Points at either statusTextLeft or statusTextRight, whichever InitializeUI picks, and is
    /// nulled by ResetLeftRightPanels, so it is only usable while an encounter UI is laid out.
    /// </summary>
    Text statusText;

    /// <summary>
    /// Fill runs from 0 to 1 and shows Impatience divided by RequiredPatience, animated in
    /// UpdateBars.
    /// </summary>
    [SerializeField]
    Image encounterImpatienceBarImage;

    //  persuasion bar
    [SerializeField]
    Image encounterPersuasionBarImage;

    [SerializeField]
    Image barTitleImage;

    /// <summary>
    /// Alias for the left or right normal-actions panel, chosen in InitializeUI and nulled at
    /// encounter end, so SkipText, Disable/EnableEncounterActionPanel and CreatePanelUIElement rely
    /// on InitializeUI having run first.
    /// </summary>
    GameObject encounterNormalActionsPanel;

    [SerializeField]
    GameObject encounterNormalActionsPanelRight;

    [SerializeField]
    GameObject encounterNormalActionsPanelLeft;

    /// <summary>
    /// Same aliasing as encounterNormalActionsPanel, for the flat list of key-character action
    /// buttons.
    /// </summary>
    GameObject encounterKeyActionsPanel;

    [SerializeField]
    GameObject encounterKeyActionsPanelRight;

    [SerializeField]
    GameObject encounterKeyActionsPanelLeft;

    [SerializeField]
    GameObject escapeButton;

    [SerializeField]
    GameObject NPCInfoPanel;
    [Header("Action elements")]
    [SerializeField]
    GameObject PanelObjectPrefab;
    [SerializeField]
    GameObject actionPrefab;
    [SerializeField]
    GameObject keyActionPrefab;

    /// <summary>
    /// Top-level action-type panels from the current rebuild, and CreateNormalEncounterActions
    /// links every entry to every other as siblings.
    /// </summary>
    List<PanelElementController> firstLevelPanels;
    /// <summary>
    /// Nested panels made by CreatePanelUIElement when a parent is given, recreated empty on every
    /// ResetPanelGameObjects.
    /// </summary>
    List<PanelElementController> secondLevelPanels;
    /// <summary>
    /// This class only reads it, in UnfoldLastOpenPanel.
    /// </summary>
    public PanelElementController lastOpenPanel;
    /// <summary>
    /// Distinct action types in order of first appearance among the offered actions, and this order
    /// sets the order of the top-level panels.
    /// </summary>
    List<PlayerStats.ActionType> currentActionTypes;
    List<PlayerStats.AbilityType> currentAbilityTypes;

    /// <summary>
    /// When false, TriggerPlayerAnimation waits 0 seconds after setting the trigger instead of
    /// globalAnimationWaitingTime.
    /// </summary>
    public bool useGlobalWaitingAnimationTime = true;
    float globalAnimationWaitingTime = 1.9f;
    /// <summary>
    /// Real-time seconds NormalBattleLoop holds after the bars fill, before the controls come back.
    /// </summary>
    float timeToSeeNPCReaction = 2f;
    /// <summary>
    /// Makes CheckStateAndUpdate play the opening dialogue exchange only once per encounter, and
    /// Clean sets it back to true for the next one.
    /// </summary>
    bool introDialogueWhoTalksFirstCheck = true;
    /// <summary>
    /// Same once-per-encounter guard for the closing dialogue exchange.
    /// </summary>
    bool endDialogueWhoTalksFirstCheck = true;

    NPC encounteredNPC;
    /// <summary>
    /// Set only when the NPC type is Key, and null for procedural and undercover NPCs, which
    /// CheckStateTransition uses to pick its branch.
    /// </summary>
    KeyCharacter encounteredKeyNPC;
    NPCType encounteredNPCType;
    #region Debug
    bool debugAreaEnabled = true;

    [Header("Debug elements")]
    [SerializeField]
    GameObject debugElementPrefab;
    [SerializeField]
    GameObject debugArea;
    [SerializeField]
    GameObject debugButton;
    List<GameObject> debugElements;

    #endregion

    #endregion

    #region Utility variables

    [HideInInspector]
    public float timeToSeeText = 1f;
    [HideInInspector]
    public float skipTextSpeed = 100.0f;
    float actionElementDelay = 0.5f;
    float creationStep = 0.2f;
    List<GameObject> currentPanelGameObjects;
    /// <summary>
    /// True for the whole of UpdateBars, and FlashBars loops and SkipBarFilling acts only while it
    /// is set.
    /// </summary>
    public bool updatingBars = false;
    public bool dialogueInProgress = false;
    public bool npcTalking = false;
    public bool playerTalking = false;
    public bool skipDialogue = false;
    public bool skipBarFilling = false;
    /// <summary>
    /// Filled from encounterUISettings.TalkingSpeed in Initialize.
    /// </summary>
    [HideInInspector]
    public float textSpeed;
    public bool levelUpTutorialOnEncounterEnd = false;

    #endregion
    #region State variables

    Vector2 animationStartOffset;
    Vector2 animationEndOffset;

    /// <summary>
    /// Stage flags set by InitializeBattleState and cleared by CheckStateTransition as stages
    /// finish, and they are checked in order, so the first one still true is the current stage.
    /// fourthStateEnd is never cleared, so once the others are false every check reports the end.
    /// </summary>
    bool firstStateDialogue, secondStateBattle, thirdStateEndDialogue, fourthStateEnd;
    [Header("Npc info game objects")]

    [SerializeField]
    RectTransform rotatingPanelRect;

    [SerializeField]
    RectTransform statusBarsRect;

    float infoPanelInitialXPosition = 0f;
    float actionPanelInitialXPosition = 0f;

    /// <summary>
    /// Ensure PlayEncounterIntro and PlayEncounterOutro each start at most once per encounter, and
    /// they are reset in StartEncounter and Clean.
    /// </summary>
    bool introPlayed = false;
    bool outroPlayed = false;

    float gameOverTransitionDelay;
    float gameOverDuration;

    #endregion

    #region Unity

    /// <summary>
    /// CheckForReferences runs first so missing editor references are logged before any of them is
    /// used, and the trigger names added here are the ones SetTrigger clears.
    /// </summary>
    public override void Initialize(GameStateChanged_Args state_args)
    {
        CheckForReferences();
        textSpeed = Instance.encounterUISettings.TalkingSpeed;
        debugArea.SetActive(false);

        animatorTriggers.Add("Trick");
        animatorTriggers.Add("Befriend");
        animatorTriggers.Add("Intimidate");
        animatorTriggers.Add("Reason");
        animatorTriggers.Add("Idle");
    }
    /// <summary>
    /// Player animator trigger names that SetTrigger resets before it sets a new one.
    /// </summary>
    List<string> animatorTriggers=new List<string>();

    /// <summary>
    /// Unity animator triggers stay set until a transition consumes them, so resetting every known
    /// trigger first stops an earlier, unconsumed trigger from firing after the new one.
    /// </summary>
    void SetTrigger(string trigger)
    {
        for (int i = 0; i < animatorTriggers.Count; i++)
        {
            PlayerController.Instance.playerAnimator.ResetTrigger(animatorTriggers[i]);
        }
        PlayerController.Instance.playerAnimator.SetTrigger(trigger);
    }

    /// <summary>
    /// Zeroes both bars, destroys all spawned action elements and hides the speech canvas.
    /// </summary>
    void ResetUI()
    {
        ResetBars();
        ResetPanelGameObjects();
        SpeechCanvas.Instance.SetActiveState(false);
    }

    /// <summary>
    /// Hides both left and right variants and drops the aliases, so InitializeUI must run again
    /// before anything uses statusText or the action panels.
    /// </summary>
    void ResetLeftRightPanels()
    {
        statusTextLeft.gameObject.SetActive(false);
        statusTextRight.gameObject.SetActive(false);
        statusText = null;

        encounterNormalActionsPanel = null;
        encounterNormalActionsPanelLeft.gameObject.SetActive(false);
        encounterNormalActionsPanelRight.gameObject.SetActive(false);

        encounterKeyActionsPanel = null;
        encounterKeyActionsPanelLeft.gameObject.SetActive(false);
        encounterKeyActionsPanelRight.gameObject.SetActive(false);
    }
    /// <summary>
    /// Forgets the NPC and re-arms the once-only dialogue, intro and outro guards so the next
    /// encounter starts fresh.
    /// </summary>
    void Clean()
    {
        encounteredNPC = null;
        encounteredKeyNPC = null;
        encounteredNPCType = NPCType.None;
        introDialogueWhoTalksFirstCheck = true;
        endDialogueWhoTalksFirstCheck = true;
        introPlayed = false;
        outroPlayed = false;
    }

    #endregion
    #region Battle loop

    /// <summary>
    /// The order matters: the NPC type must be set before InitializeBattleState reads it, and
    /// InitializeBattleState must run before InitializeUI, which reads firstStateDialogue to decide
    /// on the escape button. ResetUI then clears bars and elements left from a previous encounter
    /// before the first CheckStateAndUpdate.
    /// </summary>
    public void StartEncounter()
    {
        encounteredNPC = Game.Instance.CurrentEncounter.TheNPC;
        encounteredNPCType = encounteredNPC.MyType;
        introPlayed = false;
        outroPlayed = false;
        InitializeBattleState();
        InitializeUI();
        ResetUI();
        debugArea.SetActive(false);
        StartCoroutine(CheckStateAndUpdate());
    }

    /// <summary>
    /// Everything here runs in the frame StartCoroutine is called, up to the single yield at the
    /// end.
    /// </summary>
    IEnumerator PlayEncounterIntro()
    {
        string introText = string.Empty;

        NPCController curNpcController = LevelController.Instance.GetNPCController(Game.Instance.CurrentEncounter.TheNPC.GetID());
        // When the NPC controller or its intro text is missing, introText stays empty and a log
        // line is written instead.
        if (curNpcController != null && curNpcController.EncounterIntroText != null)
        {
            introText = curNpcController.EncounterIntroText.GetText();
        }
        else
        {
            Debug.Log(" MISSING ENCOUNTER INTRO ");
        }

        // By operator precedence this reads (no start key AND has end key) OR procedural, so for
        // example a procedural NPC always gets the feedback, while a key NPC with a start key
        // never does.
        if (!Game.Instance.CurrentEncounter.TheNPC.HasStartKey && Game.Instance.CurrentEncounter.TheNPC.HasEndKey || Game.Instance.CurrentEncounter.TheNPC.MyType.Equals(NPCType.Procedural))
        {
            EncounterFeedbackController.Instance.EncounterStarted(introText);
        }
        if (encounteredNPC.MyType == NPCType.Procedural)
        {
            // Procedural NPCs speak with their own controller's gender, and undercover NPCs use
            // the Einhjerjer voice with a gender value of 0.
            AudioEventHandler.Instance.SetTalkingNPC(KeyCharacterType.None, encounteredNPC.Agent.NpcController.npcGender);
        }
        else if (encounteredNPC.MyType == NPCType.Undercover)
        {
            AudioEventHandler.Instance.SetTalkingNPC(KeyCharacterType.Einhjerjer, 0);
        }
        if (encounteredNPC.MyType == NPCType.Key)
        {
            AudioEventHandler.Instance.EncounterStarted(encounteredNPC.MyType, encounteredKeyNPC.Type);
        }
        else
        {
            AudioEventHandler.Instance.EncounterStarted(encounteredNPC.MyType, KeyCharacterType.None);
        }
        yield return null;
    }

    /// <summary>
    /// Only waits two seconds, and since UpdateUIOnTransition starts it without waiting on it, it
    /// does not delay the caller.
    /// </summary>
    IEnumerator PlayEncounterOutro()
    {
        yield return new WaitForSeconds(2f);
    }

    /// <summary>
    /// The sound always plays, normal actions go to NormalBattleLoop and key-character actions go
    /// to KeyBattleLoop, so a special action that is not a key-character action starts no loop.
    /// </summary>
    public void StartEncounterAction(EncounterAction myAction)
    {
        AudioManager.Instance.TriggerEvent(SoundBank.Event.ChooseInteractionType);
        if (!myAction.IsSpecialAction && !myAction.KeyCharacterEncounter)
        {
            StartCoroutine(NormalBattleLoop(myAction));
        }
        else if (myAction.KeyCharacterEncounter)
        {
            StartCoroutine(KeyBattleLoop(myAction));
        }
    }

    /// <summary>
    /// Each pass destroys the previous action buttons, reads the transition (which also advances
    /// the stage flags), plays any opening dialogue, updates the UI, ends the encounter if due,
    /// plays any closing dialogue and builds the buttons for the new stage.
    /// </summary>
    IEnumerator CheckStateAndUpdate()
    {
        ResetPanelGameObjects();

        bool transitionToInitialDialogue = false;
        bool transitionToBattle = false;
        bool transitionToEndDialogue = false;
        bool transitionToEnd = false;
        bool transitionToNormalBattleEnd = false;

        // CheckStateTransition clears stage flags as it goes, so it must be called exactly once
        // per pass, or a stage could be skipped.
        CheckStateTransition(out transitionToInitialDialogue, out transitionToBattle,out transitionToEndDialogue, out transitionToEnd,out transitionToNormalBattleEnd);

        // Only the first pass that enters the opening dialogue plays the encounter's current
        // sentences here, and later dialogue turns are played by KeyBattleLoop.
        if (introDialogueWhoTalksFirstCheck && transitionToInitialDialogue)
        {
            SpeechCanvas.Instance.SetEncounterData();
            introDialogueWhoTalksFirstCheck = false;
            yield return SpeechCanvas.Instance.StartPlayerDialogue(Game.Instance.CurrentEncounter.PlayerSentence);
            yield return SpeechCanvas.Instance.StartNPCDialogue(Game.Instance.CurrentEncounter.NPCResponse);
        }

        yield return null;

        UpdateUIOnTransition(transitionToInitialDialogue, transitionToBattle, transitionToEndDialogue, transitionToEnd, transitionToNormalBattleEnd);

        // On an end transition EndEncounterUI may null the panels here, but UpdateEncounterActions
        // below builds nothing for transitionToEnd or transitionToNormalBattleEnd, so those panels
        // are not touched again.
        CheckForEnd(transitionToEnd, transitionToNormalBattleEnd);
        if (endDialogueWhoTalksFirstCheck && transitionToEndDialogue)
        {
            SpeechCanvas.Instance.SetEncounterData();
            endDialogueWhoTalksFirstCheck = false;
            yield return SpeechCanvas.Instance.StartPlayerDialogue(Game.Instance.CurrentEncounter.PlayerSentence);
            yield return SpeechCanvas.Instance.StartNPCDialogue(Game.Instance.CurrentEncounter.NPCResponse);
        }

        UpdateEncounterActions(transitionToInitialDialogue, transitionToBattle, transitionToEndDialogue, transitionToEnd, transitionToNormalBattleEnd);
    }

    /// <summary>
    /// CheckStateTransition sets at most one of these flags, so at most one branch runs, and if
    /// none is set the UI is left as it is.
    /// </summary>
    void UpdateUIOnTransition(bool transitionToDialogue, bool transitionToBattle, bool transitionToEndDialogue, bool transitionToEnd, bool transitionToNormalBattleEnd)
    {
        if (transitionToDialogue)
        {
            SwitchOffBattleUI();
            DisableEscapeButton();
            NotebookController.Instance.DisableNotebook();
        }
        else if (transitionToBattle)
        {
            NotebookController.Instance.EnableNotebook();
            // The intro starts the first time the battle UI is shown, which for a key NPC with a
            // start key is after the opening dialogue.
            if (!introPlayed)
            {
                StartCoroutine(PlayEncounterIntro());
                introPlayed = true;
            }

            playerTalking = true;
            TutorialController.Instance.OnShowEncounterTutorial();
            SwitchOnNormalUI();
            ActivateEscapeButton();
        }
        else if (transitionToEndDialogue)
        {
            NotebookController.Instance.DisableNotebook();
            SwitchOffBattleUI();
            DisableEscapeButton();
            if (!outroPlayed)
            {
                StartCoroutine(PlayEncounterOutro());
                outroPlayed = true;
            }

        }
        else if (transitionToEnd)
        {
            NotebookController.Instance.EnableNotebook();
            SwitchOffBattleUI();
            DisableEscapeButton();
        }
        else if (transitionToNormalBattleEnd)
        {
            SwitchOffBattleUI();
            DisableEscapeButton();
            NotebookController.Instance.EnableNotebook();
            if (!outroPlayed)
            {
                StartCoroutine(PlayEncounterOutro());
                outroPlayed = true;
            }
        }
    }

    /// <summary>
    /// The panels and escape button are hidden first so no second action can start during the
    /// dialogue. The action is performed before PlayerSentence and NPCResponse are read, and
    /// CheckForKeyEncounterEnd runs after the dialogue so the next CheckStateAndUpdate sees the
    /// updated key flags.
    /// </summary>
    IEnumerator KeyBattleLoop(EncounterAction myAction)
    {
        dialogueInProgress = true;
        DisableEncounterActionPanel();
        DisableEscapeButton();
        Game.Instance.CurrentEncounter.PerformKeyCharacterAction(myAction);
        SpeechCanvas.Instance.SetEncounterData();
        yield return SpeechCanvas.Instance.StartPlayerDialogue(Game.Instance.CurrentEncounter.PlayerSentence);
        yield return SpeechCanvas.Instance.StartNPCDialogue(Game.Instance.CurrentEncounter.NPCResponse);
        Game.Instance.CurrentEncounter.CheckForKeyEncounterEnd();
        dialogueInProgress = false;
        EnableEncounterActionPanel();
        // Waits for the nested pass to finish, which rebuilds the buttons for whatever stage
        // follows.
        yield return CheckStateAndUpdate();
    }

    /// <summary>
    /// With default settings the player waits at least 1.9 s for the animation plus 2 s of real
    /// time for the reaction, about 3.9 s in all, plus however long the bars take to fill.
    /// </summary>
    IEnumerator NormalBattleLoop(EncounterAction myAction)
    {
        dialogueInProgress = true;
        DisableEncounterActionPanel();
        NotebookController.Instance.DisableNotebook();
        DisableEscapeButton();
        AudioEventHandler.Instance.LokeAttack(myAction.EncounterOpt);
        playerTalking = true;
        
        yield return TriggerPlayerAnimation(myAction.ActionType);
        playerTalking = false;
        // The encounter values change only after the player animation wait, so the NPC reaction
        // and bar fill follow the animation.
        Game.Instance.CurrentEncounter.PerformEncounterAction(myAction);
        NPCHitOrMissAnimation();
            // The reaction sound is chosen from the NPC's status effect as it stands after the
            // action.
            if (encounteredNPCType == NPCType.Key)
            {
                AudioEventHandler.Instance.NPCReaction(encounteredNPC.Stats.CurrentStatusEffect.MyStatus, encounteredKeyNPC.Type);
            }
            else
            {
                AudioEventHandler.Instance.NPCReaction(encounteredNPC.Stats.CurrentStatusEffect.MyStatus, KeyCharacterType.None);
            }

        yield return new WaitForEndOfFrame();

        // UpdateBars animates from the Latest values to the current ones that
        // PerformEncounterAction left.
        yield return UpdateBars();

        Game.Instance.CurrentEncounter.CheckForNormalBattleEnd();

        // Real-time wait, so it is unaffected by Time.timeScale.
        yield return new WaitForSecondsRealtime(timeToSeeNPCReaction);
        NotebookController.Instance.EnableNotebook();
        ActivateEscapeButton();
        dialogueInProgress = false;
        EnableEncounterActionPanel();
        yield return CheckStateAndUpdate();
    }

    /// <summary>
    /// Non-key NPCs get only battle and end. For a key NPC, a start key adds the opening dialogue,
    /// having been beaten skips the battle, and an end key adds the closing dialogue. For example,
    /// a key NPC with both keys that has not been beaten gets all four flags set.
    /// </summary>
    void InitializeBattleState()
    {
        firstStateDialogue = false;
        secondStateBattle = true;
        thirdStateEndDialogue = false;
        fourthStateEnd = true;

        if (encounteredNPCType.Equals(NPCType.Key))
        {
            // An as-cast gives null instead of throwing when the NPC is not a KeyCharacter.
            encounteredKeyNPC = encounteredNPC as KeyCharacter;
            if (encounteredKeyNPC != null && encounteredKeyNPC.HasStartKey)
            {
                firstStateDialogue = true;
            }

            if (encounteredKeyNPC.HasBeenBeaten)
            {
                secondStateBattle = false;
            }

            if (encounteredNPC.HasEndKey)
            {
                thirdStateEndDialogue = true;
            }
        }
    }

    /// <summary>
    /// Each stage either keeps reporting itself or, once its exit condition holds, clears its flag
    /// and reports the transition out. Leaving the opening dialogue always reports battle for that
    /// pass, even when secondStateBattle is already false, and the next pass then moves on.
    /// </summary>
    void CheckStateTransition(out bool transitionToDialogue, out bool transitionToBattle,out bool transitionToEndDialogue, out bool transitionToEnd,out bool transitionToNormalBattleEnd)
    {
        transitionToDialogue = false;
        transitionToBattle = false;
        transitionToEndDialogue = false;
        transitionToEnd = false;
        transitionToNormalBattleEnd = false;

        if (firstStateDialogue)
        {
            if (encounteredKeyNPC != null)
            {
                if (!encounteredKeyNPC.HasStartKey)
                {
                    firstStateDialogue = false;
                    transitionToBattle = true;
                }
                else
                {
                    transitionToDialogue = true;
                }
            }
        }
        else if (secondStateBattle)
        {
            if (encounteredKeyNPC != null)
            {
                // A beaten key NPC goes to the closing dialogue even if thirdStateEndDialogue is
                // false, and the following pass then falls through to fourthStateEnd and reports
                // the end.
                if (encounteredKeyNPC.HasBeenBeaten)
                {
                    secondStateBattle = false;
                    transitionToEndDialogue = true;
                }
                else if (Game.Instance.CurrentEncounter.normalBattleEnded && !encounteredKeyNPC.HasBeenBeaten)
                {
                    secondStateBattle = false;
                    transitionToNormalBattleEnd = true;
                }
                else
                {
                    transitionToBattle = true;
                }
            }
            else if (encounteredNPCType.Equals(NPCType.Procedural) || encounteredNPCType.Equals(NPCType.Undercover))
            {
                if (Game.Instance.CurrentEncounter.encounterEnded)
                {
                    secondStateBattle = false;
                    transitionToNormalBattleEnd = true;
                }
                else
                {
                    transitionToBattle = true;
                }
            }
        }
        else if (thirdStateEndDialogue)
        {
            if (encounteredKeyNPC != null)
            {
                // The closing dialogue lasts as long as the key NPC still has an end key.
                if (!encounteredKeyNPC.HasEndKey)
                {
                    thirdStateEndDialogue = false;
                    transitionToEnd = true;
                }
                else
                {
                    transitionToEndDialogue = true;
                }
            }
        }
        else if (fourthStateEnd)
        {
            transitionToEnd = true;
        }
    }

    /// <summary>
    /// On a hit an empty trigger name is set, and on a miss "Miss" is set. Undercover NPCs and
    /// Einhjerjer key characters get "Miss" whether or not the attack hit.
    /// </summary>
    void NPCHitOrMissAnimation()
    {
        if (Game.Instance.CurrentEncounter.AttackHit)
        {
            encounteredNPC.Agent.NpcController.SetNPCAnimationTrigger("");
        }
        else
        {
            
            encounteredNPC.Agent.NpcController.SetNPCAnimationTrigger("Miss");
        }
        if (Game.Instance.CurrentEncounter.TheNPC.MyType.Equals(NPCType.Undercover))
        {
            
            encounteredNPC.Agent.NpcController.SetNPCAnimationTrigger("Miss");
        }
        if (Game.Instance.CurrentEncounter.TheNPC.MyType.Equals(NPCType.Key))
        {
            if (encounteredKeyNPC.Type.Equals(KeyCharacterType.Einhjerjer))
            {
                
                encounteredNPC.Agent.NpcController.SetNPCAnimationTrigger("Miss");
            }
        }
    }

    /// <summary>
    /// The trigger names match the entries SetTrigger resets, and an unknown action type logs and
    /// sets "None", which is not among them. The end-of-frame wait comes before the timed wait, so
    /// with defaults the coroutine returns after about 1.9 s.
    /// </summary>
    IEnumerator TriggerPlayerAnimation(PlayerStats.ActionType actionType)
    {
        string animationTrigger = string.Empty;
        float animationWaitingTime = 0f;

        switch (actionType)
        {
            case PlayerStats.ActionType.Befriend:
                animationTrigger = "Befriend";
                break;
            case PlayerStats.ActionType.Intimidate:
                animationTrigger = "Intimidate";
                break;
            case PlayerStats.ActionType.Reason:
                animationTrigger = "Reason";
                break;
            case PlayerStats.ActionType.Trick:
                animationTrigger = "Trick";
                break;
            default:
                Debug.Log("WRONG ACTION TYPE FOR LOKI'S ANIMATION");
                animationTrigger = "None";
                break;
        }

        if (useGlobalWaitingAnimationTime)
        {
            animationWaitingTime = globalAnimationWaitingTime;
        }
        SetTrigger(animationTrigger);
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(animationWaitingTime);

        yield break;
    }

    void ResetPlayerAnimationOnEnd()
    {
        SetTrigger("Idle");
    }
    #endregion
    #region UI

    /// <summary>
    /// The player counts as facing positive X when the camera angle is outside -90 to 90 degrees.
    /// The action panels go on the right when that differs from IsPlayerFlipped, and the status
    /// text always goes on the opposite side. For example, angle 120 and not flipped gives right
    /// panels, while angle 0 and not flipped gives left panels.
    /// </summary>
    void InitializeUI()
    {
        bool playerFacingPositiveX = false;

        if(PlayerController.Instance.camera.currentSetting.CameraAngle > 90f ||
            PlayerController.Instance.camera.currentSetting.CameraAngle < -90f)
        {
            playerFacingPositiveX = true;
        }

        if (playerFacingPositiveX != PlayerController.Instance.player.IsPlayerFlipped)
        {
            encounterNormalActionsPanel = encounterNormalActionsPanelRight;
            encounterNormalActionsPanel.gameObject.SetActive(true);
            encounterKeyActionsPanel = encounterKeyActionsPanelRight;
            encounterKeyActionsPanel.gameObject.SetActive(true);

            statusText = statusTextLeft;
            statusText.gameObject.SetActive(true);


        }
        else
        {
            encounterNormalActionsPanel = encounterNormalActionsPanelLeft;
            encounterNormalActionsPanel.gameObject.SetActive(true);
            encounterKeyActionsPanel = encounterKeyActionsPanelLeft;
            encounterKeyActionsPanel.gameObject.SetActive(true);

            statusText = statusTextRight;
            statusText.gameObject.SetActive(true);

        }

        // The escape button and notebook start hidden, and the escape button comes back here only
        // for an escapable encounter with no opening dialogue, with ActivateEscapeButton also
        // requiring that the normal battle has not ended.
        DisableEscapeButton();
        NotebookController.Instance.DisableNotebook();

        if (encounteredNPC.EscapableEncounter && !firstStateDialogue)
        {
            ActivateEscapeButton();
        }

        SwitchOffBattleUI();

        // The text is the localized "status" word, a colon, a line break, and then the NPC's
        // current status effect display name.
        statusText.text = LocalizationController.Instance.GetDictionaryText("status", LocalizationController.SelectDictionary.Mood)
            + ":" + System.Environment.NewLine +
            Game.Instance.CurrentEncounter.TheNPC.Stats.CurrentStatusEffect.DisplayName;
    }

    /// <summary>
    /// A full end also asks GameController for the next-level check. A normal-battle end against an
    /// undercover NPC that was lost goes to game over one frame later, and every other
    /// normal-battle end closes the UI at once.
    /// </summary>
    void CheckForEnd(bool transitionToEnd, bool transitionToNormalBattleEnd)
    {
        if (transitionToEnd)
        {
            EndEncounterUI(false);
            GameController.Instance.EncounterEndNextLevelCheck();
        }
        else if (transitionToNormalBattleEnd)
        {
            
            if (encounteredNPCType.Equals(NPCType.Undercover))
            {
                if (!Game.Instance.CurrentEncounter.encounterWin)
                {
                    StartCoroutine(FadeGameOver());
                }
                else
                {
                    EndEncounterUI(false);
                }
            }
            else
            {
                EndEncounterUI(false);
            }
        }
    }

    IEnumerator FadeGameOver()
    {
        ///This waits a frame for the final animations in the encounter to check if they played, otherwise it doesn't work and throws an error.
        yield return null;
        EndEncounterUI(true);
    }

    /// <summary>
    /// The panels are hidden and the horizontal input axis is zeroed before the player returns to
    /// Idle. EncounterEnd is raised before ResetUI and Clean, and the win and loss checks after
    /// Clean still work because they read Game.Instance.CurrentEncounter, not the cleared fields.
    /// GameOver is raised last, after all cleanup.
    /// </summary>
    void EndEncounterUI(bool gameOver)
    {
        ResetLeftRightPanels();
        UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxisZero("Horizontal");
        UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxis("Horizontal",0f);
        Debug.Log("Value for axis is : "+ UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal"));
        ResetPlayerAnimationOnEnd();
        // A one-shot request: it is shown once at this encounter end and then cleared.
        if (levelUpTutorialOnEncounterEnd)
        {
            TutorialController.Instance.OnLevelUp();
            levelUpTutorialOnEncounterEnd = false;
        }

        EventController.TriggerEvent(GameEvent.EncounterEnd, null);

        ResetUI();
        Clean();
        UIController.Instance.OnEncounterEndUI();
        // Only a won encounter against an Einhjerjer key character removes that NPC and raises
        // AgentEncounterWon.
        if (Game.Instance.CurrentEncounter.encounterWin)
        {
            NPC tempNPC = Game.Instance.CurrentEncounter.TheNPC;

            if (tempNPC.MyType == NPCType.Key)
            {
                KeyCharacter tempKeyNPC = (KeyCharacter)tempNPC;
                if (tempKeyNPC.Type == KeyCharacterType.Einhjerjer)
                {
                    DestroyNPC_Args destroyNPC_Args = new DestroyNPC_Args();
                    destroyNPC_Args.NpcData = tempNPC;
                    EventController.TriggerEvent(GameEvent.DestroyNPC, destroyNPC_Args);
                    EventController.TriggerEvent(GameEvent.AgentEncounterWon, null);
                }
            }
        }
        // A lost encounter shows a tutorial for key NPCs, and for procedural NPCs only when an
        // Einhjerjer spawns on loss.
        if (Game.Instance.CurrentEncounter.encounterEnded&&!Game.Instance.CurrentEncounter.encounterWin)
        {
            NPC tempNPC = Game.Instance.CurrentEncounter.TheNPC;
            if (tempNPC.MyType == NPCType.Key)
            {
                TutorialController.Instance.OnLoseKeyEncounter();
            }
            else if (tempNPC.MyType == NPCType.Procedural)
            {
                
                if (tempNPC.EinherjerSpawnOnEncounterLoss)
                {
                    TutorialController.Instance.OnEinhajerSpawn();
                }
            }
        }

        if (gameOver)
        {
            EventController.TriggerEvent(GameEvent.GameOver, null);
        }
    }

    /// <summary>
    /// Unity's overloaded == treats destroyed objects as null, so elements already destroyed
    /// elsewhere are skipped. The new lists mean sibling and parent wiring only ever spans the
    /// elements of one rebuild.
    /// </summary>
    void ResetPanelGameObjects()
    {
        if (currentPanelGameObjects != null)
        {
            foreach (GameObject gameObject in currentPanelGameObjects)
            {
                if (gameObject != null)
                {
                    Destroy(gameObject);
                }
            }
        }
        currentPanelGameObjects = new List<GameObject>();

        firstLevelPanels = new List<PanelElementController>();
        secondLevelPanels = new List<PanelElementController>();
        currentActionTypes = new List<PlayerStats.ActionType>();
        currentAbilityTypes = new List<PlayerStats.AbilityType>();
    }

    void ResetBars()
    {
        encounterPersuasionBarImage.fillAmount = 0;
        encounterImpatienceBarImage.fillAmount = 0;
    }

    /// <summary>
    /// EncounterIsInProgress is checked first and &amp;&amp; short-circuits, so the panel alias is
    /// not touched between encounters. Skipping is only allowed while the normal panel is hidden,
    /// which is the case during dialogue and action playback.
    /// </summary>
    public void SkipText()
    {
        if (Game.Instance.EncounterIsInProgress && !encounterNormalActionsPanel.activeSelf)
        {
            skipDialogue = true;
        }
    }

    /// <summary>
    /// Applies the escape outcome and closes the UI without game over.
    /// </summary>
    public void EscapeEncounter()
    {
        AudioEventHandler.Instance.EncounterEscaped(encounteredNPC.MyType);
        new EncounterEscapeOutcome().ApplyOutcome();
        EndEncounterUI(false);
    }


    /// <summary>
    /// Each frame both colours are lerped from their starting colour toward a fully transparent
    /// copy. The impatience bar uses t = deltaTime × direction × 50, so at 60 fps and direction 1
    /// that is about 0.83, while the trust bar uses deltaTime × direction, about 0.017. Because
    /// each lerp starts from the starting colour, a frame's colour depends only on that frame's t.
    /// Both colours are restored once updatingBars goes false.
    /// </summary>
    IEnumerator FlashBars(bool updatingPatience, bool updatingTrust)
    {
        Color patienceStartColor = encounterImpatienceBarImage.color;
        Color patienceFlashColor = new Color(encounterImpatienceBarImage.color.r,
            encounterImpatienceBarImage.color.g,
            encounterImpatienceBarImage.color.b,
            0.0f);

        Color trustFlashColor = new Color(encounterPersuasionBarImage.color.r,
            encounterPersuasionBarImage.color.g,
            encounterPersuasionBarImage.color.b,
            0.0f);

        Color trustStartColor = encounterPersuasionBarImage.color;
        bool flash = true;
        int direction = 1;
        int speed = 50;

        while (updatingBars)
        {
            if (flash)
            {
                direction = 1;
            }
            else
            {
                direction = -1;
            }

            encounterImpatienceBarImage.color = Color.Lerp(patienceStartColor, patienceFlashColor, Time.deltaTime * direction*speed);
            encounterPersuasionBarImage.color = Color.Lerp(trustStartColor, trustFlashColor, Time.deltaTime * direction);

            if (trustStartColor.Equals(encounterPersuasionBarImage.color))
            {
                flash = false;
            }
            else if (trustFlashColor.Equals(encounterPersuasionBarImage.color))
            {
                flash = true;
            }

            yield return null;
        }

        encounterImpatienceBarImage.color = patienceStartColor;
        encounterPersuasionBarImage.color = trustStartColor;
    }

    /// <summary>
    /// Only sets the flag while a fill is running, and UpdateBars clears it when it breaks out.
    /// </summary>
    public void SkipBarFilling()
    {
        if (updatingBars)
        {
            skipBarFilling = true;
        }
    }

    /// <summary>
    /// The origin fractions are not clamped but the targets are clamped to 0 to 1, and each bar
    /// only animates upward. For example, with RequiredTrust 10, LatestTrust 3 and Trust 6, the
    /// trust bar goes from 0.3 to 0.6. At a speed of 0.5 and 60 fps that is about 0.0083 per frame,
    /// or about 36 frames. A bar whose target is at or below its origin does not animate and is set
    /// to its target at the end.
    /// </summary>
    IEnumerator UpdateBars()
    {
        updatingBars = true;

        bool updatingTrustBar = false;
        bool updatingPatienceBar = false;

        float orignImpatienceFillAmount = ((float)Game.Instance.CurrentEncounter.LatestImpatience) / (float)Game.Instance.CurrentEncounter.RequiredPatience;
        float originTrustFillAmount = ((float)Game.Instance.CurrentEncounter.LatestTrust) / (float)Game.Instance.CurrentEncounter.RequiredTrust;

        float targetImpatienceFillAmount = Mathf.Clamp(((float)Game.Instance.CurrentEncounter.Impatience) / (float)Game.Instance.CurrentEncounter.RequiredPatience,0.0f,1.0f);

        float targetTrustFillAmount = Mathf.Clamp(((float)Game.Instance.CurrentEncounter.Trust) / (float)Game.Instance.CurrentEncounter.RequiredTrust,0.0f,1.0f);

        float step = 0;

        float curImpatienceFillAmount = orignImpatienceFillAmount;
        float curTrustFillAmount = originTrustFillAmount;

        // The start and stop sounds pair up through these flags, so only bars that will actually
        // grow play them.
        if (curImpatienceFillAmount < targetImpatienceFillAmount)
        {
            AudioManager.Instance.TriggerEvent(SoundBank.Event.Impatience_bar_go);
            updatingPatienceBar = true;
        }

        if (curTrustFillAmount < targetTrustFillAmount)
        {
            AudioManager.Instance.TriggerEvent(SoundBank.Event.Trust_bar_start);
            updatingTrustBar = true;
        }

        while (curImpatienceFillAmount < targetImpatienceFillAmount || curTrustFillAmount < targetTrustFillAmount)
        {
            if (skipBarFilling)
            {
                skipBarFilling = false;
                break;
            }
            // One step is shared by both bars, so they grow at the same rate, and the clamp keeps
            // each displayed fill between its own origin and target.
            step = Time.deltaTime * encounterUISettings.EncounterMetersUpdateSpeed;

            if (curImpatienceFillAmount <= targetImpatienceFillAmount)
            {
                curImpatienceFillAmount += step;
                encounterImpatienceBarImage.fillAmount = Mathf.Clamp(curImpatienceFillAmount, orignImpatienceFillAmount, targetImpatienceFillAmount);
            }

            if (curTrustFillAmount <= targetTrustFillAmount)
            {
                curTrustFillAmount += step;
                encounterPersuasionBarImage.fillAmount = Mathf.Clamp(curTrustFillAmount, originTrustFillAmount, targetTrustFillAmount);
            }

            yield return null;
        }

        if (updatingPatienceBar)
        {
            AudioManager.Instance.TriggerEvent(SoundBank.Event.Impatience_bar_stop);
        }
        if (updatingTrustBar)
        {
            AudioManager.Instance.TriggerEvent(SoundBank.Event.Trust_bar_stop);
        }

        // These final assignments give the exact targets after a skip, after overshoot, and for
        // bars that did not grow.
        encounterImpatienceBarImage.fillAmount = targetImpatienceFillAmount;
        encounterPersuasionBarImage.fillAmount = targetTrustFillAmount;

        statusText.text = LocalizationController.Instance.GetDictionaryText("status", LocalizationController.SelectDictionary.Mood)
            + ":" + System.Environment.NewLine +
            Game.Instance.CurrentEncounter.TheNPC.Stats.CurrentStatusEffect.DisplayName;

        updatingBars = false;
    }

    /// <summary>
    /// Key actions are flat buttons under the key panel, tracked so the next ResetPanelGameObjects
    /// destroys them.
    /// </summary>
    void CreateKeyActionUIElement(EncounterAction action)
    {
        GameObject actionUIElement = Instantiate(keyActionPrefab, encounterKeyActionsPanel.transform);

        KeyEncounterActionController actionController = actionUIElement.GetComponent<KeyEncounterActionController>();
        actionController.SetAction(action);

        currentPanelGameObjects.Add(actionUIElement);
    }

    /// <summary>
    /// The action is placed in the parent panel's container, linked both ways with the parent, and
    /// starts disabled.
    /// </summary>
    void CreateActionUIElement(EncounterAction action, PanelElementController panelParent)
    {
        GameObject actionUIElement = Instantiate(actionPrefab, panelParent.panelContainerGameObject.transform);

        EncounterActionController actionController = actionUIElement.GetComponent<EncounterActionController>();
        actionController.SetAction(action);

        panelParent.AddChildToThisPanel(actionController);
        actionController.parentPanel = panelParent;
        actionController.DisablePanel();

        currentPanelGameObjects.Add(actionUIElement);
    }

    /// <summary>
    /// With a parent, the new panel is nested in that parent's container, recorded as second level,
    /// linked to it and started disabled. Without a parent, it goes straight into the
    /// normal-actions panel as a visible first-level panel.
    /// </summary>
    PanelElementController CreatePanelUIElement(string title, PlayerStats.ActionType actionType, float creationDelay, int level, PanelElementController panelParent = null)
    {
        GameObject panelUIElement;
        PanelElementController temp;
        if (panelParent!=null)
        {
            panelUIElement = Instantiate(PanelObjectPrefab, panelParent.panelContainerGameObject.transform);
            temp = panelUIElement.GetComponent<PanelElementController>();
            secondLevelPanels.Add(temp);
            temp.SetParentPanel(panelParent);
            panelParent.AddChildToThisPanel(temp);
            temp.DisablePanel();
        }
        else
        {
            panelUIElement = Instantiate(PanelObjectPrefab, encounterNormalActionsPanel.transform);
            temp = panelUIElement.GetComponent<PanelElementController>();
            firstLevelPanels.Add(temp);
        }
        temp.SetAnimationDelay(creationDelay);

        temp.SetPanelLevel(level);
        temp.SetPanelTitle(title,actionType);
        temp.SetPanelRune(actionType);
        currentPanelGameObjects.Add(panelUIElement);

        return temp;
    }

    /// <summary>
    /// Updates the encounter actions.
    /// </summary>
    /// <param name="transitionToDialogue">If set to <c>true</c> transition to dialogue, this is the beginning</param>
    /// <param name="transitionToBattle">If set to <c>true</c> transition to battle, this is the middle</param>
    /// <param name="transitionToEndDialogue">If set to <c>true</c> transition to end dialogue.</param>
    void UpdateEncounterActions(bool transitionToDialogue,bool transitionToBattle,bool transitionToEndDialogue,bool transitionToEnd,bool transitionToNormalBattleEnd)
    {

        // The dialogue stages show flat key-action buttons and the battle shows grouped panels, so
        // the end transitions build nothing.
        List<EncounterAction> actions = Game.Instance.CurrentEncounter.GetEncounterActions();
        if (transitionToDialogue || transitionToEndDialogue)
        {
            CreateKeyEncounterActions(actions);
        }
        else if (transitionToBattle)
        {
            CreateNormalEncounterActions(actions);
        }
    }

    /// <summary>
    /// Actions are grouped under one panel per distinct action type, in order of first appearance.
    /// The backward scan means RemoveAt never shifts an index still to be visited, but it also adds
    /// a group's actions in reverse and empties the list it was given. For example, [Befriend A,
    /// Trick B, Befriend C] gives a Befriend panel with C then A, and a Trick panel with B.
    /// </summary>
    void CreateNormalEncounterActions(List<EncounterAction> normalActions)
    {
        foreach (EncounterAction action in normalActions)
        {
            if (!currentAbilityTypes.Contains(action.AbilityType))
            {
                currentAbilityTypes.Add(action.AbilityType);
            }

            if (!currentActionTypes.Contains(action.ActionType))
            {
                currentActionTypes.Add(action.ActionType);
            }
        }

        foreach (PlayerStats.ActionType actionType in currentActionTypes)
        {
            PanelElementController localParent = CreatePanelUIElement(getActionType(actionType), actionType,0, 0);
            for (int i = normalActions.Count - 1; i >= 0; i--)
            {
                if (normalActions[i].ActionType.Equals(actionType))
                {
                    CreateActionUIElement(normalActions[i], localParent);
                    normalActions.RemoveAt(i);
                }
            }
        }

        // Every top-level panel gets every other one as a sibling, so n panels make n × (n − 1)
        // links, 12 for four panels.
        foreach (PanelElementController panel in firstLevelPanels)
        {
            foreach (PanelElementController sibling in firstLevelPanels)
            {
                if (!panel.Equals(sibling))
                {
                    panel.AddSiblingToThisPanel(sibling);
                }
            }
        }
    }

    /// <summary>
    /// Returns the localized panel title for an action type, or an empty string for any other type.
    /// </summary>
    string getActionType(PlayerStats.ActionType actionType)
    {
        string myTitle;
        switch (actionType)
        {
            case PlayerStats.ActionType.Befriend:
                myTitle = LocalizationController.Instance.GetDictionaryText("befriend", LocalizationController.SelectDictionary.Action);
                break;
            case PlayerStats.ActionType.Intimidate:
                myTitle = LocalizationController.Instance.GetDictionaryText("intimidate", LocalizationController.SelectDictionary.Action);
                break;
            case PlayerStats.ActionType.Reason:
                myTitle = LocalizationController.Instance.GetDictionaryText("reason", LocalizationController.SelectDictionary.Action);
                break;
            case PlayerStats.ActionType.Trick:
                myTitle = LocalizationController.Instance.GetDictionaryText("trick", LocalizationController.SelectDictionary.Action);
                break;
            default:
                myTitle = string.Empty;
                break;
        }
        return myTitle;
    }

    /// <summary>
    /// Creates one key-action button per entry, in list order.
    /// </summary>
    void CreateKeyEncounterActions(List<EncounterAction> keyActions)
    {
        foreach (EncounterAction action in keyActions)
        {
            CreateKeyActionUIElement(action);
        }

        keyActions = new List<EncounterAction>();
    }

    /// <summary>
    /// Both aliases must have been set by InitializeUI.
    /// </summary>
    public void DisableEncounterActionPanel()
    {
        encounterNormalActionsPanel.SetActive(false);
        encounterKeyActionsPanel.SetActive(false);
    }

    public void EnableEncounterActionPanel()
    {
        encounterNormalActionsPanel.SetActive(true);
        encounterKeyActionsPanel.SetActive(true);
    }

    /// <summary>
    /// Reopens the remembered panel only while the normal panel is shown and that panel is not mid
    /// press-animation.
    /// </summary>
    public void UnfoldLastOpenPanel()
    {
        if (encounterNormalActionsPanel.activeSelf && lastOpenPanel != null && !lastOpenPanel.PlayingPressAnimation)
        {
            lastOpenPanel.OpenPanel();
        }
    }

    /// <summary>
    /// The button stays hidden for non-escapable encounters and once the normal battle has ended.
    /// </summary>
    void ActivateEscapeButton()
    {
        if (encounteredNPC.EscapableEncounter && !Game.Instance.CurrentEncounter.normalBattleEnded)
        {
            escapeButton.SetActive(true);
        }
    }

    void DisableEscapeButton()
    {
        escapeButton.SetActive(false);
    }

    void SwitchOnNormalUI()
    {
        NPCInfoPanel.SetActive(true);
    }

    void SwitchOffBattleUI()
    {
        NPCInfoPanel.SetActive(false);
    }

    /// <summary>
    /// The debug prefab has a Text label on its root and a Text value on its first child, and every
    /// row is kept in debugElements so the next refresh can destroy it.
    /// </summary>
    void CreateDebugGameObjectPlayerStats(Attribute attribute)
    {
        GameObject debugText = Instantiate(debugElementPrefab, debugArea.transform);
        debugText.GetComponent<Text>().text = attribute.LinkedActionType.ToString();
        debugText.transform.GetChild(0).GetComponent<Text>().text = attribute.attributeValue.ToString();
        debugElements.Add(debugText);
    }

    void CreateDebugGameObjectEnemyStats(string text,string value)
    {
        GameObject debugText = Instantiate(debugElementPrefab, debugArea.transform);
        debugText.GetComponent<Text>().text = text;
        debugText.transform.GetChild(0).GetComponent<Text>().text = value;
        debugElements.Add(debugText);
    }

    void CreateDebugGameObjectEnemyDefences(string text, string value)
    {
        GameObject debugText = Instantiate(debugElementPrefab, debugArea.transform);
        debugText.GetComponent<Text>().text = text;
        debugText.transform.GetChild(0).GetComponent<Text>().text = value;
        debugElements.Add(debugText);
    }

    /// <summary>
    /// Old rows are destroyed and the window is rebuilt. It adds one row per player attribute, one
    /// for the NPC name and personality, four defence rows and seven emotion rows, so three
    /// attributes give 15 rows.
    /// </summary>
    void UpdateDebugWindow()
    {

        if (debugElements != null)
        {
            foreach (GameObject gameObject in debugElements)
            {
                Destroy(gameObject);
            }

        }

        debugElements = new List<GameObject>();

        foreach(Attribute attribute in Player.Instance.MyPlayerStats.PlayerAttributes)
        {
            CreateDebugGameObjectPlayerStats(attribute);
        }

        GameObject npcTraits = Instantiate(debugElementPrefab, debugArea.transform);
        npcTraits.GetComponent<Text>().text = Game.Instance.CurrentEncounter.TheNPC.Name;
        npcTraits.transform.GetChild(0).GetComponent<Text>().text = Game.Instance.CurrentEncounter.TheNPC.Stats.MyPersonality.MyPersonality.ToString();
        debugElements.Add(npcTraits);

        CreateDebugGameObjectEnemyDefences("Befriend Defence",Game.Instance.CurrentEncounter.TheNPC.Stats.MyPersonality.BefriendDefense.ToString());
        CreateDebugGameObjectEnemyDefences("Intimidate Defence", Game.Instance.CurrentEncounter.TheNPC.Stats.MyPersonality.IntimidateDefense.ToString());
        CreateDebugGameObjectEnemyDefences("Reason Defence", Game.Instance.CurrentEncounter.TheNPC.Stats.MyPersonality.ReasonDefense.ToString());
        CreateDebugGameObjectEnemyDefences("Trick Defence", Game.Instance.CurrentEncounter.TheNPC.Stats.MyPersonality.TrickDefense.ToString());

        CreateDebugGameObjectEnemyStats("Anger", Game.Instance.CurrentEncounter.TheNPC.Stats.CurrentAnger.ToString());
        CreateDebugGameObjectEnemyStats("Fear", Game.Instance.CurrentEncounter.TheNPC.Stats.CurrentFear.ToString());
        CreateDebugGameObjectEnemyStats("Happiness", Game.Instance.CurrentEncounter.TheNPC.Stats.CurrentHapiness.ToString());
        CreateDebugGameObjectEnemyStats("Interest", Game.Instance.CurrentEncounter.TheNPC.Stats.CurrentInterest.ToString());
        CreateDebugGameObjectEnemyStats("Offended", Game.Instance.CurrentEncounter.TheNPC.Stats.CurrentOffended.ToString());
        CreateDebugGameObjectEnemyStats("Sadness", Game.Instance.CurrentEncounter.TheNPC.Stats.CurrentSadness.ToString());
        CreateDebugGameObjectEnemyStats("Suspision", Game.Instance.CurrentEncounter.TheNPC.Stats.CurrentSuspicion.ToString());
    }

    /// <summary>
    /// Only logs and never stops setup: some missing references are logged as errors and others
    /// through print.
    /// </summary>
    void CheckForReferences()
    {
        if (debugButton == null)
        {
            Debug.LogError("Debug button has not been set");
        }
        if(encounterUISettings == null)
        {
            Debug.LogError("EncounterPanelController::Start -- EncounterUISettings has not been set");
        }
        if(PanelObjectPrefab == null)
        {
            Debug.LogError("Encounter action prefab not set in the editor");
        }

        if(encounterImpatienceBarImage == null)
        {
            print("Encounter suspision image is not set in the editor");
        }
        if(encounterPersuasionBarImage == null)
        {
            print("Encounter trust bar image is not set in the editor");
        }

        if (encounterNormalActionsPanelRight == null)
        {
            Debug.LogError("EncounterPanelController::Start -- the EncounterActionsPanel has not been set");
        }
        if (encounterNormalActionsPanelLeft == null)
        {
            Debug.LogError("EncounterPanelController::Start -- the EncounterActionsPanel has not been set");
        }
        if (debugElementPrefab == null)
        {
            print("Debug prefab is not set in the editor");
        }
        if (debugArea == null)
        {
            print("Debug area gameobject prefab is not set in the editor");
        }

        if (statusTextRight == null || statusTextLeft == null)
        {
            print("status text gameobject is not set in the editor");
        }
    }
    #endregion

}
