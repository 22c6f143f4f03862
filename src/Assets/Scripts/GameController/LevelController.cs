/*
 * Builds the level for game scenes. It instantiates the next motel prefab in rotation, spawns
 * areas at the motel's spawn points, wires their splines and registers rooms, then initializes the
 * player, the pathfinder, the save and the notebook. It also listens for SpawnAgent and DestroyNPC
 * events. It spawns NPCs from EinherjarSpawns in order and keeps their controllers keyed by NPC
 * id, so that destroy events can find them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections;
using AI;

public class LevelController : Singleton<LevelController> {
	[Header ("References")]
	public GameObject[] MotelPrefabs;
	public GameObject[] AreaPrefabs;
	public GameObject ProceduralNpcPrefab;

	[Header ("Einherjar settings")]
	public NPC_SpawnSettings[] EinherjarSpawns;

	/// <summary>
	/// Filled in SpawnAgentDelay, and read by OnDestroyNPC and GetNPCController.
	/// </summary>
	public Dictionary<int, NPCController> NPCControllers { get; private set; }
	public Level CurrentLevel;

	[Header ("Misc.")] public KeyCharacterType CurrentKeyCharacter;
    [SerializeField] AnimationCurve ravenAppearenceCurve;
    public SerializationManager SM;
	public bool isIntroLevel;

	/// <summary>
	/// Advances with each spawn but stops at the last entry, so the last setting repeats.
	/// </summary>
	private int CurrentAgentSpawnIndex = 0;

	/// <summary>
	/// Round-robin cursors into MotelPrefabs and AreaPrefabs. They wrap back to 0.
	/// </summary>
	private int motelCount = 0;
	private int areaCount = 0;

	[Header ("General Settings")]
	public bool LevelUpScreenAtLevelEnd = true;
	public bool EnableNotebook = true;

    protected override void AwakeExtended () {
        LevelController levelController = Instance;
        NPCControllers = new Dictionary<int, NPCController> ();
    }

	public override void Initialize (GameStateChanged_Args state_args) {
        CurrentLevel = new Level ();
        // Listeners are subscribed before the early return, so non-game states still receive spawn
        // and destroy events.
        StartListening();

        ResetNPCControllers();

        CurrentAgentSpawnIndex = 0;

        if (state_args.newState != GameState.Game) {
            return;
        }

        // Worked example with 2 prefabs: this uses 0, then 1, then the count reaches 2 and resets
        // to 0.
        GameObject tmpMotel = Instantiate(MotelPrefabs[motelCount++]);
        Motel motel = tmpMotel.GetComponent<Motel>();
        if(motelCount >= MotelPrefabs.Length) {
            motelCount = 0;
        }

        int roomCount = 0;
        motel.InitializeAreas();
        // The outer area is always at index 0 and spawned areas sit at 1..n. ConnectSplineToArea(i
        // - 1, Areas[i]) relies on that order.
        CurrentLevel.Areas.Add(motel.OuterArea.Area);

        for (int i = 1; i < motel.AreaSpawnPoints.Length + 1; ++i) {
            Area newArea = SpawnArea(motel.AreaSpawnPoints[i - 1]);
            CurrentLevel.Areas.Add(newArea);

            motel.ConnectSplineToArea(i - 1, CurrentLevel.Areas[i]);

            if (newArea.Type == AreaType.Room) {
                CurrentLevel.AddRoom(newArea);
                roomCount++;
            }
        }

		// The player starts in the motel's outer area, on its spline.
		state_args.playerStartAreaController = motel.OuterArea;
		state_args.splineInNetwork = motel.OuterArea.Spline;

        state_args.currentRavenCurve = ravenAppearenceCurve;

        PlayerController.Instance.Initialize (state_args);
        Pathfinder.Instance.Initialize (state_args);

		SM = new SerializationManager ();
		SM.SaveGame ();

        if (NotebookController.Instance != null) {
            NotebookController.Instance.Initialize (state_args);

        } else {
            Debug.LogError ("LevelController::GenerateLevel -- The NotebookController Instance is null");
        }
    }

    /// <summary>
    /// Returns the first area without an owner among indices 1..numRooms-1, skipping the outer
    /// area. It returns null if none is free. For example, numRooms 3 checks indices 1 and 2.
    /// </summary>
    Area getArea(int numRooms) {
        for (int i = 1; i < numRooms; ++i) {
            if (CurrentLevel.Areas [i].Owner == null) {
                return CurrentLevel.Areas [i];
            }
        }

        return null;
    }

    public Area SpawnArea(Transform areaTransform) {
        GameObject tmpArea = Instantiate(AreaPrefabs[areaCount++], areaTransform.position, areaTransform.rotation);
        AreaController area = tmpArea.GetComponent<AreaController>();
        area.Initialize();
	    
        if (areaCount == AreaPrefabs.Length) {
            areaCount = 0;
        }

        return area.Area;
    }

    void ResetNPCControllers () {
        if (NPCControllers != null) {
            NPCControllers.Clear();
        }

        NPCControllers = new Dictionary<int, NPCController>();
    }

    void StartListening () {
        EventController.Subscribe(GameEvent.DestroyNPC, OnDestroyNPC);
		EventController.Subscribe (GameEvent.SpawnAgent, OnSpawnAgent);
	}

	void OnSpawnAgent (GameEventArgs arg) {
		SpawnAgent_Args args =  arg as SpawnAgent_Args;

		// Spawns in the player's current area, granting the experience value from the event's NPC
		// data.
		SpawnAgent (Player.Instance.CurrentArea, args.NpcData.ExperienceGain);
	}

	public void SpawnAgent (Area startArea, int experienceGain = 10) {
		if (EinherjarSpawns == null || EinherjarSpawns.Length <= 0) {
			Debug.LogError ("LevelController::SpawnAgent -- The Einherjar Spawns array is not set");
			return;
		}

		NPC_SpawnSettings currentSettings = EinherjarSpawns [CurrentAgentSpawnIndex];

		if (currentSettings.NPC_Type == NPCType.None || currentSettings.NPC_Prefab == null) {
			Debug.LogError ("LevelController::SpawnAgent -- The given spawn settings does nothing");
			return;
		}

        SpawnAgentDelay (startArea, experienceGain, currentSettings);
	}

    /// <summary>
    /// Instantiates and names the NPC, generates it from the settings, then places it, registers it
    /// and raises AgentArrived.
    /// </summary>
    void SpawnAgentDelay (Area startArea, int experienceGain, NPC_SpawnSettings currentSettings) {
		AudioManager.Instance.TriggerEvent(SoundBank.Event.Einherjer_appear);
		Debug.Log ("Spawning agent -- Level: " + currentSettings.NPC_Level);

        if (startArea == null)
            startArea = CurrentLevel.Areas [0];

        NPCController agentController = null;
        GameObject agentObject = Instantiate (currentSettings.NPC_Prefab);
        agentObject.name = "NPC_" +  currentSettings.NPC_Type + "_" + startArea.AreaName + "spawned_agent_level_" + currentSettings.NPC_Level;
        agentController = agentObject.GetComponent<NPCController>();
		agentController.GenerateNpc (agentObject, currentSettings.NPC_Type, currentSettings.NPC_Personality,
			currentSettings.NPC_Level, startArea, null, startArea.Spline, currentSettings.KeyCharacter, 
			currentSettings.SuccesfulOutcomes.ToList(), experienceGain, currentSettings.Escapable_Encounters, 
			currentSettings.DisableNPCAfterEncounterLoss, currentSettings.HasStartDialogue, currentSettings.HasEndDialogue,
			currentSettings.EinherjerSpawnOnEncounterLoss);

		AI.Brain npcBrain = null;
		if (currentSettings.NPC_Brain != null) {
			// Instantiate clones the brain asset, so each NPC gets its own brain object.
			npcBrain = Instantiate (currentSettings.NPC_Brain);
		}

		//To make the agent wait before moving
	    const float AgentSpawnMoveDelay = 3.0f;
		agentController.Npc.Agent.delay = AgentSpawnMoveDelay;

		agentController.Npc.MovementSpeed = 4f;

		// Worked example with the player at distance 10: unflipped gives 10 - 4 = 6, flipped gives
		// 14. The result is clamped to the spline's length.
		const float distanceToPlayerSpline = -4f;

		agentController.Npc.InitAI (npcBrain, agentController);
		agentController.Npc.SetController(agentController);
		agentController.SetupHighlight ();
		
        // An NPC without a brain, or an Einhjerjer key character, starts at a fixed spline
        // percentage. Others appear beside the player, facing the same way the player is flipped.
        if (npcBrain == null || currentSettings.KeyCharacter == KeyCharacterType.Einhjerjer) {
            // Einherjar
            agentController.Npc.SetStaticSplinePercentage (currentSettings.startSplinePercentage);

        } else {
            // no brain / a brain - set it on the player
            BezierSpline startSpline = Player.Instance.CurrentSpline;
            agentController.Npc.Spline = startSpline;

            agentController.Npc.DistanceAlongSpline = Player.Instance.DistanceAlongSpline + ((Player.Instance.IsPlayerFlipped) ? -1 : 1) * distanceToPlayerSpline;
            agentController.Npc.DistanceAlongSpline = Mathf.Clamp (agentController.Npc.DistanceAlongSpline, 0, startSpline.GetTotalDistance ());

            agentController.Npc.Position = startSpline.GetPointAtDistance (agentController.Npc.DistanceAlongSpline, false);
            agentController.Npc.SplineDirection = startSpline.GetDirectionAtDistance (agentController.Npc.DistanceAlongSpline) * ((Player.Instance.IsPlayerFlipped) ? -1 : 1);
        }

	    agentController.EncounterIntroText = currentSettings.EncounterIntroText;
	    agentController.EncounterOutroLossText = currentSettings.EncounterOutroLossText;
	    agentController.EncounterOutroWinText = currentSettings.EncounterOutroWinText;

		agentController.Npc.Stats.SetDefaultMood(currentSettings.DefaultMood);
		agentController.Npc.SetConstantImpatienceGain(currentSettings.ConstantImpatienceGain);

		CurrentLevel.NPCs.Add(agentController.Npc);
		// Dictionary.Add throws if the id is already present.
		NPCControllers.Add (agentController.Npc.GetID (), agentController);
		
        EventController.TriggerEvent (GameEvent.AgentArrived, null);

		// Get next spawn index
		// If trying to go out of bounds, then just don't use next index
		if (EinherjarSpawns.Length > CurrentAgentSpawnIndex + 1) {
			CurrentAgentSpawnIndex++;
		}
	}

	public void OnDestroyNPC (GameEventArgs args) {
		DestroyNPC_Args arg = args as DestroyNPC_Args;

        NPC npc = arg.NpcData;
        
        int id = npc.GetID ();
        // The indexer throws if the id is unknown, unlike GetNPCController.
        NPCController controller = NPCControllers [id];
        // The NPC leaves its area at once, while the visual removal is deferred.
        controller.Npc.CurrentArea.UnregisterNPC (controller.Npc);

        StartCoroutine(DestroyAgentEffect(controller));

        PlayerController.Instance.ClearInteractablesList();
	}

    /// <summary>
    /// Waits until no encounter is running, plays a sound and pauses half a second. Then it uses
    /// AgentEffect, or destroys the object 1.5 seconds later if none is found.
    /// </summary>
    public IEnumerator DestroyAgentEffect(NPCController agent) {
        while(Game.Instance.EncounterIsInProgress) {
            yield return null;
        }

		AudioManager.Instance.TriggerEvent(SoundBank.Event.Einherjer_spawn, agent.gameObject);
        yield return new WaitForSeconds (0.5f);
		agent.Npc.SetHasbeenInter ();

		AgentEffect agentEffect = agent.GetComponentInChildren<AgentEffect>();
		if (agentEffect != null) {
			agentEffect.Destroy ();
		} else {
			Debug.LogError ("There is no AgentEffect attached to: " + agent.gameObject.name);
			Destroy(agent.gameObject, 1.5f);
		}
    }

    public NPCController GetNPCController (int id) {
        NPCController controller = null;

        if (!NPCControllers.TryGetValue (id, out controller)) {
            Debug.LogError ("LevelController::GetNPCController -- There is no NPC controller with id: " + id);
        }

        return controller;
    }
}
