/*
 * Configures one spawned NPC: its prefab, brain, personality, mood, level and experience, its
 * encounter texts and successful outcomes, and what happens after a lost encounter. The
 * key-character fields apply only when the NPC type is Key.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NPC_SpawnSettingsInstance", menuName = "NPC_SpawnSettings", order = 1)]
public class NPC_SpawnSettings : ScriptableObject

{
	[Header("References")]
	public GameObject NPC_Prefab;

    [Tooltip("Only relevant if the NPC type is set to to Key")]
    public KeyCharacterType KeyCharacter;

    [Tooltip("Only relevant if the NPC type is set to to Key")]
    public bool HasStartDialogue;

    [Tooltip("Only relevant if the NPC type is set to to Key")]
    public bool HasEndDialogue;

	/// <summary>
	/// The base experience gained when interacting with the NPC
	/// </summary>
    [Range(0, 100)]
	public int NPC_ExperienceGain;

	public bool Escapable_Encounters;

	public GeneralLocalizedText EncounterIntroText;

	public GeneralLocalizedText EncounterOutroWinText;

	public GeneralLocalizedText EncounterOutroLossText;

	[Range(0, 50)]
	public int ConstantImpatienceGain;

	public Personality.PersonalityType NPC_Personality;

	public StatusEffect.StatusType DefaultMood;

	public AI.Brain NPC_Brain;

	/// <summary>
	/// Limited to the range 0 to 1 in the Inspector.
	/// </summary>
	[Range(0f, 1f)]
	public float startSplinePercentage;

	public EncounterOutcome.OutcomeType[] SuccesfulOutcomes;

	[Header("NPC Settings")]
    public NPCType NPC_Type = NPCType.None;

	/// <summary>
	/// Range attributes only clamp values that are edited in the Inspector; values assigned from
	/// code are not limited.
	/// </summary>
	[Range(1, 20)]
	public int NPC_Level = 1;

	[Tooltip("If set, then an Einherjer chasing the player will be spawned when an encounter against this NPC is lost")]
	public bool EinherjerSpawnOnEncounterLoss = true;

	[Tooltip("If set, then this NPC can not be interacted with again when an encounter against this NPC is lost")]
	public bool DisableNPCAfterEncounterLoss = true;
}
