/*
 * Each frame this places and aims the main camera around a point on the player's current spline.
 * It picks a CameraSettings asset from the spline at the player's distance, or from the two
 * encounter presets while an encounter runs. Picking a new one snapshots the blended
 * currentSetting into fromSetting and copies the target into toSetting, and LerpSettings blends
 * the two back into currentSetting over time. Update then shifts the followed distance by damping
 * and by pull toward NPCs on the same spline, and UpdateCamera eases the transform toward the
 * result. Initialize must run first, because Update writes into the clones it creates.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{

    [HideInInspector]
    public PlayerController playerController;

    public float MaxVelocity;
    public float MaxRotationPerSec;
    public float MaxAffectorPerSec;

    /// <summary>
    /// Player spline distance captured when the last setting change happened; the dampener scales
    /// player movement relative to this point.
    /// </summary>
    private float startDistance;
    /// <summary>
    /// Smoothed NPC attractor offset carried across frames and added to the followed spline
    /// distance.
    /// </summary>
    private float currentDistance;

    /// <summary>
    /// Recomputed each frame: true when the blended angle is past ±90, so the camera sits on the
    /// far side; encounter cameras are reflected while this holds.
    /// </summary>
    public bool IsMirrored;

    [Header("Camera Settings")]
    private float startTransition;
    private bool IsInTransition;

    /// <summary>
    /// currentSetting is the blended result UpdateCamera reads; fromSetting and toSetting are the
    /// blend endpoints; lastSetting is the source asset last applied, compared by reference to
    /// detect a change.
    /// </summary>
    public CameraSettings currentSetting;
    public CameraSettings fromSetting;
    public CameraSettings toSetting;
    public CameraSettings lastSetting;
    public CameraSettings FallbackSettings;

    private Area currentArea;
    private Camera camera;

    public CameraSettings EncounterPlayerCamera;
    public CameraSettings EncounterNPCCamera;


    // Use this for initialization
    bool firstFrame = true;
    /// <summary>
    /// The three working settings are clones, so CopySettings and LerpSettings overwrite copies
    /// instead of the shared FallbackSettings asset.
    /// </summary>
    public void Initialize(PlayerController player)
    {
        playerController = player;
        camera = Camera.main;

        currentSetting = Instantiate(FallbackSettings);
        currentSetting.name = "CurrentSetting";
        fromSetting = Instantiate(FallbackSettings);
        fromSetting.name = "FromSetting";
        toSetting = Instantiate(FallbackSettings);
        toSetting.name = "ToSetting";

        firstFrame = true;
    }

    // Update is called once per frame
    public void Update()
    {
        // Without a player on a spline there is no point to follow, so the camera keeps its
        // current pose.
        if (playerController == null || playerController.player == null || playerController.player.CurrentSpline == null)
        {
            return;
        }

        UpdateCameraSetting();

        if (firstFrame)
        {
            firstFrame = false;
            // Backdating the transition start by 1000 seconds evaluates the blend long past its
            // duration, and ignoreMax true snaps the camera there instead of easing in from its
            // scene position.
            startTransition = Time.time - 1000;
            LerpSettings(fromSetting, toSetting, startTransition);
            UpdateCamera(playerController.player.DistanceAlongSpline, true);

            return;
        }

        LerpSettings(fromSetting, toSetting, startTransition);

        IsMirrored = currentSetting.CameraAngle > 90 || currentSetting.CameraAngle < -90;

        float targetDistance = playerController.player.DistanceAlongSpline;

        // Only a fraction of player travel since the last setting change is followed:
        // startDistance 10, player at 20 and dampener 0.5 give 15.
        targetDistance = startDistance + (targetDistance - startDistance) * currentSetting.PlayerDistanceDampener;
        float actualTargetDistance = targetDistance;

        float targetDistanceOffset = 0;

        // Each NPC on the same spline adds strength / diff scaled by the attractor curve, so the
        // offset points toward the NPC and shrinks with distance: strength 0.2, diff 4 and curve
        // value 1 add 0.05, and diff -4 adds -0.05. A diff of zero is skipped to avoid dividing by
        // zero.
        foreach (NPC npc in playerController.player.CurrentArea.CurrentNPCs)
        {
            if (npc.Spline != playerController.player.CurrentSpline)
            {
                continue;
            }
            float npcDistance = npc.DistanceAlongSpline;
            float diff = npcDistance - playerController.player.DistanceAlongSpline;
            if (diff == 0)
            {
                continue;
            }

            float strength = 0;
            // NPC types other than these three add no strength.
            switch (npc.MyType)
            {
                case NPCType.Key:
                    strength += currentSetting.KeyMultiplier;
                    break;
                case NPCType.Undercover:
                    strength += currentSetting.AgentMultiplier;
                    break;
                case NPCType.Procedural:
                    strength += currentSetting.NormalMultiplier;
                    break;
            }

            // The distance curve is read from toSetting, not from the blended currentSetting.
            float distMultiplie = toSetting.AttractorOverDistance.Evaluate(diff);
            targetDistanceOffset += (strength / diff) * distMultiplie;
        }

        targetDistanceOffset *= currentSetting.Effect;

        // The change is capped at MaxAffectorPerSec per second, then scaled by frame time: target
        // 3, current 0, cap 1 and deltaTime 0.02 move it by 0.02.
        float deltaDistance = targetDistanceOffset - currentDistance;
        if (Mathf.Abs(deltaDistance) > MaxAffectorPerSec)
        {
            deltaDistance = Mathf.Sign(deltaDistance) * MaxAffectorPerSec;
        }

        currentDistance += deltaDistance * Time.deltaTime;

        // The accumulated offset is held within plus or minus toSetting.MaxAttractorOffset.
        if (Mathf.Abs(currentDistance) > toSetting.MaxAttractorOffset) {
            currentDistance = Mathf.Sign(currentDistance) * toSetting.MaxAttractorOffset;
        }


        actualTargetDistance += currentDistance;

        UpdateCamera(actualTargetDistance, currentSetting.ignoreMax);
    }
    /// <summary>
    /// Builds the target position and rotation for the spline point at the given distance, then
    /// snaps or eases the transform toward them.
    /// </summary>
    private void UpdateCamera(float distance, bool ignoreMax = false)
    {

        float speedModifier = Input.GetKey(KeyCode.Space) ? 10 : 1;

        Vector3 splinePosition = playerController.player.CurrentSpline.GetPointAtDistance(distance);
        Vector3 splineForward = playerController.player.GetSplineDirection();

        Vector3 targetPosition = currentSetting.CalculatePosition(splinePosition, splineForward);

        // The look direction runs from the unshifted camera point to the spline point, so adding
        // the offset below moves the camera without re-aiming it.
        Vector3 lookForward = splinePosition - targetPosition;
        lookForward.Normalize();

        targetPosition += currentSetting.CalculateOffset(lookForward, splineForward, playerController.player.IsPlayerFlipped);

        Vector3 deltaPosition = targetPosition - transform.position;
        // Seconds needed to cover the remaining distance at MaxVelocity.
        float targetTime = deltaPosition.magnitude / MaxVelocity;


        Quaternion lookRotation = Quaternion.LookRotation(lookForward, Vector3.up);
        Vector3 targetEuler = lookRotation.eulerAngles;

        // The pan flips once for a flipped player when PanFollowPlayerFlip is set, and again for
        // angles of 90 or more.
        float pan = currentSetting.PanFollowPlayerFlip && playerController.player.IsPlayerFlipped ? -1 : 1;
        pan *= currentSetting.CameraAngle >= 90 ? -1 : 1;
        targetEuler.y += currentSetting.CameraPan * pan;

        lookRotation = Quaternion.Euler(targetEuler);

        // With ignoreMax set, or while time is paused, the camera jumps straight to the target
        // pose.
        if (!ignoreMax && Singleton<TimeController>.Instance.CurrentTimeState != TimeController.TimeStates.PAUSED)
        {
            float rotationAngle = Quaternion.Angle(transform.rotation, lookRotation);
            // A FreezeRotRange of 0 zeroes the angle, so RotateTowards gets a step of 0 and the
            // rotation stays where it is.
            rotationAngle *= currentSetting.FreezeRotRange;

            float totalTime = rotationAngle / MaxRotationPerSec;
            // The slower of moving and rotating sets the time, so both finish together: 10 units
            // at MaxVelocity 5 take 2 s, and 30° at 60°/s takes 0.5 s, so with 2 s the rotation
            // runs at 15°/s.
            float controllingTime = targetTime > totalTime ? targetTime : totalTime;

            // Flooring at one frame keeps the step from overshooting the target.
            if (controllingTime < Time.deltaTime)
                controllingTime = Time.deltaTime;

            deltaPosition = deltaPosition / controllingTime * Time.deltaTime;

            float rotationAmount = Mathf.Abs(rotationAngle / controllingTime) * Time.deltaTime;
            transform.rotation = Quaternion.RotateTowards(transform.rotation, lookRotation, rotationAmount);
            transform.position += deltaPosition;
        }
        else
        {
            transform.rotation = lookRotation;
            transform.position = targetPosition;
        }

        camera.fieldOfView = currentSetting.FieldOfView;
        camera.nearClipPlane = currentSetting.NearClippingPlane;
    }

    /// <summary>
    /// During an encounter the preset follows who is talking; otherwise the setting comes from the
    /// spline.
    /// </summary>
    private void UpdateCameraSetting()
    {
        if (Game.Instance.EncounterIsInProgress)
        {
            CameraSettings encounterSetting = lastSetting;

            bool isTalking = Singleton<EncounterPanelController>.Instance.playerTalking;

            encounterSetting = isTalking ? EncounterPlayerCamera : EncounterNPCCamera;

            if (encounterSetting != lastSetting)
            {
                startDistance = playerController.player.DistanceAlongSpline;
                SetNewSetting(encounterSetting);

                // On the mirrored side the angle is reflected across vertical: 30 becomes -210,
                // which has the same height but lies on the opposite side. The pan is taken from
                // the other preset.
                if (IsMirrored)
                {
                    toSetting.CameraAngle = -180 - toSetting.CameraAngle;
                    toSetting.CameraPan = isTalking ? EncounterNPCCamera.CameraPan : EncounterPlayerCamera.CameraPan;
                }
            }
        }
        else
        {
            CheckForNewSetting();
        }


    }

    /// <summary>
    /// Uses FallbackSettings where the spline gives none, and restarts the transition only when the
    /// source asset differs from lastSetting.
    /// </summary>
    private void CheckForNewSetting()
    {

        float distance = playerController.player.DistanceAlongSpline;

        CameraSettings newSetting = playerController.player.CurrentSpline.GetCameraSettingAtDistance(distance);

        if (newSetting == null)
        {
            newSetting = FallbackSettings;
        }

        if (newSetting != lastSetting)
        {
            startDistance = playerController.player.DistanceAlongSpline;
            SetNewSetting(newSetting);
        }

    }

    /// <summary>
    /// The current blend becomes the start point, so a new transition begins from the camera's
    /// present state even mid-blend. The three flags go straight into currentSetting because
    /// LerpSettings does not blend them.
    /// </summary>
    private void SetNewSetting(CameraSettings setting)
    {
        if (setting == null)
        {
            return;
        }

        fromSetting.CopySettings(currentSetting);
        startTransition = Time.time;
        IsInTransition = true;
        toSetting.CopySettings(setting);
        lastSetting = setting;
        currentSetting.OffsetXFollowPlayerFlip = setting.OffsetXFollowPlayerFlip;
        currentSetting.PanFollowPlayerFlip = setting.PanFollowPlayerFlip;
        currentSetting.ignoreMax = setting.ignoreMax;
    }

    /// <summary>
    /// Elapsed time over each duration is fed through its curve and clamped to 0..1; a duration of
    /// zero gives 1, which applies the target at once. Transition-curve fields blend by curveValue;
    /// FreezeRotRange and PlayerDistanceDampener blend by freezeValue. CameraAngle is not blended
    /// and jumps to the target.
    /// </summary>
    private void LerpSettings(CameraSettings from, CameraSettings to, float startTime)
    {
        float distance = Time.time - startTime;

        float curveValue = 1;
        if (to.TransitionDuration != 0)
        {
            curveValue = to.Curve.Evaluate(distance / to.TransitionDuration);
        }

        float freezeValue = 1;

        if (to.FreezeAnimationDuration != 0)
        {
            freezeValue = to.FreezeCurve.Evaluate(distance / to.FreezeAnimationDuration);
        }

        curveValue = Mathf.Clamp01(curveValue);
        freezeValue = Mathf.Clamp01(freezeValue);

        currentSetting.CameraDistance = Mathf.Lerp(from.CameraDistance, to.CameraDistance, curveValue);
        currentSetting.CameraOffset = Vector3.Lerp(from.CameraOffset, to.CameraOffset, curveValue);
        currentSetting.CameraAngle = to.CameraAngle;
        currentSetting.CameraPan = Mathf.Lerp(from.CameraPan, to.CameraPan, curveValue);
        currentSetting.FieldOfView = Mathf.Lerp(from.FieldOfView, to.FieldOfView, curveValue);
        currentSetting.NearClippingPlane = Mathf.Lerp(from.NearClippingPlane, to.NearClippingPlane, curveValue);
        currentSetting.FreezeRotRange = Mathf.Lerp(from.FreezeRotRange, to.FreezeRotRange, freezeValue);
        currentSetting.PlayerDistanceDampener = Mathf.Lerp(from.PlayerDistanceDampener, to.PlayerDistanceDampener, freezeValue);

        currentSetting.Effect = Mathf.Lerp(from.Effect, to.Effect, curveValue);
        currentSetting.AgentMultiplier = Mathf.Lerp(from.AgentMultiplier, to.AgentMultiplier, curveValue);
        currentSetting.KeyMultiplier = Mathf.Lerp(from.KeyMultiplier, to.KeyMultiplier, curveValue);
        currentSetting.NormalMultiplier = Mathf.Lerp(from.NormalMultiplier, to.NormalMultiplier, curveValue);
        currentSetting.MaxRange = Mathf.Lerp(from.MaxRange, to.MaxRange, curveValue);
    }
}

/// <summary>
/// Serializable data pairing a camera setting with a start and a stop range.
/// </summary>
[System.Serializable]
public class CameraPoint
{
    public CameraSettings Setting;
    public float StartRange;
    public float StopRange;
}
