/*
 * Sets up one level area on its first Initialize call. It pools clue types from the hotspots and
 * hands them out at random, then builds the Area. If an NPC type is set, it spawns a configured
 * NPC after one second and registers it with the LevelController. The clue pool must be filled
 * before the hotspots draw from it, which fixes the order of the first two calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class AreaController : MonoBehaviour {

    [Header("Settings")]
    [SerializeField]
    private string AreaName;
    /// <summary>
    /// Guards Initialize so hotspots are not re-assigned and a second NPC is not spawned.
    /// </summary>
    bool isInited = false;
    public Area Area;
    public AreaType Type;
    public HotspotController[] HotspotControllers;
    public BezierSpline Spline;
    public string Owner;

    [Tooltip("Only relevant if the NPC type is set to to Key")]
    public KeyCharacterType KeyCharacter;
    [Tooltip("Only relevant if the NPC type is set to to Key")]
    public bool HasStartDialogue;
    [Tooltip("Only relevant if the NPC type is set to to Key")]
    public bool HasEndDialogue;
    [Range(0, 100)]
    public int NPC_ExperienceGain = 0;
    public bool Escapable_Encounters = false;
    public GeneralLocalizedText EncounterIntroText;
    public GeneralLocalizedText EncounterOutroWinText;
    public GeneralLocalizedText EncounterOutroLossText;
    [Range(0, 50)]
    public int ConstantImpatienceGain;
    public Personality.PersonalityType NPC_Personality;
    public StatusEffect.StatusType DefaultMood;
    public AI.Brain NPC_Brain;
    [Range(0, 1)]
    public float startSplinePercentage;
	public EncounterOutcome.OutcomeType[] SuccesfulOutcomes;

    [Header("Visual NPC Settings")]
    public bool UseStaticRotationAngle = false;
    [Range(0, 360)]
    public float StaticRotationAngle = 0.0f;
    NPCController SpawnedNPCController;

    [Header("NPC Settings")]
    public NPCType NPC_Type = NPCType.None;
    [Range(1, 20)]
    public int NPC_Level = 1;
    [Tooltip("If set, then an Einherjer chasing the player will be spawned when an encounter against this NPC is lost")]
    public bool EinherjerSpawnOnEncounterLoss = true;
    [Tooltip("If set, then this NPC can not be interacted with again when an encounter against this NPC is lost")]
    public bool DisableNPCAfterEncounterLoss = true;
    /// <summary>
    /// Pool of clue types built by sortClueArrayList and drawn down by
    /// InitializeHotspotControllers.
    /// </summary>
    List<Clue.ClueTypes> types = new List<Clue.ClueTypes>();


    public void Initialize() {
        if (!isInited) {
            sortClueArrayList();
            InitializeHotspotControllers();

            foreach(HotspotController hc in HotspotControllers) {
                // A null hotspot is only logged; setup continues and the controller is still
                // passed to Area.
                if(hc.Hotspot == null) {
                    Debug.LogError("Hotspot " + hc.gameObject.name + " in area " + this.gameObject.name + " is null");
                }
            }

			// An empty AreaName falls back to the GameObject's name.
			Area = new Area(string.IsNullOrEmpty(AreaName) ? name : AreaName, HotspotControllers, Spline, Type);
			SpawnNPC();
            isInited = true;
        }
    }

    private void SpawnNPC() {
        if (NPC_Type == NPCType.None) {
            return;
        }
        StartCoroutine(SpawnNPCDelay());
    }

	public void OnDrawGizmos () {

		Gizmos.color = Color.red;
		// The marker sits at startSplinePercentage of the spline length: 0.25 of 40 units is 10.
		Gizmos.DrawCube(Spline.GetPointAtDistance(startSplinePercentage * Spline.GetTotalDistance()), Vector3.one * 0.5f);

	}

    /// <summary>
    /// After the delay the NPC is generated, given its AI and settings, and then added to the
    /// level's NPC list and to the controller dictionary keyed by NPC ID.
    /// </summary>
    private IEnumerator SpawnNPCDelay() {
        yield return new WaitForSeconds(1.0f);

        NPCController curNpcController = null;
        GameObject g = Instantiate(Singleton<LevelController>.Instance.ProceduralNpcPrefab);
        curNpcController = g.GetComponent<NPCController>();
		List<EncounterOutcome.OutcomeType> successfulOutcomes = SuccesfulOutcomes.ToList();
		curNpcController.GenerateNpc(g, NPC_Type, NPC_Personality, NPC_Level, Area, Area, Area.Spline, KeyCharacter, successfulOutcomes, NPC_ExperienceGain, Escapable_Encounters, DisableNPCAfterEncounterLoss, HasStartDialogue, HasEndDialogue, EinherjerSpawnOnEncounterLoss);
        AI.Brain brain = null;
        if(NPC_Brain != null) {
            brain = Instantiate(NPC_Brain);
        }
        curNpcController.Npc.InitAI(brain, curNpcController);
        curNpcController.Npc.SetController(curNpcController);
        curNpcController.SetupHighlight();
        // Without a brain, or for the Einhjerjer character, the NPC is placed statically instead
        // of being moved along the spline.
        if(brain == null || KeyCharacter == KeyCharacterType.Einhjerjer) {
            curNpcController.Npc.SetStaticSplinePercentage(startSplinePercentage);
        } else {
            curNpcController.Npc.SetSplinePercentage(startSplinePercentage);
        }
        curNpcController.EncounterIntroText = EncounterIntroText;
        curNpcController.EncounterOutroLossText = EncounterOutroLossText;
        curNpcController.EncounterOutroWinText = EncounterOutroWinText;
        curNpcController.Npc.Stats.SetDefaultMood(DefaultMood);
        curNpcController.Npc.SetConstantImpatienceGain(ConstantImpatienceGain);
        Singleton<LevelController>.Instance.CurrentLevel.NPCs.Add(curNpcController.Npc);
        Singleton<LevelController>.Instance.NPCControllers.Add(curNpcController.Npc.GetID(), curNpcController);
        SpawnedNPCController = curNpcController;
        g.name = "NPC_" + NPC_Type + "_" + AreaName + "_" + curNpcController.Npc.Name;
        Owner = curNpcController.Npc.Name;

        curNpcController.Npc.PrintInfo();
    }

    /// <summary>
    /// Each clue type reported by active hotspots enters the pool once, and every repeat adds a
    /// None placeholder. Placeholders are then swapped for random types not yet in the pool:
    /// reports of A, A, B give A, None, B, and the None becomes C or D if those are absent.
    /// Placeholders stay None once no absent types remain.
    /// </summary>
    void sortClueArrayList() {
        foreach (HotspotController hotspot in HotspotControllers) {
            if (hotspot.isActiveAndEnabled) {
                Clue.ClueTypes[] array = hotspot.GetClueTypes();
                if (array.Length > 0) {
                    for (int i = 0; i < array.Length; i++) {
                        if (!types.Contains(array[i])) {
                            types.Add(array[i]);
                        } else if (types.Contains(array[i])) {
                            types.Add(Clue.ClueTypes.None);
                        }
                    }
                }
            }


        }
        List<Clue.ClueTypes> typesNotPresent = new List<Clue.ClueTypes>();
        for (int i = 0; i < (int)Clue.ClueTypes.ClueTypesCount; i++) {
            if (!types.Contains((Clue.ClueTypes)i)) {
                typesNotPresent.Add((Clue.ClueTypes)i);
            }
        }
        for (int i = 0; i < types.Count; i++) {
            if (types[i] == Clue.ClueTypes.None && typesNotPresent.Count > 0) {
                int randomIndex = Random.Range(0, typesNotPresent.Count);
                types[i] = typesNotPresent[randomIndex];
                Debug.Log(types[i]);
                typesNotPresent.RemoveAt(randomIndex);
            }
        }
    }
    /// <summary>
    /// Each active hotspot takes a random type and removes it from the pool. Once the pool is
    /// empty, every remaining hotspot, active or not, gets None; an inactive hotspot met while the
    /// pool still has types is left uninitialized.
    /// </summary>
    private void InitializeHotspotControllers() {
        foreach (HotspotController hotspot in HotspotControllers) {
            if (types.Count > 0 && hotspot.transform.gameObject.activeSelf) {
                int randomIndex = Random.Range(0, types.Count);
                hotspot.Initialize(types[randomIndex]);
                types.RemoveAt(randomIndex);
            } else if (types.Count <= 0) {
                hotspot.Initialize(Clue.ClueTypes.None);
            }
        }
    }

    /// <summary>
    /// Reapplies the fixed angle on every physics step.
    /// </summary>
    private void FixedUpdate() {
        if (UseStaticRotationAngle && SpawnedNPCController != null)
        {
            SpawnedNPCController.SetStaticRotationAngle(StaticRotationAngle);
        }
    }
}
