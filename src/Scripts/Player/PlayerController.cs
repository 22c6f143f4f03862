/*
 * Moves the player along the current Bezier spline, tracks which interactables are within reach
 * and sends the interact action to the nearest one. Each frame, Update moves the player unless a
 * search or an encounter is running. When no automatic move is active, Scan adds hotspots, NPCs,
 * bridges and cars to a range list or removes them, sorts it by distance, and refreshes the
 * interact button and highlight. Position is stored as a distance along the spline and written to
 * the transform by UpdateTransform. Bridges switch splines either by interaction or automatically
 * at a spline end. Encounters slide the player in real time to a fixed gap from the NPC.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerController : Singleton<PlayerController>
{
	[HideInInspector]
	public float automaticMoveDirection; // To automatically move from one spline to another, set this value to positive or negative()
	/// <summary>
	/// Sorted by DistanceToPlayer after each Scan, so index 0 is the closest entry. The button, the
	/// highlight and TriggerInteraction all read that entry.
	/// </summary>
	private List<IInteractable> currentInteractablesInRange; // Interactables that currently are in range while player is on current spline.
	/// <summary>
	/// Set to the spline being left whenever a bridge is taken, and cleared in Move when no bridge
	/// is at the player's distance.
	/// </summary>
	private BezierSpline lastSpline = null;
	private GameObject playerGameObject;

    [Header("Distance thresholds for interactable objects")]
    [SerializeField]
    [Range(0.0f, 5.0f)]
    private float npcDistanceThreshold = 3f; // Distance at which an npc is added to the interactable list;

	[Header("Encounter")]
	[Range(0.0f, 10.0f)]
	public float EncounterOffset = 5f; // The offset from the player when an encounter in an adjacent area is triggered

	[Range(0.0f, 10.0f)]
	public float EncounterDistance = 2f; // Distance npc and player should be apart from one another during encounters.

	public Animator playerAnimator;
	public AbilityUnlockOrder abilityOrder;
	public Player player;
	[SerializeField]
	private GameObject playerModel; // Legs, in this case

	private bool moved = false;
	private SplineBridge currentBridgeInRange = null;

	/// <summary>
	/// The interactable that is currently highlighted. UpdateHighlight and UpdateButtonImageUI
	/// compare against it to act only when the closest entry changes.
	/// </summary>
	private IInteractable lastInteractable = null;

	public bool MovementIsDisabled { get; private set; }

	public CameraController camera;

	public override void Initialize(GameStateChanged_Args state_args)
	{
		SetMovementIsDisabled(false);
		player = new Player();
        // Fresh stats built from GameController are set first, then replaced by stats carried over
        // from the previous level when there are any.
        player.SetPlayerStats(new PlayerStats(
            Singleton<GameController>.Instance.PlayerActionsUnlockOrder, 
            Singleton<GameController>.Instance.ActionAdjustments));
        if (state_args.playerStats != null)
            player.SetPlayerStats(state_args.playerStats);
        else
            UnityEngine.Debug.LogError("No stats from previous level --- setting new ones");
		currentInteractablesInRange = new List<IInteractable>();

        playerAnimator = playerModel.GetComponent<Animator>();
		
		AreaController startingArea = state_args.playerStartAreaController;
		if (startingArea == null) {
			Debug.LogError("PlayerController:Initialize -- the player starting areacontroller is null");
		}

        playerGameObject = this.gameObject;
        player.CurrentSpline = startingArea.Spline;
        player.CurrentArea = startingArea.Area;
        // The player always starts at the beginning of the starting area's spline.
        player.DistanceAlongSpline = 0.0f;

        camera = Camera.main.GetComponent<CameraController>();
        // Move later reads the camera's IsMirrored flag to invert input.
        camera.Initialize(this);

		this.SetAudioSwitch(SoundBank.Footsteps.OutsideSnow);
	}

	private bool ReferencesAreSet()
	{
		bool result = true;
		if (player.CurrentArea == null) {
			result = false;
		}
		if (player.CurrentSpline == null) {
			result = false;
		}

		return result;
	}

	void Update()
	{
		// Only works if we have a spline
		if(!ReferencesAreSet())
			return;

		// Movement is only allowed iff we are not searching nor if encounter is in progress.
		if (!player.IsSearching && !Game.Instance.EncounterIsInProgress) {
			Move();
		}

        // Scanning is skipped during automatic bridge moves, so the range list is left unchanged
        // mid-transition.
        if (automaticMoveDirection == 0.0f)
            Scan();
	}

	void Scan() {
		IInteractable[] hotspots = player.CurrentArea.GetHotspots;
			if (hotspots == null) {
		    Debug.LogError(string.Format("Hotspots are null for area: {0}", player.CurrentArea.AreaName));
		    return;
		}
		for (int i = 0; i < hotspots.Length; ++i) {
			CheckIfShouldAddObject(hotspots[i]);
			CheckIfShouldRemoveObject(hotspots[i]);
		}

		// NPCs are added only from the current area. The pass over every area in the level only
		// removes, so an NPC outside the current area drops out of the list.
		foreach (IInteractable npc in player.CurrentArea.CurrentNPCs) {
			CheckIfShouldAddObject(npc);
			CheckIfShouldRemoveObject(npc);
		}

		for (int i = 0; i < Singleton<LevelController>.Instance.CurrentLevel.Areas.Count; i++) {
			foreach (IInteractable npc in Game.Instance.CurrentLevel.Areas[i].CurrentNPCs) {
				CheckIfShouldRemoveObject(npc);
			}
		}

		// Bridges come from the current spline rather than from the area.
		foreach (SplineBridge bridge in player.CurrentSpline.bridges)
		{
			CheckIfShouldAddObject(bridge);
			CheckIfShouldRemoveObject(bridge);
		}

		foreach (Car car in player.CurrentArea.CurrentCars) {
			CheckIfShouldAddObject(car);
			CheckIfShouldRemoveObject(car);
		}

		// Sorting must come first because the button and the highlight both read index 0.
		ReorderInteractablesList();
		UpdateButtonImageUI();
		UpdateHighlight();
    }

	/// <summary>
	/// Highlights only the closest interactable and turns off the previous one when the closest
	/// changes or the list empties. If nothing changed, no calls are made.
	/// </summary>
	void UpdateHighlight() {
		// Turn off highlight of last interactable
		if (currentInteractablesInRange.Count > 0) {
			// Only look at closest element
			IInteractable curT = currentInteractablesInRange[0];
			if (lastInteractable != curT) {
				if (lastInteractable != null) lastInteractable.SetHighlight(false);
				curT.SetHighlight(true);
				lastInteractable = curT;
			}

		} else {
			if (lastInteractable != null) {
				lastInteractable.SetHighlight(false);
				lastInteractable = null;
			}
		}

	}
	void ReorderInteractablesList() 
	{
		if (currentInteractablesInRange.Count > 1)
		{
			currentInteractablesInRange = currentInteractablesInRange.OrderBy(x => x.DistanceToPlayer).ToList();
		}
	}

	/// <summary>
	/// Scan calls this before UpdateHighlight, so lastInteractable still holds the previous closest
	/// entry. The button image is therefore only updated when the closest entry changed.
	/// </summary>
	public void UpdateButtonImageUI() {
		if (currentInteractablesInRange.Count > 0) {
			var interactable = currentInteractablesInRange[0];
			if (interactable == null)
				Singleton<TouchPanelController>.Instance.DisableInteractButtonImage();
			else if (interactable != lastInteractable) {
			    Singleton<TouchPanelController>.Instance.UpdateInteractButtonImage(currentInteractablesInRange[0].GetInteractableType());
			    Singleton<TouchPanelController>.Instance.EnableInteractButtonImage();
			}
		} else {
			Singleton<TouchPanelController>.Instance.DisableInteractButtonImage();
		}

    }
		

	/// <summary>
	/// Picks a stop point EncounterDistance away from the NPC on the player's side. Example: player
	/// at 4, NPC at 10 on the same spline and a distance of 2 give "in front", no flip, and a
	/// destination of 8. When the NPC is on another spline, the offset is first moved 2 toward the
	/// NPC, so the destination works out to the player's own distance and only the facing changes.
	/// </summary>
	public void EncounterStarted(NPC npc) 
	{
		// Depending on which area the player are from, move the player exactly after encounter should occur
		float offset = npc.DistanceAlongSpline;
		NPCController controller = npc.Agent.NpcController;
        if (player.CurrentSpline != npc.Spline)
		{
			float facing = Vector3.Dot(player.GetSplineDirection(), controller.transform.position - transform.position);
			offset = player.DistanceAlongSpline + Mathf.Sign(facing) * EncounterDistance;
		}

		// Check which direction we should propel the player
		bool isPlayerInFrontOfNPC = player.DistanceAlongSpline <= offset;
		player.IsPlayerFlipped = !isPlayerInFrontOfNPC;
		float destinationOffset = offset + EncounterDistance * (isPlayerInFrontOfNPC ? -1 : 1);

        // The NPC turns toward the player's destination. The coroutine then walks the player there
        // and finally faces them toward the NPC.
        controller.transform.LookAt(player.CurrentSpline.GetPointAtDistance(destinationOffset));
		StartCoroutine(MovePlayerToDistance(destinationOffset, controller.transform.position));
		
	}

	public void TriggerInteraction()
	{
		// If there is nothing to interact with, do nothing
		if (currentInteractablesInRange.Count == 0)
			return;

		currentInteractablesInRange = currentInteractablesInRange.OrderBy(x => x.DistanceToPlayer).ToList();

		// Clearing lastInteractable makes the next Scan highlight the nearest entry again and
		// refresh the button.
		if (lastInteractable != null) {
			lastInteractable.SetHighlight(false);
			lastInteractable = null;
		}

		// If the closest interactable is an NPC, set the NPC as the predecessor in the Encounter
		if (currentInteractablesInRange[0].GetInteractableType() == InteractableType.NPC) {
			// For an NPC, the player is positioned for the encounter before the NPC's own
			// interaction runs.
			EncounterStarted((NPC)currentInteractablesInRange[0]);
			currentInteractablesInRange[0].ActiveInteract();
		} else if (currentInteractablesInRange[0].GetInteractableType() == InteractableType.Bridge) {
			lastSpline = player.CurrentSpline;
			currentInteractablesInRange[0].ActiveInteract();
		} else {
			currentInteractablesInRange[0].ActiveInteract();
		}

		// The choose sound plays for every interaction type.
		Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.Choose_attack);

	}

	/// <summary>
	/// Walks at MovementSpeed in unscaled time, so the walk still runs while time is paused. The
	/// duration is distance divided by speed; for example, 4 units at speed 2 take 2 real seconds.
	/// Each frame steps by speed times unscaled frame time, and the end snaps to endDistance to
	/// remove any overshoot. A gap under 0.1 units skips the walking animation. The animator runs
	/// in unscaled time only for the walk.
	/// </summary>
	IEnumerator MovePlayerToDistance(float endDistance, Vector3 npcPosition) {
		float startDistance = player.DistanceAlongSpline;
		float duration = Mathf.Abs(endDistance - startDistance) / player.MovementSpeed;

		var start = Time.unscaledTime;
		var end = start + duration;

		var delta = Mathf.Abs(endDistance - startDistance);
		int direction = (int)Mathf.Sign(endDistance - startDistance);

		var aniText = direction == 1 ? "IsWalking" : "IsWalkingReverse";
		playerAnimator.SetBool(aniText,  (delta > 0.1f));
		playerAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;

        float t = 0f;
        while (t < 1f)
        {
            t = (Time.unscaledTime - start) / duration;
			player.DistanceAlongSpline += player.MovementSpeed * Time.unscaledDeltaTime * direction;
            UpdateTransform();

			yield return null;
        }

		playerAnimator.SetBool("IsWalking", false);
		playerAnimator.SetBool("IsWalkingReverse", false);
		playerAnimator.updateMode = AnimatorUpdateMode.Normal;
        player.DistanceAlongSpline = endDistance;
        UpdateTransform();
        transform.LookAt(npcPosition);
	}

	/// <summary>
	/// Reads the horizontal axis, ten times faster while Space is held. It zeroes the axis and
	/// stops the walk animation whenever an encounter, a tutorial message or disabled movement
	/// blocks input.
	/// </summary>
	void Move() {

		bool sprint = Input.GetKey(KeyCode.Space);
		float direction = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal") * (sprint ? 10 : 1);
		if (Game.Instance.EncounterIsInProgress || MovementIsDisabled || Game.Instance.TutorialMessageInProgress){
			direction = 0f;
			UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxisZero("Horizontal");
			UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxis("Horizontal", 0.0f);
			if (playerModel != null) {
				playerAnimator.SetBool("IsWalking", false);
			}
			return;
		} 

		float p = player.DistanceAlongSpline;
		float oldP = p;

		// Inversion happens before the automatic override, so automatic moves ignore mirroring.
		if (camera.IsMirrored){
			direction *= -1f;
		} 

		if (automaticMoveDirection != 0.0f)
		{
			direction = automaticMoveDirection * (sprint ? 10 : 1);
		}
		// Example: axis 1, no sprint, speed 3 and a 0.02 s frame add 0.06 to the distance.
		p += Time.deltaTime * direction * player.MovementSpeed;
		moved = Mathf.Abs(direction) > 0.0f;

		// Update feet orientation only if we moved
		if (moved) {
			player.IsPlayerFlipped = direction < 0.0f;
		}
			
		float totalDistance = player.CurrentSpline.GetTotalDistance();

		// Only check when player is not doing automatic movement
		if (automaticMoveDirection == 0.0f)
		{
			// Trigger bridges
			SplineBridge bridgeInRange = player.CurrentSpline.GetBridgeAtDistance(p);
            if (bridgeInRange != null) {
                // An automatic bridge fires only once the unclamped new distance passes either
                // spline end. The frame then returns without storing p or updating the transform.
                if (bridgeInRange.automaticTransition) {
                    if (p > totalDistance || p < 0) {
                        lastSpline = player.CurrentSpline;
                        bridgeInRange.ActiveInteract();
                        return;
                    }
                }
            }
            else if (bridgeInRange == null)
                lastSpline = null;
		}

		if (automaticMoveDirection != 0.0f)
		{
            // Passing an end places the player on the first bridge's target spline at the bridge's
            // end distance, ends the automatic move and destroys the spline left behind. The
            // spline being left must therefore list its exit bridge first.
            if (p > totalDistance || p < 0) {
                BezierSpline oldSpline = player.CurrentSpline;
                player.CurrentSpline = oldSpline.bridges[0].ToSpline;
                player.CurrentArea = player.CurrentSpline.area;
                p = oldSpline.bridges[0].GetDistanceAtEnd();
                totalDistance = player.CurrentSpline.GetTotalDistance();
                automaticMoveDirection = 0.0f;
                FinishedBridge();
                Destroy(oldSpline.gameObject);
            }
		}

        // Special case: if no spline exists, don't do range control (for development purposes)
        if (totalDistance != -1) {
            // Clamps the distance to the range from 0 to the spline's total length.
            if (p > totalDistance)
                p = totalDistance;
            else if (p < 0.0f)
                p = 0.0f;
        }


		if (playerModel != null) {
			// Walking plays only when the distance changed, so pushing against a clamped end stops
			// the animation.
			playerAnimator.SetBool("IsWalking", p != oldP);
		} else {
			Debug.LogError("No reference to the player's legs");
		}

		if (p != oldP) {
			player.DistanceAlongSpline = p;
		}

		UpdateTransform();
	}

	/// <summary>
	/// Restores the outdoor footstep and ambience audio after an automatic crossing.
	/// </summary>
	private void FinishedBridge() {
		this.SetAudioSwitch(SoundBank.Footsteps.OutsideSnow);
		Singleton<AudioManager>.Instance.SetState(SoundBank.Ambience.Outside);
	}

	public void UpdateTransform()
	{
        playerGameObject.transform.position = player.GetPosition();

		// The player faces along the spline direction, reversed when flipped.
		if (player.IsPlayerFlipped)
			playerGameObject.transform.LookAt(playerGameObject.transform.position - player.GetSplineDirection());
		else
        	playerGameObject.transform.LookAt(playerGameObject.transform.position + player.GetSplineDirection());
	}

	public void ClearInteractablesList()
	{
		currentInteractablesInRange.Clear();
	}

	public void SetMovementIsDisabled(bool value)
	{
		MovementIsDisabled = value;
	}

	#region Interactables related functions

	// Adds/Removes interactables to currently available interactables
	private void CheckIfShouldAddObject(IInteractable interactableObject)
	{
		float distance = Vector3.Distance(player.GetPosition(), interactableObject.GetInteractablePosition());
		Debug.DrawLine(player.GetPosition(), interactableObject.GetInteractablePosition(), Color.red);
		bool isWithinRange = IsWithinInteractableDistance(interactableObject, distance);

		// Only active interactables in range are added, and their distance is refreshed on every
		// scan. The Contains check prevents duplicates.
		if (isWithinRange
            && interactableObject.IsActive())
		{
			interactableObject.DistanceToPlayer = distance;
			if (!currentInteractablesInRange.Contains(interactableObject))
				currentInteractablesInRange.Add(interactableObject);
		}
	}

	private void CheckIfShouldRemoveObject(IInteractable interactableObject)
	{

		float distance = Vector3.Distance(player.GetPosition(), interactableObject.GetInteractablePosition());
		Debug.DrawLine(player.GetPosition(), interactableObject.GetInteractablePosition(), Color.green);

		bool isWithinRange = IsWithinInteractableDistance(interactableObject, distance);

		// If the interactable shouldn't be in range or is within range but inactive
		if ((!isWithinRange && currentInteractablesInRange.Contains(interactableObject))
            || currentInteractablesInRange.Contains(interactableObject) && !interactableObject.IsActive())
		{
			currentInteractablesInRange.Remove(interactableObject);
			// DistanceToPlayer is refreshed only while an interactable is in the list, so removal
			// resets it.
			interactableObject.DistanceToPlayer = -1;
		}
	}

	private bool IsWithinInteractableDistance(IInteractable interactableObject, float distanceToObject)
	{
		// Hotspots and cars use their own InteractionRange, and NPCs use npcDistanceThreshold, all
		// as strict limits. A bridge ignores distance and counts only if it is the bridge the
		// current spline reports at the player's distance. Any other type is logged and treated as
		// out of range.
		switch (interactableObject.GetInteractableType())
		{
			case InteractableType.Hotspot:
				float hotspotThreshold = (interactableObject as Hotspot).InteractionRange;
				return (distanceToObject < hotspotThreshold) ? true : false;

			case InteractableType.Bridge:
				SplineBridge bridgeInRange = player.CurrentSpline.GetBridgeAtDistance(player.DistanceAlongSpline);

                return (interactableObject as SplineBridge).Equals(bridgeInRange) ? true : false;

			case InteractableType.NPC:
				return (distanceToObject < npcDistanceThreshold) ? true : false;

            case InteractableType.Car:
                float carThreshHold = (interactableObject as Car).InteractionRange;
                return (distanceToObject < carThreshHold) ? true : false;

			default:
				Debug.Log("No Interactable type");
				return false;
		}
	}

	#endregion
	private void OnDrawGizmosSelected()
    {
        // Draw a semitransparent blue sphere showing the npc interaction range
        Gizmos.color = new Color(0, 0, 1, 0.5f);
        // Draws the NPC interaction radius around the player in the editor while the object is
        // selected.
        Gizmos.DrawSphere(transform.position, npcDistanceThreshold);
    }
}
