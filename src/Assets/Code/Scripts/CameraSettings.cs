/*
 * A ScriptableObject asset holds one camera configuration, and CameraController keeps working
 * clones of it that it overwrites and blends. CalculatePosition puts the camera at CameraDistance
 * from the spline point, in the plane formed by the horizontal side axis and world up, at
 * CameraAngle. CalculateOffset then shifts it along the spline, up and along the flattened view.
 * CopySettings copies field by field so that a clone can take another asset's values.
 */
using UnityEngine;

[CreateAssetMenu]
public class CameraSettings : ScriptableObject
{
    [Header("Settings")]
    [Range(2, 30)]
    public float CameraDistance;
    public Vector3 CameraOffset;

    [Range(-180, 180)]
    public float CameraAngle;
    public bool inheritCameraAngleFlip;
    [Range(-180, 180)]
    public float CameraPan;

    [Range(20, 90)]
    public float FieldOfView;

    [Range(0.1f, 20)]
    public float NearClippingPlane;

    public bool ignoreMax;

    [Header("Freeze")]
    public bool FreezeRotation;
    public AnimationCurve FreezeCurve;
    public float FreezeAnimationDuration;


    [HideInInspector]
    public float FreezeRotRange;

    [Header("Transition")]
    public AnimationCurve Curve;
    public float TransitionDuration;

    [Header("Attractors")]
    public AnimationCurve AttractorOverDistance;

    [Range(0, 0.5f)]
    public float AgentMultiplier;
    [Range(0, 0.5f)]
    public float KeyMultiplier;
    [Range(0, 0.5f)]
    public float NormalMultiplier;

    public bool OffsetXFollowPlayerFlip = true;
    public bool PanFollowPlayerFlip = true;
    [Range(0, 1)]
    public float PlayerDistanceDampener = 1;


    [Range(0, 100)]
    public float Effect = 0.5f;
    [Range(0, 100)]
    public float MaxRange = 10;

    [Range(0, 10)]
    public float MaxAttractorOffset = 10;

    public Vector3 CalculatePosition(Vector3 position, Vector3 splineForward)
    {
        // The horizontal axis at right angles to the spline: angle 0 sets the camera level beside
        // the path, 90 puts it overhead, and past ±90 it moves to the other side. Angle 30 at
        // distance 10 gives 8.66 to the side and 5 up.
        Vector3 flatForward = Vector3.Cross(-splineForward, Vector3.up);
        Vector2 angleVector = new Vector2(Mathf.Cos(CameraAngle * Mathf.Deg2Rad), Mathf.Sin(CameraAngle * Mathf.Deg2Rad));
        Vector3 rotationVector = flatForward * angleVector.x + Vector3.up * angleVector.y;

        Vector3 targetPosition = position + rotationVector * CameraDistance;
        return targetPosition;
    }

    public Vector3 CalculateOffset(Vector3 lookForward, Vector3 splineForward, bool IsFlipped = false)
    {
        // Flattening keeps the z offset horizontal even when the camera looks down.
        Vector3 flatLookForward = lookForward;
        flatLookForward.y = 0;
        flatLookForward = flatLookForward.normalized;

        float xOffsetMulti = CameraOffset.x;
        // The x sign flips for a flipped player when OffsetXFollowPlayerFlip is set, and again for
        // angles of 90 or more, matching the pan flip in CameraController.
        xOffsetMulti *= (OffsetXFollowPlayerFlip && IsFlipped ? -1 : 1) * (CameraAngle >= 90 ? -1 : 1);

        return splineForward * xOffsetMulti + Vector3.up * CameraOffset.y + flatLookForward * CameraOffset.z;
    }

    public void CopySettings(CameraSettings setting, bool ignoreFreeze = false)
    {
        if (setting == null)
        {
            return;
        }

        CameraAngle = setting.CameraAngle;
        CameraOffset = setting.CameraOffset;
        CameraDistance = setting.CameraDistance;
        CameraPan = setting.CameraPan;

        FieldOfView = setting.FieldOfView;
        NearClippingPlane = setting.NearClippingPlane;

        FreezeRotation = setting.FreezeRotation;
        // FreezeRotRange is derived here: 0 when rotation is frozen, 1 otherwise. ignoreMax and
        // inheritCameraAngleFlip are not copied.
        FreezeRotRange = setting.FreezeRotation ? 0 : 1;
        PlayerDistanceDampener = setting.PlayerDistanceDampener;

        OffsetXFollowPlayerFlip = setting.OffsetXFollowPlayerFlip;
        PanFollowPlayerFlip = setting.PanFollowPlayerFlip;


        Curve = setting.Curve;
        TransitionDuration = setting.TransitionDuration;
        FreezeCurve = setting.FreezeCurve;
        FreezeAnimationDuration = setting.FreezeAnimationDuration;

        AttractorOverDistance = setting.AttractorOverDistance;
        Effect = setting.Effect;
        AgentMultiplier = setting.AgentMultiplier;
        KeyMultiplier = setting.KeyMultiplier;
        NormalMultiplier = setting.NormalMultiplier;

        MaxRange = setting.MaxRange;
        MaxAttractorOffset = setting.MaxAttractorOffset;
    }

}
