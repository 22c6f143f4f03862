/*
 * Runtime data for a non-player character placed on an area's spline. The constructor assigns a
 * unique ID and builds stats from personality and level. Outside testing mode it also places the
 * NPC at a random spline distance, claims its room, and registers with its area and with the
 * global Game. That Game registration lets Game.Update reach StateUpdate, which forwards the frame
 * time to the AI agent. InitAI attaches a brain afterwards, and the spline setters pin the NPC to
 * a fraction of its path.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using Object = UnityEngine.Object;


[Serializable]
public class DialogueDataStructure
{
    public string Key;
    public string Value;
}

[Serializable]
public class NPC:IGameStateObject
{
    /// <summary>
    /// Shared pool of first names for subclasses. This class never reads it, and Name stays unset
    /// until a subclass such as KeyCharacter assigns it.
    /// </summary>
    protected static readonly string[] Names = new[]
    {
        "Sven", "Ove", "Nils", "Lief", "Verner",
        "Bosse", "Ernst", "Erland", "Jørgen", "Jan",
        "Håkan", "Stellan", "Kai", "Hans", "Arne",
        "Mikael", "Jarl", "Frida", "Ingvar", "Toke",
        "Thora", "Maja", "Anna", "Vera", "Mimmi",
        "Liselotte", "Lisa", "Tove", "Åsa", "Hannah",
        "Ruth", "Emma", "Esther", "Elisa", "Bodil",
        "Ida", "Bitten", "Augusta"
    };
    
    public float            CurrentDistanceToPlayer;
    public string           Name;

    public int      ExperienceGain;
    public bool     EscapableEncounter;
    public bool     DisableNPCAfterEncounterLoss;
    public NPCStats Stats;
    
    protected string                 interactionResult;
    public    NPCType                MyType;
    public    bool                   HasStartKey;
    public    bool                   HasEndKey;
    public    AI.Agent               Agent;
    public    AI.Brain               Brain;

    public Area          CurrentArea;
    public BezierSpline  Spline;
    public bool          IsFlipped;
    public Vector3       Position;
    public Vector3       SplineDirection;
    public float         DistanceAlongSpline;
    public float         MovementSpeed        = 2f;

    public bool  IsWalking;
    public bool  UseStaticPosition;
    public float StaticSplinePercentage;
    protected      NPCController controller;
    [SerializeField]
    protected int MyID;
    public    float  InteractionRange = .3f;

    public bool EinherjerSpawnOnEncounterLoss;

    public Area MyRoom { get; protected set; }

    public List<Clue> NeededClues    { get; private set; }
    public List<Clue> AvailableClues { get; private set; }

    public List<EncounterOutcome.OutcomeType> SuccessfulOutcomes { get; private set; }
    public bool                               HasBeenInteractedWith { get; protected set; }
    public int                                NPC_Level  { get; private set; }
    
    public int ConstantImpatienceGain { get; private set; }

    /// <summary>
    /// Order matters: NPC_Level is stored before GenerateStats reads it. The current area must be
    /// non-null even in testing mode, because its spline is read unconditionally. Testing mode only
    /// skips random placement, room ownership, and registration with the area and with Game.
    /// </summary>
    protected NPC(NPCType npcType, Personality.PersonalityType personality, Area room, Area myRoom, int npcLevel, [CanBeNull] List<EncounterOutcome.OutcomeType> successfulOutcomes, bool disableNPCAfterEncounterLoss, bool einherjerSpawnOnEncounterLoss, bool testingMode = false)
    {
        ConstantImpatienceGain = 0;
        SetID();
        MyType                       = npcType;
        SuccessfulOutcomes           = successfulOutcomes;
        HasBeenInteractedWith        = false;
        NPC_Level                    = npcLevel;
        DisableNPCAfterEncounterLoss = disableNPCAfterEncounterLoss;
        EinherjerSpawnOnEncounterLoss = einherjerSpawnOnEncounterLoss;
        NeededClues                  = new List<Clue>();
        AvailableClues               = new List<Clue>();
        
        MyRoom         = myRoom;
        CurrentArea    = room;
        Spline         = CurrentArea.Spline;
        GenerateStats(personality);
        if (!testingMode && myRoom != null) 
            myRoom.SetOwner(this);

        // Random start distance between zero and the spline's total length, e.g. anywhere from 0
        // to 12 on a 12-unit spline.
        if (!testingMode)
            DistanceAlongSpline =
                UnityEngine.Random.Range(0,
                    Spline.GetTotalDistance());

        if (!testingMode)
            SplineDirection = Spline.GetDirectionAtDistance(DistanceAlongSpline);

        // Stays -1 until something measures the real distance to the player.
        CurrentDistanceToPlayer      = -1;
        Agent                        = new AI.Agent(this);

        if(!testingMode)
            room.RegisterNPC(this);
        if(!testingMode)
            Game.Instance.Register(this);
    }

    public void SetConstantImpatienceGain(int value)
    {
        ConstantImpatienceGain = value;
    }

    public void SetController(NPCController controller)
    {
        this.controller = controller;
    }

    /// <summary>
    /// The controller is always handed to the agent made in the constructor. The brain is only
    /// initialized when one is supplied, so passing null leaves the agent without one.
    /// </summary>
    public void InitAI(AI.Brain brain, NPCController controller)
    {
        Brain = brain;
        Agent.NpcController = controller;
        if (Brain != null)
        {
            Brain.Initialize(Agent);
        }
    }

    public void SetHasBeenInteractedWith()
    {
        HasBeenInteractedWith = true;
    }


    public void StateUpdate(float deltaTime)
    {
        Agent.Update(deltaTime);
    }

    /// <summary>
    /// The counter is static and incremented before use, so the first NPC gets ID 1 and later ones
    /// get 2, 3 and so on for the life of the program.
    /// </summary>
    private void SetID()
    {
        idCounter++;
        MyID = idCounter;
    }

    protected void GenerateStats(Personality.PersonalityType personality)
    {
        Stats = new NPCStats(personality, StatusEffect.StatusType.Neutral, NPC_Level);
    }

    public void SetHasbeenInter()
    {
        HasBeenInteractedWith = true;
    }

    public void AddClue(Clue clue)
    {
        NeededClues.Add(clue);
    }



    // Methods
    public void ChangeArea(Area area)
    {
        // The old area is told first, then CurrentArea is swapped and the new area told. Spline
        // and Position keep their values.
        CurrentArea.UnregisterNPC(this);

        CurrentArea = area;

        CurrentArea.RegisterNPC(this);
    }

    private static int idCounter;

    public Vector3 GetSplineDirection()
    {
        return SplineDirection;
    }


    public int GetID()
    {
        return MyID;
    }

    /// <summary>
    /// Maps a 0–1 fraction to a distance along the spline: on a 20-unit spline, 0.5 puts the NPC at
    /// 10. From 0.99 upward the stored distance is nudged 0.01 past the sampled point, so 0.995
    /// samples at 19.9 but stores 19.91. The stored direction is the reversed spline tangent.
    /// </summary>
    public void SetSplinePercentage(float percentage)
    {
        float theDistance = Spline.GetTotalDistance() * percentage;
        float fixedThing = 0.0f;
        if (percentage >= 0.99f)
            fixedThing = 0.01f;

        DistanceAlongSpline = theDistance + fixedThing;

        Position = Spline.GetPointAtDistance(theDistance);
        SplineDirection = -Spline.GetDirectionAtDistance(theDistance);
    }

    /// <summary>
    /// Same placement as SetSplinePercentage, then it records the fraction and raises
    /// UseStaticPosition to mark the position as fixed.
    /// </summary>
    public void SetStaticSplinePercentage(float percentage)
    {
        float theDistance = Spline.GetTotalDistance() * percentage;
        float fixedThing = 0.0f;
        
        if (percentage >= 0.99f)
            fixedThing = 0.01f;

        DistanceAlongSpline = theDistance + fixedThing;
        
        Position = Spline.GetPointAtDistance(theDistance);
        SplineDirection = -Spline.GetDirectionAtDistance(theDistance);
        StaticSplinePercentage = percentage;
        UseStaticPosition = true;
    }

    public void PrintInfo()
    {
        Debug.Log("====== NPC Info for: " + Name + " ====== ");
        Debug.Log("Agent spawn on loss: " + EinherjerSpawnOnEncounterLoss);
        Debug.Log("Disable NPC after loss: " + DisableNPCAfterEncounterLoss);
        Debug.Log("Escapable encounter: " + EscapableEncounter);
        Debug.Log("Level: " + NPC_Level);
        Debug.Log("Default mood: " + Stats.DefaultMood);
        Debug.Log("Personality: " + Stats.MyPersonality);
        Debug.Log("Exp: " + ExperienceGain);
    }
    
}
