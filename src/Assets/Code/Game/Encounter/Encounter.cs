/*
 * Runs one conversation-style encounter between the player and an NPC, holding its trust,
 * impatience, turn outcomes and end flags. SetEncounterData resets that state and, for key
 * characters, loads the opening dialogue node. GetEncounterActions then chooses between the
 * scripted key-dialogue options and the normal stat-based actions. A normal turn goes through
 * PerformEncounterAction, which rolls hit or miss, shifts the NPC's mood meters, adds trust on a
 * hit or impatience on a miss and records win or loss outcomes; CheckForNormalBattleEnd then
 * applies them. A key dialogue turn goes through PerformKeyCharacterAction, which walks the
 * KeyEncounterData node graph, and CheckForKeyEncounterEnd then applies outcomes and uses up one
 * of the NPC's keys.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Encounter class
/// Contains all necessary information and methods that make an instance of an "Encounter"
/// between the player and an NPC object.
/// </summary>
public class Encounter
{
    protected string befriendcnt = "befriendEntryCount", intemidatecnt = "intemidateEntryCount", reasoncnt = "reasonEntryCount", trickcnt = "trickEntryCount", befriendrec = "befriendReaction", intemidaterec = "intimidateReaction", reasonrec = "reasonReaction", trickrec = "trickReaction";

    #region PublicVariables

    /// <summary>
    /// The sentence that the player chose
    /// </summary>
    public string PlayerSentence { get; private set; }

    /// <summary>
    /// The sentence that the NPC responds back with
    /// </summary>
    public string NPCResponse { get; private set; }

    /// <summary>
    /// The end node that resulted from the decision tree
    /// to be used at the end to determine by speaking to a certain keycharacter
    /// you unlock a keycharacter that can give you dialogue
    /// </summary>
    public KeyEncounterData KeyNode { get; private set; }

    /// <summary>
    /// Running trust total; each hit adds ComputeTrustGain, and a normal encounter is won once it
    /// reaches RequiredTrust.
    /// </summary>
    public int Trust;

    /// <summary>
    /// Running impatience total; within this class it is raised only by ComputeImpatienceGain on a
    /// miss, and the encounter is lost once it reaches RequiredPatience.
    /// </summary>
    public int Impatience;

    /// <summary>
    /// Trust as it stood before the current turn, copied at the start of PerformEncounterAction so
    /// the turn's change can be measured against it.
    /// </summary>
    public int LatestTrust;

    /// <summary>
    /// Impatience as it stood before the current turn, copied together with LatestTrust.
    /// </summary>
    public int LatestImpatience;

    public Player ThePlayer;

    public NPC TheNPC;

    /// <summary>
    /// Reset to 0 by SetEncounterData.
    /// </summary>
    public int TurnsTaken;

    /// <summary>
    /// Win threshold compared against Trust with &gt;=, so a value of 0 is met by the first hit.
    /// </summary>
    public int RequiredTrust;

    /// <summary>
    /// Loss threshold compared against Impatience with &gt;=.
    /// </summary>
    public int RequiredPatience;

    /// <summary>
    /// Outcomes collected for the current turn; PerformEncounterAction and
    /// PerformKeyCharacterAction replace the set each turn, so only the deciding turn's outcomes
    /// reach the end checks.
    /// </summary>
    public HashSet<EncounterOutcome.OutcomeType> Outcomes;

    public EncounterOutcome encounterOutcome;

    /// <summary>
    /// Set when a key dialogue reaches an end node, or when CheckForNormalBattleEnd has applied its
    /// outcomes.
    /// </summary>
    public bool encounterEnded = false;

    /// <summary>
    /// Set by PerformEncounterAction on a win or a loss; CheckForNormalBattleEnd does nothing until
    /// it is true.
    /// </summary>
    public bool normalBattleEnded = false;

    public bool npcTalking = false;

    /// <summary>
    /// True only for a turn whose roll hit; reset to false at the start of each
    /// PerformEncounterAction.
    /// </summary>
    public bool AttackHit;

    /// <summary>
    /// True after a winning normal turn, and after a key encounter whose start and end keys are
    /// both used up.
    /// </summary>
    public bool encounterWin = false;

    /// <summary>
    /// Set by CheckForKeyEncounterEnd when the end-key conversation finishes.
    /// </summary>
    public bool encounterCompletelyEnded = false;

    /// <summary>
    /// Guards the DialogueStarted audio call so it fires once per Encounter instance;
    /// SetEncounterData does not reset it.
    /// </summary>
    private bool dialogueStarted = false;

    /// <summary>
    /// Guards the EncounterStarted audio call so it fires once per Encounter instance;
    /// SetEncounterData does not reset it.
    /// </summary>
    private bool encounterStarted = false;
    #endregion

    /// <summary>
    /// Builds the list of actions offered this turn. A key character that still holds its start
    /// key, or has been beaten, gets a copy of the key-dialogue actions with disabled choices
    /// dropped. A key character with neither, and every other NPC, gets a copy of the normal
    /// actions. Copies are returned, so removing entries never touches the player's stored lists.
    /// </summary>
    public List<EncounterAction> GetEncounterActions()
    {
        List<EncounterAction> actionList;
        if (TheNPC.MyType.Equals(NPCType.Key)) 
        {
            // HasStartKey is tested first, so the cast runs only when it is false; the cast relies
            // on every Key-type NPC being a KeyCharacter.
            if (TheNPC.HasStartKey || (((KeyCharacter)TheNPC).HasBeenBeaten))
            {
                if (TheNPC.MyType == NPCType.Key)
                {
                    actionList = new List<EncounterAction>(Player.Instance.MyPlayerStats.KeyEncounterActions);
                    if (!dialogueStarted) 
                    {
                        dialogueStarted = true;
                        // The cast is valid here because MyType was already checked as Key.
                        Singleton<AudioEventHandler>.Instance.DialogueStarted(TheNPC.MyType, ((KeyCharacter)TheNPC).Type);
                    }
                    // Walk from the last index down, so each Remove leaves the indexes still to be
                    // checked unchanged. IsChoiceDisabled is indexed by the action's position in
                    // the full list: with choices 1 and 3 disabled, the loop removes index 3, then
                    // 1, and returns the actions at 0 and 2.
                    for (int i = actionList.Count - 1; i >= 0; --i)
                    {
                        // KeyNode is read through Game.Instance.CurrentEncounter; a null node
                        // leaves all four actions in place.
                        if (Game.Instance.CurrentEncounter.KeyNode != null && Game.Instance.CurrentEncounter.KeyNode.IsChoiceDisabled[i])
                        {
                            actionList.Remove(actionList[i]);
                        }
                    }
                }
                else 
                {
                    actionList = new List<EncounterAction>(Player.Instance.MyPlayerStats.EncounterActions);
                    List<EncounterAction> specialActionList = new List<EncounterAction>(Player.Instance.MyPlayerStats.SpecialEncounterActions);
                    if (!encounterStarted)
                    {
                        encounterStarted = true;
                        Singleton<AudioEventHandler>.Instance.EncounterStarted(NPCType.Key, KeyCharacterType.None);
                    }
                }
            }
            else 
            {
                // A key character without its start key and not yet beaten is met with the normal
                // stat actions.
                actionList = new List<EncounterAction>(Player.Instance.MyPlayerStats.EncounterActions);
                List<EncounterAction> specialActionList = new List<EncounterAction>(Player.Instance.MyPlayerStats.SpecialEncounterActions);
                if (!encounterStarted) 
                {
                    encounterStarted = true;
                    // This branch passes the key character's own type to EncounterStarted, while
                    // the beaten branch above passes KeyCharacterType.None.
                    Singleton<AudioEventHandler>.Instance.EncounterStarted(TheNPC.MyType, ((KeyCharacter)TheNPC).Type);
                }
            }
        
        }
        else
        {
            actionList = new List<EncounterAction>(Player.Instance.MyPlayerStats.EncounterActions);
            List<EncounterAction> specialActionList = new List<EncounterAction>(Player.Instance.MyPlayerStats.SpecialEncounterActions);
            if(!encounterStarted) 
            {
                encounterStarted = true;
                // Non-key NPCs report KeyCharacterType.None to the audio handler.
                Singleton<AudioEventHandler>.Instance.EncounterStarted(TheNPC.MyType, KeyCharacterType.None);
            }
        }
        
        return actionList;
    }

    #region SetupEncounter

    /// <summary>
    /// Prepares the instance for a new encounter and must run before any turn. It clears outcomes,
    /// counters and sentences, and stores the participants and thresholds. For key characters it
    /// also loads the opening dialogue node and labels the four key actions from it.
    /// </summary>
    public void SetEncounterData(Player player, NPC npc, int reqTrust, int reqPatience)
    {
        Outcomes = new HashSet<EncounterOutcome.OutcomeType>();

        Trust = 0;

        Impatience = 0;

        LatestTrust = 0;

        LatestImpatience = 0;

        ThePlayer = player;

        TheNPC = npc;

        TurnsTaken = 0;

        RequiredTrust = reqTrust;

        RequiredPatience = reqPatience;

        PlayerSentence = string.Empty;

        NPCResponse = string.Empty;

        
        // Announce impatience 0 so listeners start from the reset value, not the previous
        // encounter's total.
        EventController.TriggerEvent(GameEvent.ImpatienceChanged, new ImpatienceChanged_Args(Impatience));

        if(npc.MyType == NPCType.Key)
        {
            KeyCharacter keyCharacter = npc as KeyCharacter;
            int meetIndex;
            // An NPC still holding its start key opens meeting 2; otherwise meeting 1 is requested
            // for the character's type.
            if(TheNPC.HasStartKey)
            {
                meetIndex = 2;
            }
            else
            {
                meetIndex = 1;
            }
            KeyNode = Singleton<LocalizationController>.Instance.GetKeyCharacterConversation(keyCharacter.Type, meetIndex);
            if (KeyNode != null)
            {
                // When the node says the player speaks first, its opening line becomes the
                // player's sentence; otherwise only the NPC's line appears.
                if (KeyNode.IsPlayerFirst)
                {
                    PlayerSentence = KeyNode.PlayerStartText;
                }
                else
                {
                    PlayerSentence = string.Empty;
                }
                NPCResponse = KeyNode.KeyCharacterTalkText;
                // Label the four key actions with the node's choices; both lists need at least
                // four entries, or this indexing throws.
                ThePlayer.MyPlayerStats.KeyEncounterActions[0].DisplayName = KeyNode.PlayerChoices[0];
                ThePlayer.MyPlayerStats.KeyEncounterActions[1].DisplayName = KeyNode.PlayerChoices[1];
                ThePlayer.MyPlayerStats.KeyEncounterActions[2].DisplayName = KeyNode.PlayerChoices[2];
                ThePlayer.MyPlayerStats.KeyEncounterActions[3].DisplayName = KeyNode.PlayerChoices[3];
            }
            else
            {
                // A missing conversation leaves the key action labels as they were, shows a
                // placeholder sentence and logs the type and meeting index.
                PlayerSentence = "I am null";
                Debug.LogErrorFormat("[Encounter] KeyNode is null for Type({0}) meetIndex({1})", keyCharacter.Type, meetIndex);
            }
                
        }
        else
        {
            LocalizationController.SelectDictionary sdTemp = LocalizationController.SelectDictionary.Dialogue;

            int count = 4;

            string introrec, introset;
            // Seeds Unity's global generator from the current millisecond (0 to 999). Every later
            // Random.Range in this encounter, including the hit roll and the impatience rolls,
            // follows that seed.
            UnityEngine.Random.InitState(DateTime.Now.Millisecond);

            // Pick the intro entry-count key and entry key by personality; a personality without a
            // case, such as SuperAlpha, falls back to the alpha pair.
            switch (TheNPC.Stats.MyPersonality.MyPersonality)
            {
                case Personality.PersonalityType.Alpha:
                    {
                        introrec = "alphaIntroEntryCount";
                        introset = "alphaIntro";
                        break;
                    }
                case Personality.PersonalityType.Beta:
                    {
                        introrec = "betaIntroEntryCount";
                        introset = "betaIntro";
                        break;
                    }
                case Personality.PersonalityType.Delta:
                    {
                        introrec = "deltaIntroEntryCount";
                        introset = "deltaIntro";
                        break;
                    }
                case Personality.PersonalityType.Lambda:
                    {
                        introrec = "lamdaIntroEntryCount";
                        introset = "lamdaIntro";
                        break;
                    }
                case Personality.PersonalityType.Omega:
                    {
                        introrec = "omegaIntroEntryCount";
                        introset = "omegaIntro";
                        break;
                    }
                default:
                    {
                        introrec = "alphaIntroEntryCount";
                        introset = "alphaIntro";
                        break;
                    }
            }

            // Normal encounters start with both sentences blank.
            NPCResponse = string.Empty;
            PlayerSentence = string.Empty;
        }
    }
    #endregion

    /// <summary>
    /// Puts the NPC back into a fresh Neutral status by assigning a new instance directly, without
    /// SetStatusEffect and without touching the mood meters.
    /// </summary>
    public void ResetNPCStatus()
    {
        TheNPC.Stats.CurrentStatusEffect = new Neutral();
    }

    #region NormalEncounter

    /// <summary>
    /// Resolves one normal turn. The hit value from CheckAttackHit plus Random.Range(-3, 7), an int
    /// roll from -3 to 6, decides the turn: a sum below zero is a miss. A miss raises a negative
    /// mood meter and impatience and can end in a loss. A hit raises a positive mood meter and
    /// trust, and can end in a win or, with impatience already at its limit, a loss. The caller
    /// then runs CheckForNormalBattleEnd to apply the result.
    /// </summary>
    public void PerformEncounterAction(EncounterAction action)
    {
        // A fresh set per turn, so outcomes from earlier turns are not applied again.
        Outcomes = new HashSet<EncounterOutcome.OutcomeType>();

        AttackHit = false;

        // Snapshot before any change, so the pair holds the values from before this turn.
        LatestTrust = Trust;

        LatestImpatience = Impatience;

            //if less than 0 the attack is completely missed
        if (CheckAttackHit(action) + UnityEngine.Random.Range(-3, 7) < 0)
        {
            {
                //All miss mood changes 
                StatusEffectChangeMiss(action);

                // Capture the status after the meters rise but before CheckForStatusEffectChange,
                // the only step here that can switch it, so the banner shows only on a real
                // change.
                StatusEffect.StatusType prevStatus =  TheNPC.Stats.CurrentStatusEffect.MyStatus;

                CheckForStatusEffectChange(action);

                if  (prevStatus != TheNPC.Stats.CurrentStatusEffect.MyStatus) 
                {
                    Singleton<EncounterFeedbackController>.Instance.MoodBanner(TheNPC.Stats.CurrentStatusEffect.MyStatus);
                }

                // Within this class, impatience grows only on this miss path; the hit path below
                // never adds to it.
                ComputeImpatienceGain(action);

                // percentageHit recomputes CheckAttackHit after the mood update, so the shown
                // chance reflects the NPC's new status.
                Singleton<EncounterFeedbackController>.Instance.Miss(percentageHit(action));
                Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.Miss);

                
                // Broadcast the new total before the loss check, so listeners also receive the
                // value that ends the encounter.
                EventController.TriggerEvent(GameEvent.ImpatienceChanged, new ImpatienceChanged_Args(Impatience));

                // Loss rule: impatience at or above the limit. Undercover NPCs record
                // EinherjerLose; all others record Loss and, if flagged, first raise SpawnAgent
                // with this NPC.
                if (Impatience >= RequiredPatience)
                {
                    if (TheNPC.MyType == NPCType.Undercover) 
                    {
                        Outcomes.Add(EncounterOutcome.OutcomeType.EinherjerLose);
                    }
                    else 
                    {

                        if (TheNPC.EinherjerSpawnOnEncounterLoss)
                        {
                            Debug.Log("Triggering SpawnAgent event");
                            SpawnAgent_Args sa = new SpawnAgent_Args();
                            sa.NpcData = TheNPC;
                            EventController.TriggerEvent(GameEvent.SpawnAgent, sa);
                        }
                        Outcomes.Add(EncounterOutcome.OutcomeType.Loss);
                    }
                    // Marks the turn as final; CheckForNormalBattleEnd acts on this flag.
                    normalBattleEnded = true;
                    encounterWin = false;
                    // Key characters are not disabled by a loss, so they can be met again.
                    if (!(TheNPC is KeyCharacter) && TheNPC.DisableNPCAfterEncounterLoss)
                    {
                        TheNPC.SetHasBeenInteractedWith();
                    }
                }
            }
        }
        else
        {
            
                        // Any sum of zero or more counts as a hit; for example, a hit value of -2
                        // with a roll of 2 gives 0 and lands.
                        AttackHit = true;

                        

            {
                // Hit order: sound, positive meter increase, mood switch check with banner, hit
                // feedback, then trust.
                Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.Hit);
                //Status Effect stuff
                StatusEffectChangeHit(action);

                StatusEffect.StatusType prevStatus = TheNPC.Stats.CurrentStatusEffect.MyStatus;


                CheckForStatusEffectChange(action);


                if (prevStatus != TheNPC.Stats.CurrentStatusEffect.MyStatus)
                {
                    Singleton<EncounterFeedbackController>.Instance.MoodBanner(TheNPC.Stats.CurrentStatusEffect.MyStatus);
                }
                
                Singleton<EncounterFeedbackController>.Instance.Hit(percentageHit(action));

                //generate a trust value
                int trust = ComputeTrustGain(action);
                // Trust is added before the threshold checks, so the deciding hit itself can win
                // the encounter.
                Trust += trust; 

                // Win is tested before loss, so a hit that reaches RequiredTrust wins even when
                // impatience is already at its limit.
                if (Trust >= RequiredTrust)
                {
                    encounterWin = true;

                    normalBattleEnded = true;
                    bool exp = false;
                    // Every successful outcome configured on the NPC is recorded for
                    // CheckForNormalBattleEnd to apply.
                    foreach (EncounterOutcome.OutcomeType to in TheNPC.SuccessfulOutcomes)
                    {
                        Outcomes.Add(to);
                        if (to == EncounterOutcome.OutcomeType.NPCBeaten)
                        {
                            exp = true;
                        }

                    }

                    // A beaten key character keeps its HasBeenBeaten flag, so GetEncounterActions
                    // later offers it the key dialogue; other NPCs are marked as interacted with.
                    if (TheNPC is KeyCharacter)
                    {
                        ((KeyCharacter)TheNPC).HasBeenBeaten = true;

                    }
                    else 
                    {
                        TheNPC.SetHasBeenInteractedWith();
                    }

                }
                else if (Impatience >= RequiredPatience)
                {
                    // Impatience is not raised on a hit, so this loss branch fires only when it
                    // was already at or above the limit before the turn.
                    if (TheNPC.MyType == NPCType.Undercover)
                    {
                        Outcomes.Add(EncounterOutcome.OutcomeType.EinherjerLose);
                    }
                    else
                    {

                        if (TheNPC.EinherjerSpawnOnEncounterLoss)
                        {
                            Debug.Log("Triggering SpawnAgent event");
                            SpawnAgent_Args sa = new SpawnAgent_Args();
                            sa.NpcData = TheNPC;
                            EventController.TriggerEvent(GameEvent.SpawnAgent, sa);
                        }
                        Outcomes.Add(EncounterOutcome.OutcomeType.Loss);
                    }
                    normalBattleEnded = true;
                    encounterWin = false;
                    if (!(TheNPC is KeyCharacter) && TheNPC.DisableNPCAfterEncounterLoss)
                    {
                        TheNPC.SetHasBeenInteractedWith();
                    }
                }
            }
        }

        // After any turn, a key character that has no start key, has been beaten and still holds
        // its end key is handed to SpeechCanvas.NextEncounter.
        if (TheNPC is KeyCharacter && !TheNPC.HasStartKey && ((KeyCharacter)TheNPC).HasBeenBeaten && TheNPC.HasEndKey)
        {
            Singleton<SpeechCanvas>.Instance.NextEncounter(TheNPC);
        }
    }

    /// <summary>
    /// Applies a finished normal encounter once PerformEncounterAction has set normalBattleEnded.
    /// It restores the NPC's default mood and applies each recorded outcome. It then shows the win
    /// or lose banner with the NPC's outro text when one is reachable, and awards experience on a
    /// win. Finally it reports the end to the audio handler and sets encounterEnded.
    /// </summary>
    public void CheckForNormalBattleEnd()
    {
        if (normalBattleEnded)
        {
            if (Outcomes != null)
            {
                // Mood is restored before outcomes are applied, so ApplyOutcome sees the NPC in
                // its default mood.
                TheNPC.Stats.SetStatusEffect(TheNPC.Stats.DefaultMood);
                EncounterOutcome outcome = new EncounterOutcome();
                foreach (EncounterOutcome.OutcomeType to in Outcomes)
                {
                    outcome.ApplyOutcome(to, TheNPC);
                }

                string endSentence = string.Empty;

                if (encounterWin)
                {
                    // Agent, NpcController and the text are each checked; if any is missing, the
                    // banner gets an empty sentence.
                    if (TheNPC.Agent != null && TheNPC.Agent.NpcController != null && TheNPC.Agent.NpcController.EncounterOutroWinText != null)
                    {
                        endSentence = TheNPC.Agent.NpcController.EncounterOutroWinText.GetText();
                    }
                    // The win banner shows the NPC's ExperienceGain, the same amount
                    // checkExperience then adds.
                    Singleton<EncounterFeedbackController>.Instance.WinBanner(endSentence, TheNPC.ExperienceGain);
                    // Experience is granted only on a win.
                    checkExperience();
                }
                else
                {
                    if (TheNPC.Agent != null && TheNPC.Agent.NpcController != null && TheNPC.Agent.NpcController.EncounterOutroLossText != null)
                    {
                        endSentence = TheNPC.Agent.NpcController.EncounterOutroLossText.GetText();
                    }
                    Singleton<EncounterFeedbackController>.Instance.LoseBanner(endSentence);
                }

                // Key characters report their own type to the audio handler; others report
                // KeyCharacterType.None.
                if (TheNPC.MyType == NPCType.Key)
                {
                    Singleton<AudioEventHandler>.Instance.EncounterEnded(TheNPC.MyType, encounterWin, ((KeyCharacter)TheNPC).Type);
                }
                else
                {
                    Singleton<AudioEventHandler>.Instance.EncounterEnded(TheNPC.MyType, encounterWin, KeyCharacterType.None);
                }
                // Set last, once outcomes, banners and audio are done.
                encounterEnded = true;
            }
            else
            {
                Debug.LogError("Encounter::PerformEncounterAction -- The Outcome instance is null");
            }
        }
    }

    /// <summary>
    /// Adds the NPC's ExperienceGain and levels up once when experience divided by the current
    /// level reaches 100. For example, 250 points at level 2 gives 125, so the level becomes 3 and
    /// one encounter option is added. The next check gives 250 / 3 = 83, so one call never raises
    /// more than one level. A level of 0 skips the check, which keeps the division from dividing by
    /// zero.
    /// </summary>
    private void checkExperience() 
    {
        ThePlayer.MyPlayerStats.ExperiencePoints += TheNPC.ExperienceGain;
        if (ThePlayer.MyPlayerStats.ExperiencePoints != 0 && ThePlayer.MyPlayerStats.Level != 0)
        {
            int level = ThePlayer.MyPlayerStats.ExperiencePoints / ThePlayer.MyPlayerStats.Level;
            if (level >= 100) 
            {
                Singleton<EncounterPanelController>.Instance.levelUpTutorialOnEncounterEnd = true;
                ThePlayer.MyPlayerStats.AddNextEncounterOption();
                ThePlayer.MyPlayerStats.Level++;
            }
        }
    }

    /// <summary>
    /// Returns three display strings for an action. Index 0 is the localized ability label: Precise
    /// or Strong, or empty for any other ability. Index 1 is the trust a hit would add against the
    /// NPC's current mood, as a decimal string. Index 2 is the localized name of the mood the
    /// action pushes on a hit.
    /// </summary>
    public string[] GetEncounterActionText(EncounterAction action)
    {
        string[] text = new string[3];
        string boop = string.Empty;

        switch (action.AbilityType)
        {
            case PlayerStats.AbilityType.Precise:
                {
                    boop = Singleton<LocalizationController>.Instance.GetDictionaryText("precise", LocalizationController.SelectDictionary.Action);
                    break;
                }
            case PlayerStats.AbilityType.Strong:
                {
                    boop = Singleton<LocalizationController>.Instance.GetDictionaryText("strong", LocalizationController.SelectDictionary.Action);
                    break;
                }
            default:
                {
                    break;
                }
                
        }
        text[0] = boop;
        text[1] = ComputeTrustGain(action) + "";
        text[2] = checkPositiveStatus(action);
        return text;
    }

    /// <summary>
    /// Maps the action's PositiveStatus to its localized mood name; a status without a case yields
    /// an empty string.
    /// </summary>
    private string checkPositiveStatus(EncounterAction action)
    {
        string boop = string.Empty;
        switch (action.PositiveStatus)
        {
            case StatusEffect.StatusType.Anger:
                {
                    boop = Singleton<LocalizationController>.Instance.GetDictionaryText("anger", LocalizationController.SelectDictionary.Mood);
                    break;
                }
            case StatusEffect.StatusType.Fear:
                {
                    boop = Singleton<LocalizationController>.Instance.GetDictionaryText("fear", LocalizationController.SelectDictionary.Mood);
                    break;
                }
            case StatusEffect.StatusType.Happiness:
                {
                    boop = Singleton<LocalizationController>.Instance.GetDictionaryText("happy", LocalizationController.SelectDictionary.Mood);
                    break;
                }
            case StatusEffect.StatusType.Interest:
                {
                    boop = Singleton<LocalizationController>.Instance.GetDictionaryText("interested", LocalizationController.SelectDictionary.Mood);
                    break;
                }
            case StatusEffect.StatusType.Neutral:
                {
                    boop = Singleton<LocalizationController>.Instance.GetDictionaryText("neutral", LocalizationController.SelectDictionary.Mood);
                    break;
                }
            case StatusEffect.StatusType.Offended:
                {
                    boop = Singleton<LocalizationController>.Instance.GetDictionaryText("offended", LocalizationController.SelectDictionary.Mood);
                    break;
                }
            case StatusEffect.StatusType.Sadness:
                {
                    boop = Singleton<LocalizationController>.Instance.GetDictionaryText("sadness", LocalizationController.SelectDictionary.Mood);
                    break;
                }
            case StatusEffect.StatusType.Suspicion:
                {
                    boop = Singleton<LocalizationController>.Instance.GetDictionaryText("suspicion", LocalizationController.SelectDictionary.Mood);
                    break;
                }
            default:
                {
                    break;
                }
        }

        return boop;
    }

    /// <summary>
    /// Turns the hit value into the displayed hit chance: 70 + 10 × value, capped at 100 above 2
    /// and at 0 below -6. This matches the roll in PerformEncounterAction. For example, value -2
    /// lands for rolls 2 to 6, five of the ten outcomes of Random.Range(-3, 7), and maps to 50.
    /// </summary>
    private int percentageHit(EncounterAction action) 
    {
        int hit = 0;
        switch(CheckAttackHit(action)) 
        {
            case 2:
                hit = 90;
                break;
            case 1:
                hit = 80;
                break;
            case 0:
                hit = 70;
                break;
            case -1:
                hit = 60;
                break;
            case -2:
                hit = 50;
                break;
            case -3:
                hit = 40;
                break;
            case -4:
                hit = 30;
                break;
            case -5:
                hit = 20;
                break;
            case -6:
                hit = 10;
                break;
            default:
                hit = 0;
                break;

        }

        // Values above 2 land on every roll, since even the lowest roll of -3 leaves the sum at 0
        // or more.
        if(CheckAttackHit(action) > 2) 
        {
            hit = 100;
        }

        return hit;

    }

    /// <summary>
    /// Switches the NPC's mood when any meter reaches 100. The meters are tested in a fixed
    /// priority: Anger, Fear, Happiness, Interest, Offended, Sadness, Suspicion. Only the first at
    /// 100 or more takes effect: its meter resets to 0 and the others are damped by
    /// EffectChangeStats. For example, Anger 120 and Fear 130 switch to Anger, set Anger to 0 and
    /// Fear to 75, so Fear needs a further increase before it can take over.
    /// </summary>
    public void CheckForStatusEffectChange(EncounterAction action)
    {
        
        if (TheNPC.Stats.CurrentAnger >= 100)
        {
            TheNPC.Stats.SetStatusEffect(StatusEffect.StatusType.Anger);
            TheNPC.Stats.CurrentAnger = 0;
            // This branch and the Fear branch damp the five meters listed; Sadness keeps its
            // value.
            TheNPC.Stats.CurrentFear = EffectChangeStats(TheNPC.Stats.CurrentFear);
            TheNPC.Stats.CurrentHapiness = EffectChangeStats(TheNPC.Stats.CurrentHapiness);
            TheNPC.Stats.CurrentInterest = EffectChangeStats(TheNPC.Stats.CurrentInterest);
            TheNPC.Stats.CurrentOffended = EffectChangeStats(TheNPC.Stats.CurrentOffended);
            TheNPC.Stats.CurrentSuspicion = EffectChangeStats(TheNPC.Stats.CurrentSuspicion);
        }
        else if (TheNPC.Stats.CurrentFear >= 100)
        {
            TheNPC.Stats.SetStatusEffect(StatusEffect.StatusType.Fear);
            TheNPC.Stats.CurrentFear = 0;
            TheNPC.Stats.CurrentAnger = EffectChangeStats(TheNPC.Stats.CurrentAnger);
            TheNPC.Stats.CurrentHapiness = EffectChangeStats(TheNPC.Stats.CurrentHapiness);
            TheNPC.Stats.CurrentInterest = EffectChangeStats(TheNPC.Stats.CurrentInterest);
            TheNPC.Stats.CurrentOffended = EffectChangeStats(TheNPC.Stats.CurrentOffended);
            TheNPC.Stats.CurrentSuspicion = EffectChangeStats(TheNPC.Stats.CurrentSuspicion);
        }
        else if (TheNPC.Stats.CurrentHapiness >= 100)
        {
            TheNPC.Stats.SetStatusEffect(StatusEffect.StatusType.Happiness);
            TheNPC.Stats.CurrentHapiness = 0;
            TheNPC.Stats.CurrentAnger = EffectChangeStats(TheNPC.Stats.CurrentAnger);
            TheNPC.Stats.CurrentFear = EffectChangeStats(TheNPC.Stats.CurrentFear);
            TheNPC.Stats.CurrentInterest = EffectChangeStats(TheNPC.Stats.CurrentInterest);
            TheNPC.Stats.CurrentOffended = EffectChangeStats(TheNPC.Stats.CurrentOffended);
            TheNPC.Stats.CurrentSadness = EffectChangeStats(TheNPC.Stats.CurrentSadness);
            TheNPC.Stats.CurrentSuspicion = EffectChangeStats(TheNPC.Stats.CurrentSuspicion);
        }
        else if (TheNPC.Stats.CurrentInterest >= 100)
        {
            TheNPC.Stats.SetStatusEffect(StatusEffect.StatusType.Interest);
            TheNPC.Stats.CurrentInterest = 0;
            TheNPC.Stats.CurrentAnger = EffectChangeStats(TheNPC.Stats.CurrentAnger);
            TheNPC.Stats.CurrentFear = EffectChangeStats(TheNPC.Stats.CurrentFear);
            TheNPC.Stats.CurrentHapiness = EffectChangeStats(TheNPC.Stats.CurrentHapiness);
            TheNPC.Stats.CurrentOffended = EffectChangeStats(TheNPC.Stats.CurrentOffended);
            TheNPC.Stats.CurrentSadness = EffectChangeStats(TheNPC.Stats.CurrentSadness);
            TheNPC.Stats.CurrentSuspicion = EffectChangeStats(TheNPC.Stats.CurrentSuspicion);
        }
        else if (TheNPC.Stats.CurrentOffended >= 100)
        {
            TheNPC.Stats.SetStatusEffect(StatusEffect.StatusType.Offended);
            TheNPC.Stats.CurrentOffended = 0;
            TheNPC.Stats.CurrentAnger = EffectChangeStats(TheNPC.Stats.CurrentAnger);
            TheNPC.Stats.CurrentFear = EffectChangeStats(TheNPC.Stats.CurrentFear);
            TheNPC.Stats.CurrentHapiness = EffectChangeStats(TheNPC.Stats.CurrentHapiness);
            TheNPC.Stats.CurrentInterest = EffectChangeStats(TheNPC.Stats.CurrentInterest);
            TheNPC.Stats.CurrentSadness = EffectChangeStats(TheNPC.Stats.CurrentSadness);
            TheNPC.Stats.CurrentSuspicion = EffectChangeStats(TheNPC.Stats.CurrentSuspicion);
        }
        else if (TheNPC.Stats.CurrentSadness >= 100)
        {
            TheNPC.Stats.SetStatusEffect(StatusEffect.StatusType.Sadness);
            TheNPC.Stats.CurrentSadness = 0;
            TheNPC.Stats.CurrentAnger = EffectChangeStats(TheNPC.Stats.CurrentAnger);
            TheNPC.Stats.CurrentFear = EffectChangeStats(TheNPC.Stats.CurrentFear);
            TheNPC.Stats.CurrentHapiness = EffectChangeStats(TheNPC.Stats.CurrentHapiness);
            TheNPC.Stats.CurrentInterest = EffectChangeStats(TheNPC.Stats.CurrentInterest);
            TheNPC.Stats.CurrentOffended = EffectChangeStats(TheNPC.Stats.CurrentOffended);
            TheNPC.Stats.CurrentSuspicion = EffectChangeStats(TheNPC.Stats.CurrentSuspicion);
        }
        else if (TheNPC.Stats.CurrentSuspicion >= 100)
        {
            TheNPC.Stats.SetStatusEffect(StatusEffect.StatusType.Suspicion);
            TheNPC.Stats.CurrentSuspicion = 0;
            TheNPC.Stats.CurrentAnger = EffectChangeStats(TheNPC.Stats.CurrentAnger);
            TheNPC.Stats.CurrentFear = EffectChangeStats(TheNPC.Stats.CurrentFear);
            TheNPC.Stats.CurrentHapiness = EffectChangeStats(TheNPC.Stats.CurrentHapiness);
            TheNPC.Stats.CurrentInterest = EffectChangeStats(TheNPC.Stats.CurrentInterest);
            TheNPC.Stats.CurrentOffended = EffectChangeStats(TheNPC.Stats.CurrentOffended);
            TheNPC.Stats.CurrentSadness = EffectChangeStats(TheNPC.Stats.CurrentSadness);
        }
    }

    /// <summary>
    /// Damps a meter after a mood switch: 100 or more drops to 75, 51 to 99 drops to 50, and 50 or
    /// less, negatives included, is kept. So a meter that was above 50 ends below 100 and cannot
    /// trigger the next check on its own.
    /// </summary>
    private int EffectChangeStats(int statValue)
    {

        int rtnVar;
        if (statValue > 50 && statValue < 100)
        {
            rtnVar = 50;
        }
        else if (statValue >= 100)
        {
            rtnVar = 75;
        }
        else
        {
            rtnVar = statValue;
        }

        return rtnVar;
    }

    private void StatusEffectChangeHit(EncounterAction action)
    {
        // On a hit, only the Happiness, Fear and Interest meters can rise. An action whose
        // PositiveStatus is any other value throws ArgumentOutOfRangeException, which aborts the
        // turn.
        switch (action.PositiveStatus)
        {
            case StatusEffect.StatusType.Happiness:
                TheNPC.Stats.CurrentHapiness += checkRefactorAction(action);
                break;
            case StatusEffect.StatusType.Fear:
                TheNPC.Stats.CurrentFear += checkRefactorAction(action);
                break;
            case StatusEffect.StatusType.Interest:
                TheNPC.Stats.CurrentInterest += checkRefactorAction(action);
                break;
            default:

                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Size of a hit's mood increase: (the action's StatusModifier + the matching player stat) ×
    /// StatusEffectHit, e.g. (2 + Befriend 5) × 10 = 70. Key option action types match no case and
    /// return 0.
    /// </summary>
    private int checkRefactorAction(EncounterAction action) 
    {
        int i = 0;

        switch (action.ActionType)
        {
            case PlayerStats.ActionType.Befriend:
                i = (action.StatusModifier + ThePlayer.MyPlayerStats.Befriend)  * action.StatusEffectHit;
                break;
            case PlayerStats.ActionType.Intimidate:
                i = (action.StatusModifier + ThePlayer.MyPlayerStats.Intimidate)  * action.StatusEffectHit;
                break;
            case PlayerStats.ActionType.Reason:
                i = (action.StatusModifier + ThePlayer.MyPlayerStats.Reason)  * action.StatusEffectHit;
                break;
            case PlayerStats.ActionType.Trick:
                i = (action.StatusModifier + ThePlayer.MyPlayerStats.Trick)  * action.StatusEffectHit;
                break;
        }

        return i;
    }

    /// <summary>
    /// when a miss on any character
    /// </summary>
    /// <param name="action"></param>
    private void StatusEffectChangeMiss(EncounterAction action)
    {

        // Size of a miss's mood increase: NPC level × StatusEffectMiss × a roll of 1 to 3 (the int
        // upper bound is exclusive), e.g. level 2 × 5 × 3 = 30. Higher-level NPCs react more
        // strongly to misses.
        int negativeModifier = TheNPC.NPC_Level * (action.StatusEffectMiss * UnityEngine.Random.Range(1, 4));

        // The meter that rises depends on action type and personality. Befriend raises Suspicion,
        // except Fear for Omega and SuperOmega. Intimidate raises Anger for the Alpha and Beta
        // types, Offended for Delta, and Fear for Lambda, Omega and SuperOmega. Reason raises
        // Suspicion for every listed personality. Trick raises Anger for the Alpha types,
        // Suspicion for the Beta types and Lambda, and Offended for Delta and the Omega types.
        // Combinations without a case change nothing.
        switch (action.ActionType)
        {
            case PlayerStats.ActionType.Befriend:
                switch (TheNPC.Stats.MyPersonality.MyPersonality)
                {
                    case Personality.PersonalityType.Alpha:
                        TheNPC.Stats.CurrentSuspicion += negativeModifier;
                        break;
                    case Personality.PersonalityType.Beta:
                        TheNPC.Stats.CurrentSuspicion += negativeModifier;
                        break;
                    case Personality.PersonalityType.SuperAlpha:
                        TheNPC.Stats.CurrentSuspicion += negativeModifier;
                        break;
                    case Personality.PersonalityType.SuperBeta:
                        TheNPC.Stats.CurrentSuspicion += negativeModifier;
                        break;
                    case Personality.PersonalityType.Delta:
                        TheNPC.Stats.CurrentSuspicion += negativeModifier;
                        break;
                    case Personality.PersonalityType.Lambda:
                        TheNPC.Stats.CurrentSuspicion += negativeModifier;
                        break;
                    case Personality.PersonalityType.Omega:
                        TheNPC.Stats.CurrentFear += negativeModifier;
                        break;
                    case Personality.PersonalityType.SuperOmega:
                        TheNPC.Stats.CurrentFear += negativeModifier;
                        break;
                }
                break;
            case PlayerStats.ActionType.Intimidate:
                switch (TheNPC.Stats.MyPersonality.MyPersonality)
                {
                    case Personality.PersonalityType.Alpha:
                        TheNPC.Stats.CurrentAnger += negativeModifier;
                        break;
                    case Personality.PersonalityType.Beta:
                        TheNPC.Stats.CurrentAnger += negativeModifier;
                        break;
                    case Personality.PersonalityType.Delta:
                        Debug.Log("Offended increased by " + negativeModifier);
                        TheNPC.Stats.CurrentOffended += negativeModifier;
                        break;
                    case Personality.PersonalityType.Lambda:
                        TheNPC.Stats.CurrentFear += negativeModifier;
                        break;
                    case Personality.PersonalityType.Omega:
                        TheNPC.Stats.CurrentFear += negativeModifier;
                        break;
                    case Personality.PersonalityType.SuperAlpha:
                        TheNPC.Stats.CurrentAnger += negativeModifier;
                        break;
                    case Personality.PersonalityType.SuperBeta:
                        TheNPC.Stats.CurrentAnger += negativeModifier;
                        break;
                    case Personality.PersonalityType.SuperOmega:
                        TheNPC.Stats.CurrentFear += negativeModifier;
                        break;
                }
                break;
            case PlayerStats.ActionType.Reason:
                switch (TheNPC.Stats.MyPersonality.MyPersonality)
                {
                    case Personality.PersonalityType.Alpha:
                        TheNPC.Stats.CurrentSuspicion += negativeModifier;
                        break;
                    case Personality.PersonalityType.Beta:
                        TheNPC.Stats.CurrentSuspicion += negativeModifier;
                        break;
                    case Personality.PersonalityType.Delta:
                        TheNPC.Stats.CurrentSuspicion += negativeModifier;
                        break;
                    case Personality.PersonalityType.Lambda:
                        TheNPC.Stats.CurrentSuspicion += negativeModifier;
                        break;
                    case Personality.PersonalityType.Omega:
                        TheNPC.Stats.CurrentSuspicion += negativeModifier;
                        break;
                    case Personality.PersonalityType.SuperAlpha:
                        TheNPC.Stats.CurrentSuspicion += negativeModifier;
                        break;
                    case Personality.PersonalityType.SuperBeta:
                        TheNPC.Stats.CurrentSuspicion += negativeModifier;
                        break;
                    case Personality.PersonalityType.SuperOmega:
                        TheNPC.Stats.CurrentSuspicion += negativeModifier;
                        break;
                }
                break;
            case PlayerStats.ActionType.Trick:
                switch (TheNPC.Stats.MyPersonality.MyPersonality)
                {
                    case Personality.PersonalityType.Alpha:
                        TheNPC.Stats.CurrentAnger += negativeModifier;
                        break;
                    case Personality.PersonalityType.Beta:
                        TheNPC.Stats.CurrentSuspicion += negativeModifier;
                        break;
                    case Personality.PersonalityType.Delta:
                        TheNPC.Stats.CurrentOffended += negativeModifier;
                        break;
                    case Personality.PersonalityType.Lambda:
                        TheNPC.Stats.CurrentSuspicion += negativeModifier;
                        break;
                    case Personality.PersonalityType.Omega:
                        TheNPC.Stats.CurrentOffended += negativeModifier;
                        break;
                    case Personality.PersonalityType.SuperAlpha:
                        TheNPC.Stats.CurrentAnger += negativeModifier;
                        break;
                    case Personality.PersonalityType.SuperBeta:
                        TheNPC.Stats.CurrentSuspicion += negativeModifier;
                        break;
                    case Personality.PersonalityType.SuperOmega:
                        TheNPC.Stats.CurrentOffended += negativeModifier;
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Computes the hit value: the player's stat for the action type plus the action's HitModifier,
    /// minus the NPC's matching defense scaled by its current mood, rounded with Mathf.RoundToInt.
    /// A 0.8 scale lowers the defense's weight and 1.2 raises it. For example, Befriend 5,
    /// HitModifier 2 and defense 6 give 7 - 4.8 = 2.2, so 2, when the NPC is Happy, but 7 - 7.2 =
    /// -0.2, so 0, at 1.2. Key option action types return 0.
    /// </summary>
    private int CheckAttackHit(EncounterAction action)
    {
        bool attack = true;
        int hit = 0;

        switch (action.ActionType)
        {
            case PlayerStats.ActionType.Befriend:
                {
                    // Befriend scales defense by 0.8 in Happiness or Sadness, 1.0 in Interest and
                    // 1.2 in any other mood.
                    if (TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Happiness || TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Sadness)
                    {
                        hit = Mathf.RoundToInt((ThePlayer.MyPlayerStats.Befriend + action.HitModifier - TheNPC.Stats.MyPersonality.BefriendDefense * 0.8f));

                        //less damage because npc at happy or sad
                    }
                    else if (TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Interest)
                    {
                        hit = Mathf.RoundToInt((ThePlayer.MyPlayerStats.Befriend + action.HitModifier - TheNPC.Stats.MyPersonality.BefriendDefense * 1.0f));

                        //damaged as normal
                    }
                    else
                    {
                        hit = Mathf.RoundToInt((ThePlayer.MyPlayerStats.Befriend + action.HitModifier - TheNPC.Stats.MyPersonality.BefriendDefense * 1.2f));

                        //more damage
                    }
                    break;
                }
            case PlayerStats.ActionType.Intimidate:
                {
                    // Intimidate scales defense by 0.8 in Fear, 1.2 in Happiness and 1.0
                    // otherwise.
                    if (TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Fear)
                    {
                        hit = Mathf.RoundToInt((ThePlayer.MyPlayerStats.Intimidate + action.HitModifier - TheNPC.Stats.MyPersonality.IntimidateDefense * 0.8f));

                        //less damage because npc at fear
                    }
                    else if (TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Happiness)
                    {
                        hit = Mathf.RoundToInt((ThePlayer.MyPlayerStats.Intimidate + action.HitModifier - TheNPC.Stats.MyPersonality.IntimidateDefense * 1.2f));

                        //more damage
                    }
                    else
                    {
                        hit = Mathf.RoundToInt((ThePlayer.MyPlayerStats.Intimidate + action.HitModifier - TheNPC.Stats.MyPersonality.IntimidateDefense * 1.0f));

                        //damaged as normal
                    }
                    break;
                }
            case PlayerStats.ActionType.Reason:
                {
                    // Reason scales defense by 0.8 in Happiness or Interest, 1.0 in Sadness and
                    // 1.2 otherwise.
                    if (TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Happiness || TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Interest)
                    {
                        hit = Mathf.RoundToInt((ThePlayer.MyPlayerStats.Reason + action.HitModifier - TheNPC.Stats.MyPersonality.ReasonDefense * 0.8f));

                        //less damage because npc at happy or interested
                    }
                    else if (TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Sadness)
                    {
                        hit = Mathf.RoundToInt((ThePlayer.MyPlayerStats.Reason + action.HitModifier - TheNPC.Stats.MyPersonality.ReasonDefense * 1f));

                        //damaged as normal
                    }
                    else
                    {
                        hit = Mathf.RoundToInt((ThePlayer.MyPlayerStats.Reason + action.HitModifier - TheNPC.Stats.MyPersonality.ReasonDefense * 1.2f));

                        //more damage
                    }
                    break;
                }
            case PlayerStats.ActionType.Trick:
                {
                    // Trick scales defense by 0.8 in Happiness or Interest, 1.2 in Suspicion and
                    // leaves it unscaled otherwise.
                    if (TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Happiness || TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Interest)
                    {
                        hit = Mathf.RoundToInt((ThePlayer.MyPlayerStats.Trick + action.HitModifier - TheNPC.Stats.MyPersonality.TrickDefense * 0.8f));

                        //less damage because npc at happy or interested
                    }
                    else if (TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Suspicion)
                    {
                        hit = Mathf.RoundToInt((ThePlayer.MyPlayerStats.Trick + action.HitModifier - TheNPC.Stats.MyPersonality.TrickDefense * 1.2f));

                        //more damage
                    }
                    else
                    {
                        hit = Mathf.RoundToInt((ThePlayer.MyPlayerStats.Trick + action.HitModifier - TheNPC.Stats.MyPersonality.TrickDefense));

                        //damaged as normal
                    }
                    break;
                }
        }

        return hit;
    }

    /// <summary>
    /// Trust added by a hit: the matching player stat plus the action's AttackDamage, times 1.2 and
    /// rounded when the NPC is in one of the listed moods. With int arguments, Random.Range(1, 2)
    /// excludes its upper bound, so the stat factor is 1 and the result depends only on mood. For
    /// example, Befriend 5 and AttackDamage 10 give 15, or 18 when the NPC is Happy or Sad.
    /// GetEncounterActionText shows this same value as its preview.
    /// </summary>
    public int ComputeTrustGain(EncounterAction action)
    {
        int damagedValue = 0;

        switch (action.ActionType)
        {
            case PlayerStats.ActionType.Befriend:
                {
                    if (TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Happiness || TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Sadness)
                    {
                        damagedValue += Mathf.RoundToInt(((ThePlayer.MyPlayerStats.Befriend * UnityEngine.Random.Range(1, 2)) + action.AttackDamage) * 1.2f);
                        Debug.Log("Happy or Sad");
                    }
                    else
                    {
                        damagedValue += ThePlayer.MyPlayerStats.Befriend * UnityEngine.Random.Range(1, 2) + action.AttackDamage;
                    }

                    break;
                }
            case PlayerStats.ActionType.Intimidate:
                {
                    // Intimidate gets the 1.2 bonus only in Fear.
                    if (TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Fear)
                    {
                        damagedValue += Mathf.RoundToInt(((ThePlayer.MyPlayerStats.Intimidate * UnityEngine.Random.Range(1, 2)) + action.AttackDamage) * 1.2f);
                        Debug.Log("Fear ");

                    }
                    else
                    {
                        damagedValue += ThePlayer.MyPlayerStats.Intimidate * UnityEngine.Random.Range(1, 2) + action.AttackDamage;
                    }
                    break;
                }
            case PlayerStats.ActionType.Reason:
                {
                    // Reason, like Trick below, gets the 1.2 bonus in Happiness or Interest.
                    if (TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Happiness || TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Interest)
                    {
                        damagedValue += Mathf.RoundToInt(((ThePlayer.MyPlayerStats.Reason * UnityEngine.Random.Range(1, 2)) + action.AttackDamage) * 1.2f);
                        Debug.Log("Happy or interested ");
                    }
                    else
                    {
                        damagedValue += ThePlayer.MyPlayerStats.Reason * UnityEngine.Random.Range(1, 2) + action.AttackDamage;
                    }
                    break;
                }
            case PlayerStats.ActionType.Trick:
                {
                    if (TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Happiness || TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Interest)
                    {
                        damagedValue += Mathf.RoundToInt(((ThePlayer.MyPlayerStats.Trick * UnityEngine.Random.Range(1, 2)) + action.AttackDamage) * 1.2f);
                        Debug.Log("Happy or interested ");
                    }
                    else
                    {
                        damagedValue += ThePlayer.MyPlayerStats.Trick * UnityEngine.Random.Range(1, 2) + action.AttackDamage;
                    }
                    break;
                }
        }
        return damagedValue;
    }

    /// <summary>
    /// Adds this turn's impatience. Some moods draw the larger ImpatienceStatusModifierIncrease:
    /// for Befriend and Reason, any mood other than Happiness, Sadness and Interest; for
    /// Intimidate, Happiness; and for Trick, Suspicion. Every other case uses
    /// ImpatienceNormalIncrease. Key option action types add nothing.
    /// </summary>
    public void ComputeImpatienceGain(EncounterAction action)
    {
        switch (action.ActionType)
        {
            case PlayerStats.ActionType.Befriend:
                {
                    if (TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Happiness || TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Sadness || TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Interest)
                    {
                        Impatience += ImpatienceNormalIncrease(action);
                    }
                    else
                    {
                        Impatience += ImpatienceStatusModifierIncrease(action);
                    }
                    break;
                }
            case PlayerStats.ActionType.Intimidate:
                {
                    if (TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Happiness)
                    {
                        Impatience += ImpatienceStatusModifierIncrease(action);
                    }
                    else
                    {
                        Impatience += ImpatienceNormalIncrease(action);
                    }
                    break;
                }
            case PlayerStats.ActionType.Reason:
                {
                    if (TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Happiness || TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Sadness || TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Interest)
                    {
                        Impatience += ImpatienceNormalIncrease(action);
                    }
                    else
                    {
                        Impatience += ImpatienceStatusModifierIncrease(action);
                    }
                    break;
                }
            case PlayerStats.ActionType.Trick:

                if (TheNPC.Stats.CurrentStatusEffect.MyStatus == StatusEffect.StatusType.Suspicion)
                {
                    Impatience += ImpatienceStatusModifierIncrease(action);
                }
                else
                {
                    Impatience += ImpatienceNormalIncrease(action);
                }
                break;
        }
    }

    /// <summary>
    /// NPC level + the action's ImpatienceModifier + a roll of 1 to 4; e.g. level 3, modifier 2 and
    /// roll 4 give 9.
    /// </summary>
    private int ImpatienceNormalIncrease(EncounterAction action)
    {
        return TheNPC.NPC_Level + (action.ImpatienceModifier + UnityEngine.Random.Range(1, 5));
    }

    /// <summary>
    /// The same sum scaled by 1.2 and rounded, e.g. 9 becomes 10.8, rounded to 11.
    /// </summary>
    private int ImpatienceStatusModifierIncrease(EncounterAction action)
    {
        return Mathf.RoundToInt((TheNPC.NPC_Level + (action.ImpatienceModifier + UnityEngine.Random.Range(1, 5))) * 1.2f);
    }

    #endregion

    #region KeyChracterEncounters

    /// <summary>
    /// Resolves one key dialogue turn. setDialog records the chosen line and moves KeyNode to the
    /// chosen child, and the new node then decides the result. An end node ends the encounter as a
    /// win when Trust is at least 80 and as a loss otherwise, and any node supplies the NPC's reply
    /// and the next choice labels. A missing child node ends the encounter as a key character win,
    /// with an error message in place of the dialogue.
    /// </summary>
    public void PerformKeyCharacterAction(EncounterAction ea)
    {
        // Keep the node from before the move, so the error path can name the node whose branch led
        // nowhere.
        KeyEncounterData temp = KeyNode;
        setDialog(ea);
        Outcomes.Clear();
        //after the first round, the sentence should switch over to the output of the key character.
        Outcomes = new HashSet<EncounterOutcome.OutcomeType>();
        if (KeyNode != null)
        {
            // A win needs both an end node and Trust of 80 or more; the threshold is fixed here
            // rather than taken from RequiredTrust.
            if (KeyNode.IsEndNode && Trust >= 80)
            {
                Outcomes.Add(EncounterOutcome.OutcomeType.KeyCharacterWin);
                encounterEnded = true;
            }
            else if (KeyNode.IsEndNode)
            {
                Outcomes.Add(EncounterOutcome.OutcomeType.KeyCharacterLose);
                encounterEnded = true;
            }
            NPCResponse = KeyNode.KeyCharacterTalkText;

            // Relabel the key actions from the new node, so the next GetEncounterActions shows its
            // choices.
            setDiplayname();
        }
            
        else
        {
            string ending = "Boi... the keynode is not set up correctly";
            // temp is null only when KeyNode was already null before this turn.
            if (temp != null)
            {
                ending = "The current KeyNode " + temp.name + " is not set up correctly";
                Debug.LogError("Encounter::PerformKeyCharacterAction -- " + ending);
            }
            else
            {
                ending = "The current KeyNode not set up correctly";
                Debug.LogError("Encounter::PerformKeyCharacterAction -- " + ending);
            }
            PlayerSentence = ending;
            NPCResponse = "Someone is gonna have a bad time!";
            // The encounter still ends here, recorded as KeyCharacterWin.
            Outcomes.Add(EncounterOutcome.OutcomeType.KeyCharacterWin);
            encounterEnded = true;
        }
    }

    /// <summary>
    /// Closes a key dialogue once encounterEnded is set. It resets the mood to Neutral, adds the
    /// NPC's successful outcomes to the turn's outcomes and applies them. It then uses up one key:
    /// the start key if still held, otherwise the end key, which also marks the encounter
    /// completely ended. With both keys gone, the NPC is marked as interacted with and the
    /// encounter counts as won; with only the end key left, SpeechCanvas.NextEncounter is called.
    /// </summary>
    public void CheckForKeyEncounterEnd()
    {
        if (encounterEnded)
        {
            TheNPC.Stats.SetStatusEffect(StatusEffect.StatusType.Neutral);
            // Successful outcomes are added whatever the end node decided, so a KeyCharacterLose
            // turn applies them as well.
            foreach (EncounterOutcome.OutcomeType to in TheNPC.SuccessfulOutcomes)
            {
                Outcomes.Add(to);

            }

            if (Outcomes != null)
            {
                EncounterOutcome outcome = new EncounterOutcome();
                foreach (EncounterOutcome.OutcomeType to in Outcomes)
                {
                    outcome.ApplyOutcome(to, TheNPC);
                }
            }
            else
            {
                Debug.LogError("Encounter::PerformEncounterAction -- The Outcome instance is null");
            }

            // A first meeting uses up the start key, so the next SetEncounterData requests meeting
            // 1 for this NPC.
            if (TheNPC.HasStartKey)
            {
                TheNPC.HasStartKey = false;
            }
            else
            {
                TheNPC.HasEndKey = false;
                encounterCompletelyEnded = true;
            }
            if(!TheNPC.HasStartKey && !TheNPC.HasEndKey) 
            {
                TheNPC.SetHasBeenInteractedWith();
            }
            encounterEnded = true;
            // Checked after the key update: an NPC that just lost its start key but keeps its end
            // key goes straight to the next conversation.
            if (TheNPC.HasEndKey && !TheNPC.HasStartKey)
            {
                Singleton<SpeechCanvas>.Instance.NextEncounter(TheNPC);
            }
            else if(!TheNPC.HasEndKey && !TheNPC.HasStartKey) 
            {
                encounterWin = true;
            }
        }
    }

    /// <summary>
    /// Records the player's line for the chosen option and moves KeyNode to that option's child,
    /// index 0 to 3 for Option1Key to Option4Key. IsUsingChoice picks between the PlayerChoices
    /// text and the PlayerAnswers entry for that index. End nodes and other action types leave both
    /// the sentence and the node unchanged. The child may be null, which PerformKeyCharacterAction
    /// reports.
    /// </summary>
    private void setDialog(EncounterAction ea)
    {

        if (KeyNode != null && !KeyNode.IsEndNode)
        {
            switch (ea.ActionType)
            {
                case PlayerStats.ActionType.Option1Key:
                    if (KeyNode.IsUsingChoice[0])
                    {
                        PlayerSentence = KeyNode.PlayerChoices[0];
                    }
                    else
                    {
                        PlayerSentence = KeyNode.PlayerAnswers[0];
                    }
                    KeyNode = KeyNode.NextNode[0];
                    break;
                case PlayerStats.ActionType.Option2Key:
                    if (KeyNode.IsUsingChoice[1])
                    {
                        PlayerSentence = KeyNode.PlayerChoices[1];
                    }
                    else
                    {
                        PlayerSentence = KeyNode.PlayerAnswers[1];
                    }
                    KeyNode = KeyNode.NextNode[1];
                    break;
                case PlayerStats.ActionType.Option3Key:
                    if (KeyNode.IsUsingChoice[2])
                    {
                        PlayerSentence = KeyNode.PlayerChoices[2];
                    }
                    else
                    {
                        PlayerSentence = KeyNode.PlayerAnswers[2];
                    }
                    KeyNode = KeyNode.NextNode[2];
                    break;
                case PlayerStats.ActionType.Option4Key:
                    if (KeyNode.IsUsingChoice[3])
                    {
                        PlayerSentence = KeyNode.PlayerChoices[3];
                    }
                    else
                    {
                        PlayerSentence = KeyNode.PlayerAnswers[3];
                    }
                    KeyNode = KeyNode.NextNode[3];
                    break;
            }
        }

    }

    /// <summary>
    /// Refreshes the four key action labels from KeyNode, which the caller has already checked for
    /// null. Disabled choices keep their old label, and GetEncounterActions drops them from the
    /// offered list. At an end node, every label is cleared to null.
    /// </summary>
    private void setDiplayname() 
    {
        if (!KeyNode.IsEndNode)
        {

            if (!KeyNode.IsChoiceDisabled[0])
            {
                ThePlayer.MyPlayerStats.KeyEncounterActions[0].DisplayName = KeyNode.PlayerChoices[0];
            }

            if (!KeyNode.IsChoiceDisabled[1])
            {
                ThePlayer.MyPlayerStats.KeyEncounterActions[1].DisplayName = KeyNode.PlayerChoices[1];
            }

            if (!KeyNode.IsChoiceDisabled[2])
            {
                ThePlayer.MyPlayerStats.KeyEncounterActions[2].DisplayName = KeyNode.PlayerChoices[2];
            }


            if (!KeyNode.IsChoiceDisabled[3])
            {
                ThePlayer.MyPlayerStats.KeyEncounterActions[3].DisplayName = KeyNode.PlayerChoices[3];
            }
        }
        else
        {
            ThePlayer.MyPlayerStats.KeyEncounterActions[0].DisplayName = null;

            ThePlayer.MyPlayerStats.KeyEncounterActions[1].DisplayName = null;

            ThePlayer.MyPlayerStats.KeyEncounterActions[2].DisplayName = null;

            ThePlayer.MyPlayerStats.KeyEncounterActions[3].DisplayName = null;
        }
    }

    #endregion

    //Testing Mode
    public void ComputeExperianceGain(EncounterAction action)
    {
        // Testing helper: adds exactly one point regardless of the action and skips the level-up
        // check in checkExperience.
        ThePlayer.MyPlayerStats.ExperiencePoints++;
    }
}
