/*
 * Links a curve end on one spline to a curve end on another and works as a player interactable.
 * When activated, it clones the target spline and replaces the clone's points with one curve from
 * the player's position to the target curve end, with both handles at TraversalHandlePoint offset
 * from the source curve end; direction is reversed when invertDirection is set. The clone gets a
 * single bridge onward to the same target, one camera setting for its full length and no AOIs. The
 * player is then moved onto it. FromSpline and FromBridgePointIndex are filled in by
 * BezierSpline.Start from its parallel lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SplineBridge : IInteractable
{
    /// <summary>
    /// An offset added to the world position of the source curve end; the sum is used for both
    /// middle handles of the transition curve.
    /// </summary>
    public Vector3 TraversalHandlePoint;
    
    public bool automaticTransition;
    
    public BezierSpline FromSpline;
    public int FromBridgePointIndex;
    
    public BezierSpline ToSpline;
    public int ToBridgePointIndex;

    public CameraSettings CameraSettings;

    public MeshRenderer HighlightObject;
    
    /// <summary>
    /// When set, the transition curve runs from the target to the player, and the player starts at
    /// its far end moving in direction -1.
    /// </summary>
    public bool invertDirection;
    
    private String interactionResult;
    private float currentDistanceToPlayer;
    /// <summary>
    /// The half-width of the distance window used by BezierSpline.GetBridgeAtDistance; zero makes
    /// that lookup skip this bridge.
    /// </summary>
    public float InteractionDistance = 1f;
    
    public float GetDistanceAtStart()
    {
        return FromSpline.GetDistanceAtIndex(FromBridgePointIndex);
    }
    
    public float GetProgressAtStart()
    {
        return FromSpline.GetProgressAtIndex(FromBridgePointIndex);
    }
    
    public float GetDistanceAtEnd()
    {
        return ToSpline.GetDistanceAtIndex(ToBridgePointIndex);
    }

    public float GetProgressAtEnd()
    {
        return ToSpline.GetProgressAtIndex(ToBridgePointIndex);
    }
    
    public Vector3 GetInteractablePosition()
    {
        return FromSpline.GetPointAtIndex(FromBridgePointIndex);
    }

    public InteractableType GetInteractableType()
    {
        return InteractableType.Bridge;
    }

    public void SetHighlight(bool state)
    {
        // Sanity
        if (HighlightObject == null)
        {
            return;
        }
        
        // The shader property is 0.3 while highlighted and 0 otherwise.
        HighlightObject.material.SetFloat("_HighlightAmount", (state ? 0.3f : 0));

    }

    public bool ActiveInteract()
    { 
        if (Player.Instance == null)
        {
            Debug.LogError("BezierSpline::ActiveInteract -- The Player Instance is null");
            return false;
        }
        
        // 1. Get current position
        Vector3 fromPoint = FromSpline.GetPointAtIndex(FromBridgePointIndex);

        // 2. Move Towards next target
        BezierSpline newSpline = MonoBehaviour.Instantiate<BezierSpline>(ToSpline);
        newSpline.transform.position = Vector3.zero;
        newSpline.transform.rotation = Quaternion.identity;

        // The control point to deal with leaving one spline and entering the next it causes the player to wander along while walking
        Vector3 bridgePoint = TraversalHandlePoint + fromPoint;
        
        // The starting point depending on movement direction
        Vector3 startPoint = invertDirection ? ToSpline.GetPointAtDistance(GetDistanceAtEnd()) : PlayerController.Instance.transform.position;
        // The end point depending on movement direction
        Vector3 endPoint = !invertDirection ? ToSpline.GetPointAtDistance(GetDistanceAtEnd()) : PlayerController.Instance.transform.position;
        
        newSpline.points = new Vector3[]
        {startPoint,
        bridgePoint,
        bridgePoint,
        endPoint};

        // Rebaking is required because every distance query on the clone reads the baked arrays,
        // not the new control points.
        newSpline.BakeLinearPoints();

        SplineBridge transitionBridge = new SplineBridge();
        transitionBridge.ToSpline = this.ToSpline;
        transitionBridge.invertDirection = this.invertDirection;
        transitionBridge.ToBridgePointIndex = this.ToBridgePointIndex;
        
        // Setup transition bridge - This is critical to bridge back to the main spline
        newSpline.bridges = new List<SplineBridge>(1);
        newSpline.bridges.Add(transitionBridge);

        // Empty the AOI list so that we don't spawn any encounters unexpectedly
        newSpline.AOIs = null;

        newSpline.CameraSettings = new List<CameraSettings>(1);
        newSpline.CameraSettings.Add(this.CameraSettings);
            
        newSpline.CameraStartRange = new List<float>(1);
        newSpline.CameraEndRange = new List<float>(1);
        newSpline.CameraStartRange.Add(0.0f); 
        // A single camera range covers the whole transition, from 0 to the clone's baked length.
        newSpline.CameraEndRange.Add(newSpline.GetTotalDistance());

        // Finalize new spline and distance
        Player.Instance.CurrentSpline = newSpline;
        // Starting at the total distance with direction -1 walks the reversed curve back toward
        // the player's side.
        Player.Instance.DistanceAlongSpline = invertDirection ? newSpline.GetTotalDistance() : 0;
        
        // Let the PlayerController know which direction to head up automatically
        PlayerController.Instance.automaticMoveDirection = invertDirection ? -1 : 1;

        // Make sure that the player doesnt acknowledge its interactables unexpectedly
        PlayerController.Instance.ClearInteractablesList();
        
        PlayerController.Instance.UpdateTransform();
        
        return true;
    }
    
    
    public bool PassiveInteract()
    {
        // Clears the result text, so GetInteractionResult returns an empty string after a passive
        // interaction.
        interactionResult = String.Empty;
        return true;
    }
    
    public String GetTitle()
    {
        return "Go to " + ToSpline.area.AreaName;
    }

    /// <summary>
    /// Automatic bridges are never offered as an interaction. For the rest, the check passes when
    /// any bridge on the player's current spline is in range, not necessarily this one.
    /// </summary>
    public bool IsActive()
    {
        bool result = false;
        if (automaticTransition)
        {
            return false;
        }
        
        if (Player.Instance == null)
        {
            Debug.LogError("BezierSpline::IsActive -- The Player Instance is null");
            return result;
        }

        SplineBridge currentBridge = Player.Instance.CurrentSpline.GetBridgeAtDistance(Player.Instance.DistanceAlongSpline);
        if (currentBridge != null)
        {
            result = true;
        }

        return result;
    }

    public String GetInteractionResult()
    {
        return interactionResult;
    }

    public float DistanceToPlayer
    {
        get { return currentDistanceToPlayer; }
        set { currentDistanceToPlayer = value; }
    }
}
