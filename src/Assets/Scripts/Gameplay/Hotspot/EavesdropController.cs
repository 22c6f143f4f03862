/*
 * Hotspot variant with two endpoints, From and To, taken from its first two children. Initialize
 * builds an Eavesdrop hotspot, and gizmos draw both endpoints and the line between them.
 */
using UnityEngine;

public class EavesdropController : HotspotController {
	[Header ("Eavesdrop GameObject")]
	public GameObject To;

	[Header ("Eavesdrop GameObject")]
	public GameObject From;

	public Hotspot Hotspot { get { return base.Hotspot; } private set { base.Hotspot = value; } }

	void Start () {
		// Needs at least two children: child 0 is From and child 1 is To.
		From = transform.GetChild (0).gameObject;
		To = transform.GetChild (1).gameObject;

	}

	/// <summary>
	/// A clue exists only if canAlwaysBeInteractedWith is set and possibleClueSpawns is non-empty.
	/// Its type comes from GetRandomClueType, not from the array. Key is passed when there is no
	/// clue.
	/// </summary>
	public void Initialize () {
		bool hasClue = canAlwaysBeInteractedWith;
		Clue.ClueTypes clueType = Clue.ClueTypes.Key;

		if (possibleClueSpawns != null && hasClue) {
			if (possibleClueSpawns.Length <= 0) {
				hasClue = false;
			} else {
				clueType = GetRandomClueType ();
			}
		} else {
			hasClue = false;
		}

		Hotspot = new Hotspot (HotspotName, InteractionRange, transform.position, 
			InteractableType.Eavesdrop, clueType, hasClue, canAlwaysBeInteractedWith);
		Hotspot.SetController (this);

	}

	void OnDrawGizmosSelected () {
		//start
		Gizmos.color = new Color (0, 1, 0, 0.5f);
		Gizmos.DrawSphere (From.transform.position, InteractionRange);

		//end
		Gizmos.color = new Color (1, 0, 0, 0.5f);
		Gizmos.DrawSphere (To.transform.position, InteractionRange);

		// line between
		Gizmos.color = new Color (1, 0, 0, 1f);
		Gizmos.DrawLine (To.transform.position, From.transform.position);

	}

}
