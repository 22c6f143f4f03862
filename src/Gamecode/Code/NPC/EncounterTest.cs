using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The EncounterTest class is not used in normal game play.
/// Its main purpose is for testing individual assets and NPCs, and thus overview what class stats are needed, 
/// see the "NPC_Stats.csv" and "Ability_List.csv" to get an overview of alpha player and NPC stats.
/// </summary>
public class EncounterTest : Singleton<EncounterTest>
{
    public Text befriendValueText;
    public Text breakValueText;
    public Text intimidateValueText;
    public Text reasonValueText;
    public Text trickValueText;

    private int NPCLevel = 1;
    private Personality.PersonalityType currentType;
    public Text levelText;

    private Player testPlayer;

    public EncounterTest() { }

    /// <summary>
    /// To create this object, simply place it in the scene and link up three categories:
    /// 1) The level number text in the top messages, 
    /// 2) the personality type, and 
    /// 3) the player stats (just write into the TMP input field)
    /// </summary>
    /// <param name="state_args"></param>
    public override void Initialize(GameStateChanged_Args state_args) { }

    /// <summary>
    /// Set the personality type for the NPC that should be spawned for an encounter.
    /// </summary>
    /// <param name="personalityValue"></param>
    public void SetPersonalityAlpha(int personalityValue)
    {
        // The int is cast without a range check, so the button value must match the numbering of
        // Personality.PersonalityType.
        currentType = (Personality.PersonalityType)personalityValue;
    }

    /// <summary>
    /// Public button method for increasing the level of the NPC
    /// </summary>
    public void IncreaseLevel()
    {
        NPCLevel = NPCLevel + 1;
        levelText.text = NPCLevel.ToString();
    }

    /// <summary>
    /// Public button method for decreasing the level of the NPC
    /// </summary>
    public void DecreaseLevel()
    {
        // The level stops at zero and never goes negative; IncreaseLevel has no upper limit.
        if (NPCLevel == 0) return;
        NPCLevel = NPCLevel - 1;
        levelText.text = NPCLevel.ToString();
    }

    /// <summary>
    /// The startup procedure that can be started through a button in the inspector in play-mode.
    /// The encounter will start with the parameters set.
    /// </summary>
    public void StartEncounter()
    {
        //Initialize the player
        Singleton<PlayerController>.Instance.player.MyPlayerStats.Befriend = Int32.Parse(befriendValueText.text);
        // Int32.Parse throws on empty or non-numeric text, which ends the method before any NPC is
        // set up.
        Singleton<PlayerController>.Instance.player.MyPlayerStats.Intimidate = Int32.Parse(intimidateValueText.text);
        Singleton<PlayerController>.Instance.player.MyPlayerStats.Reason = Int32.Parse(reasonValueText.text);
        Singleton<PlayerController>.Instance.player.MyPlayerStats.Trick = Int32.Parse(trickValueText.text);
        List<NPC> npcs = new List<NPC>(Singleton<LevelController>.Instance.CurrentLevel.NPCs);

        Personality testType = new Personality(NPCLevel);
        testType.MyPersonality = currentType;
        
        //Initialize the NPC
        List<NPC> npcList = new List<NPC>(Game.Instance.CurrentLevel.NPCs);
        // Only the first Procedural NPC in the current level is used, so the level must contain
        // one.
        NPC testNPC = npcList.Find(x => x.MyType.Equals(NPCType.Procedural));
        
        //Initialize the NPC with set personality and level
        
        testNPC.Stats = new NPCStats(currentType, StatusEffect.StatusType.Neutral, NPCLevel);
        Game.Instance.CreateEncounter(testNPC);
        
        //Spawn the two players in what appears to be a bit randomized fashion.
        Vector3 direction_ToNPC = Player.Instance.GetPosition();
        Vector3 draggedNPC_direction = Player.Instance.GetSplineDirection();
        // Crossing the reversed spline direction with up gives a horizontal sideways vector, which
        // moves the meeting point off the path by EncounterOffset.
        Vector3 offsetDirection = Vector3.Cross(-draggedNPC_direction, Vector3.up);
        direction_ToNPC += offsetDirection * Singleton<PlayerController>.Instance.EncounterOffset;

        bool NPCIsBehind = Player.Instance.DistanceAlongSpline < testNPC.DistanceAlongSpline; //Used to determined which direction the encounter should fade towards

        Player.Instance.IsPlayerFlipped = !NPCIsBehind;

        // Each character sits half of EncounterDistance from the midpoint, so with a distance of 4
        // they stand 2 units either side and 4 apart.
        Vector3 rightNormal_Direction = draggedNPC_direction * (Singleton<PlayerController>.Instance.EncounterDistance / 2f); //Is used to make the two characters face each other correctly

        // Player and NPC get opposite signs, which puts them on opposite sides of the midpoint
        // along the spline.
        Singleton<PlayerController>.Instance.transform.position = direction_ToNPC + rightNormal_Direction * (NPCIsBehind ? -1 : +1);
        NPCController npcController = testNPC.Agent.NpcController;
        npcController.transform.position = direction_ToNPC - rightNormal_Direction * (NPCIsBehind ? -1 : +1);
        // Both positions are set before either LookAt, so each faces the other's final position.
        npcController.transform.LookAt(Singleton<PlayerController>.Instance.transform.position);
        Singleton<PlayerController>.Instance.transform.LookAt(npcController.transform.position);

        EventController.TriggerEvent(GameEvent.EncounterStart, null);
        gameObject.SetActive(false);
    }
}
