/*
 * Builds a motel from one outer area plus extra areas. InitializeAreas initializes all of them,
 * and ConnectSplineToArea links an area spline's first point to a chosen point on the outer spline
 * with one bridge in each direction. AreaSpawnPoints and AreaBridgePoints are parallel arrays
 * sharing the same index. The editor gizmos draw each spawn point and a line to its bridge point
 * on the outer spline.
 */
using System;
using UnityEngine;

public class Motel : MonoBehaviour
{
    public AreaController OuterArea;

    public Transform[] AreaSpawnPoints;
    public int[] AreaBridgePoints;

    public MeshRenderer[] AreaHighlightObjects;

    public AreaController[] AdditionalAreas;


    public void InitializeAreas()
    {
        OuterArea.Initialize();

        // Null entries are skipped, so empty slots in the inspector array are allowed.
        for (int i = 0; i < AdditionalAreas.Length; i++)
        {
            if (AdditionalAreas[i] != null)
            {
                AdditionalAreas[i].Initialize();
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;

        if (AreaSpawnPoints == null)
            return;

        if (AreaBridgePoints == null)
            return;

        // Resizing keeps the parallel arrays the same length, padding new bridge indices with 0 or
        // dropping extra ones, so the loops below stay in range.
        if (AreaSpawnPoints.Length != AreaBridgePoints.Length)
        {
            Array.Resize(ref AreaBridgePoints, AreaSpawnPoints.Length);
        }

        for (int i = 0; i < AreaSpawnPoints.Length; i++)
        {
            Gizmos.DrawCube(AreaSpawnPoints[i].position, Vector3.one * 0.2f);
        }

        if (AreaBridgePoints == null)
            return;

        for (int i = 0; i < AreaBridgePoints.Length; i++)
        {
            Vector3 sPoint = OuterArea.Spline.GetPointAtIndex(AreaBridgePoints[i]);
            Gizmos.DrawLine(sPoint, AreaSpawnPoints[i].position);
        }
    }

    public void ConnectSplineToArea(int index, Area area)
    {
        // Index 0 of the area spline is registered as its bridge point, matching the bridge into
        // the area added below.
        area.Spline.bridgePointIndices.Add(0);

        Vector3 aPoint = area.Spline.GetPointAtIndex(0);
        Vector3 mPoint = OuterArea.Spline.GetPointAtIndex(AreaBridgePoints[index]);
        // Midpoint between the two ends: mPoint (0,0,0) and aPoint (4,0,2) give tPoint (2,0,1).
        // Each bridge stores it relative to its own end as the traversal handle.
        Vector3 tPoint = mPoint + (aPoint - mPoint) / 2.0f;

        SplineBridge outwardsToPoint = new SplineBridge
        {
            ToSpline = OuterArea.Spline,
            ToBridgePointIndex = AreaBridgePoints[index],
            invertDirection = true,
            CameraSettings = OuterArea.Spline.GetCameraSettingAtDistance(
                OuterArea.Spline.GetDistanceAtIndex(AreaBridgePoints[index])
            ),
            TraversalHandlePoint = tPoint - aPoint
        };

        // index must be within AreaBridgePoints; only the highlight array is bounds-checked, so a
        // missing highlight just leaves the bridge without one.
        if (index < AreaHighlightObjects.Length && AreaHighlightObjects[index] != null)
        {
            outwardsToPoint.HighlightObject = AreaHighlightObjects[index];
        }

        area.Spline.bridges.Add(outwardsToPoint);

        OuterArea.Spline.bridgePointIndices.Add(AreaBridgePoints[index]);

        SplineBridge inwardsToPoint = new SplineBridge
        {
            ToSpline = area.Spline,
            ToBridgePointIndex = 0,
            CameraSettings = area.Spline.CameraSettings[0],
            TraversalHandlePoint = tPoint - mPoint
        };

        if (index < AreaHighlightObjects.Length && AreaHighlightObjects[index] != null)
        {
            inwardsToPoint.HighlightObject = AreaHighlightObjects[index];
        }

        OuterArea.Spline.bridges.Add(inwardsToPoint);
    }
}
