/*
 * Wraps a Hotspot data object. Initialize creates it with a chosen clue type, Update copies
 * position and range into it each frame and reads its flags back, and SetHighlight drives a shader
 * float.
 */
using UnityEngine;

public class HotspotController : MonoBehaviour {
	[SerializeField]
	public Hotspot Hotspot;

	[Header("General Settings")] 
	[SerializeField]
	protected string HotspotName;

    [Header("Highlight")]
    public MeshRenderer HighlightObject;

	[Header ("Debug values - don't set this bool")] [SerializeField] bool CanInteract;
	[Range (0.1f, 5f)] public float InteractionRange = 3;

    [Header("Clue Settings")]
    [SerializeField] protected bool canAlwaysBeInteractedWith = true;
    [SerializeField] protected Clue.ClueTypes[] possibleClueSpawns = new Clue.ClueTypes[1];
    [SerializeField] public bool containsClue { get; private set; }
    [Range (0,1)]public float HighlightAmount = .3f;

    /// <summary>
    /// With a non-empty possibleClueSpawns, a random entry is used and the argument is ignored. An
    /// empty array with None picks a random type. An empty array with any other type, or a null
    /// array, means no clue.
    /// </summary>
    public virtual void Initialize(Clue.ClueTypes clueType) {
		containsClue = true;
		Clue.ClueTypes initClueType = clueType;

        if (possibleClueSpawns != null) {
			if (possibleClueSpawns.Length > 0) {
				initClueType = GetClueFromArray (possibleClueSpawns);

			} else if (clueType == Clue.ClueTypes.None) {
				initClueType = GetRandomClueType ();

			} else containsClue = false;

		} else containsClue = false;

        Hotspot = new Hotspot (HotspotName, InteractionRange, transform.position, InteractableType.Hotspot, initClueType, containsClue, canAlwaysBeInteractedWith);

        // Give the interactable a controller -- Used for showing clues and stuff
        Hotspot.SetController (this);
	}

    public void SetHighlight (bool state) {
        if (HighlightObject == null)
            return;

        // Passing false writes 0, which turns the highlight off.
        HighlightObject.material.SetFloat("_HighlightAmount", state ? HighlightAmount : 0);
    }

	protected Clue.ClueTypes GetRandomClueType () {
		// The integer Random.Range excludes its upper bound, so this yields 0 or 1.
		int randomClue = Random.Range (0, 2); //So far only 0 and 1. Key and Gold. Object can't be initialized at the moment.

		return (Clue.ClueTypes)randomClue;
	}

	public Clue.ClueTypes[] GetClueTypes () {
		return possibleClueSpawns;
	}

	public Clue.ClueTypes GetClueFromArray (Clue.ClueTypes[] clues) {
		int randomClueIndex = Random.Range (0, clues.Length);

		return clues [randomClueIndex];
	}

	void Update () {
		// Hotspot stays null until Initialize, so Update does nothing before then.
		if (Hotspot == null)
			return;
		
		Hotspot.Position = this.transform.position;
		containsClue = Hotspot.ContainsClue;

		Hotspot.InteractionRange = InteractionRange;
		// CanInteract only mirrors the hotspot's state for the inspector.
		CanInteract = Hotspot.IsInteractable;
	}

	void OnDrawGizmosSelected () {
		Gizmos.color = new Color (0, 1, 0, 0.5f);
		Gizmos.DrawSphere (transform.position, InteractionRange);
	}

}
