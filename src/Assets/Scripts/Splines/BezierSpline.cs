/*
 * A piecewise cubic Bezier path in which points holds shared curve ends at indices 0, 3, 6 and so
 * on, with two handles between each pair, and modes holds one handle rule per end. Awake bakes the
 * curves into points spaced about distBetweenPoints apart, recording the cumulative distance and
 * spline progress at each point and at every curve end. Distance queries guess an index from that
 * spacing, step back to the bracketing baked point and interpolate. Start hands each bridge this
 * spline and its curve-end index, and the camera and bridge lists are parallel arrays read by the
 * same index.
 */
using System.Collections.Generic;
using UnityEngine;

public class BezierSpline : MonoBehaviour
{
    /// <summary>
    /// SplineBridge.GetTitle reads AreaName from the target spline's area.
    /// </summary>
    public Area area;
    
    /// <summary>
    /// Used both as the minimum gap between baked points and as the divisor for the first index
    /// guess in the distance lookups.
    /// </summary>
    private const float distBetweenPoints = 0.1f;
    // Array of evenly spaced points on the path
    public Vector3[] linearPoints;

    /// <summary>
    /// Holds 3n + 1 local-space points for n curves; curve k uses indices 3k to 3k + 3, so
    /// neighbouring curves share an end point.
    /// </summary>
    public Vector3[] points;
    
    // Stores the total distance along the bezier path at the appropriate bezier points i.e. at the segmentation points
    public float[] distAtBezierPoints;

    // Stores the Total distance along the bezier path at the points evenly spaced along it for navigation
    public float[] distAtLinearPoints;

    /// <summary>
    /// Spline progress t for each baked point, plus one extra trailing 1, so this array is one
    /// longer than linearPoints.
    /// </summary>
    public float[] progressAtLinearPoints;
    
    public float[] distAtDistPoints;

    // Represents points where something will get spawned
    public List<AI.AOI> AOIs;

    /// <summary>
    /// Entry i applies for distances from CameraStartRange[i] to CameraEndRange[i], both ends
    /// inclusive.
    /// </summary>
    public List<CameraSettings> CameraSettings;

    public List<float> CameraStartRange;
    public List<float> CameraEndRange;
    
    /// <summary>
    /// bridgePointIndices[i] is the curve-end index (0 to CurveCount) for bridges[i]; both lists
    /// must have the same count, or Start and GetBridgeAtDistance will index past the end.
    /// </summary>
    public List<int> bridgePointIndices;
    
    public List<SplineBridge> bridges;
    
    /// <summary>
    /// One entry per curve end, so its length is CurveCount + 1.
    /// </summary>
    [SerializeField]
    private BezierControlPointMode[] modes;
    [SerializeField]
    private bool loop;
    public bool debug;

    public bool DrawPath = false;

    /// <summary>
    /// -1 marks "not computed yet"; BakeLinearPoints overwrites it, and GetTotalDistance fills it
    /// lazily otherwise.
    /// </summary>
    [SerializeField]
    private float totalDistance = -1f;

    public void Awake()
    {
        // Baking happens here, so every distance-based query depends on Awake having run first.
        debug = false;
        BakeLinearPoints();
    }

    public void Start()
    {
        // Both lists are read by the same i, so the bridges are wired to their curve ends in
        // matching order.
        for (int i = 0; i < bridges.Count; i++)
        {
            bridges[i].FromSpline = this;
            bridges[i].FromBridgePointIndex = bridgePointIndices[i];
        }
    }
	
    public bool Loop
    {
        get { return loop; }
        set
        {
            loop = value;
            // On enabling, the last mode copies the first. Setting point 0 to itself gives a zero
            // delta, so nothing moves except the last point, which snaps onto the first; the
            // shared join is then enforced.
            if (value == true)
            {
                modes[modes.Length - 1] = modes[0];
                SetControlPoint(0, points[0]);
            }
        }
    }

    public int ControlPointCount
    {
        get { return points.Length; }
    }

    public Vector3 GetControlPoint(int index)
    {
        return points[index];
    }

    /// <summary>
    /// When index is a curve end (a multiple of 3), both neighbouring handles move by the same
    /// delta, which keeps the local shape: moving point 3 from (3,0,0) to (3,1,0) also lifts points
    /// 2 and 4 by one unit. In a loop, index 0 and the last index are one shared end, so moving
    /// either also moves the other and both of its handles.
    /// </summary>
    public void SetControlPoint(int index, Vector3 point)
    {
        if (index % 3 == 0)
        {
            Vector3 delta = point - points[index];
            if (loop)
            {
                if (index == 0)
                {
                    points[1] += delta;
                    points[points.Length - 2] += delta;
                    points[points.Length - 1] = point;
                }
                else if (index == points.Length - 1)
                {
                    points[0] = point;
                    points[1] += delta;
                    points[index - 1] += delta;
                }
                else
                {
                    points[index - 1] += delta;
                    points[index + 1] += delta;
                }
            }
            else
            {
                if (index > 0)
                {
                    points[index - 1] += delta;
                }
                if (index + 1 < points.Length)
                {
                    points[index + 1] += delta;
                }
            }
        }

        points[index] = point;
        EnforceMode(index);
    }

    /// <summary>
    /// Each handle takes the mode of its nearest curve end: indices 0 and 1 map to mode 0, indices
    /// 2, 3 and 4 to mode 1, and the last index 3n to mode n.
    /// </summary>
    public BezierControlPointMode GetControlPointMode(int index)
    {
        return modes[(index + 1) / 3];
    }

    public void SetControlPointMode(int index, BezierControlPointMode mode)
    {
        int modeIndex = (index + 1) / 3;
        modes[modeIndex] = mode;
        // In a loop the first and last modes describe the same join, so they are kept equal.
        if (loop)
        {
            if (modeIndex == 0)
            {
                modes[modes.Length - 1] = mode;
            }
            else if (modeIndex == modes.Length - 1)
            {
                modes[0] = mode;
            }
        }
        EnforceMode(index);
    }

    /// <summary>
    /// Keeps the handle on the edited side fixed and recomputes the opposite handle around the
    /// curve end. Free modes, and the two open ends of a spline that is not a loop, are left alone.
    /// Any mode other than Aligned mirrors the fixed handle exactly; Aligned keeps the enforced
    /// handle's own length along the mirrored direction.
    /// </summary>
    private void EnforceMode(int index)
    {
        int modeIndex = (index + 1) / 3;
        BezierControlPointMode mode = modes[modeIndex];
        if (mode == BezierControlPointMode.Free || !loop && (modeIndex == 0 || modeIndex == modes.Length - 1))
        {
            return;
        }

        int middleIndex = modeIndex * 3;
        int fixedIndex, enforcedIndex;
        // Editing the end point itself, or the handle before it, fixes the previous handle. In a
        // loop, indices past either end wrap to 1 or to Length - 2, skipping the duplicated end
        // point.
        if (index <= middleIndex)
        {
            fixedIndex = middleIndex - 1;
            if (fixedIndex < 0)
            {
                fixedIndex = points.Length - 2;
            }
            enforcedIndex = middleIndex + 1;
            if (enforcedIndex >= points.Length)
            {
                enforcedIndex = 1;
            }
        }
        else
        {
            fixedIndex = middleIndex + 1;
            if (fixedIndex >= points.Length)
            {
                fixedIndex = 1;
            }
            enforcedIndex = middleIndex - 1;
            if (enforcedIndex < 0)
            {
                enforcedIndex = points.Length - 2;
            }
        }

        Vector3 middle = points[middleIndex];
        Vector3 enforcedTangent = middle - points[fixedIndex];
        if (mode == BezierControlPointMode.Aligned)
        {
            // Example: middle at (3,0,0) with the fixed handle at (2,0,0) gives tangent (1,0,0).
            // Mirroring puts the enforced handle at (4,0,0); Aligned with that handle currently 2
            // away puts it at (5,0,0).
            enforcedTangent = enforcedTangent.normalized * Vector3.Distance(middle, points[enforcedIndex]);
        }
        points[enforcedIndex] = middle + enforcedTangent;
    }

    public int CurveCount
    {
        get
        {
            // Four points give one curve and seven give two; the integer division ignores leftover
            // points.
            return (points.Length - 1) / 3;
        }
    }

    /// <summary>
    /// Scales t by CurveCount: the integer part picks the curve and the fraction is the local t.
    /// With three curves, t = 0.5 becomes 1.5, so the curve starts at points[3] with local t 0.5.
    /// At t &gt;= 1 the last curve is used with local t 1, because the scaled index would point
    /// past the end.
    /// </summary>
    public Vector3 GetPoint(float t)
    {
        int i;
        if (t >= 1f)
        {
            t = 1f;
            i = points.Length - 4;
        }
        else
        {
            t = Mathf.Clamp01(t) * CurveCount;
            i = (int)t;
            t -= i;
            i *= 3;
        }
        return transform.TransformPoint(Bezier.GetPoint(points[i], points[i+1], points[i+2], points[i+3], t));
    }

    /// <summary>
    /// Same curve selection as GetPoint, but the result stays in the spline's local space, as the
    /// baked arrays need.
    /// </summary>
    public Vector3 GetLocalPoint(float t)
    {
        int i;
        if (t >= 1f)
        {
            t = 1f;
            i = points.Length - 4;
        }
        else
        {
            t = Mathf.Clamp01(t) * CurveCount;
            i = (int)t;
            t -= i;
            i *= 3;
        }
        return Bezier.GetPoint(points[i], points[i+1], points[i+2], points[i+3], t);
    }

    /// <summary>
    /// Baked points are more than distBetweenPoints apart, so distAtLinearPoints[k] exceeds k * 0.1
    /// and the guess floor(distance / 0.1) can only be at or past the right index; the loop
    /// therefore only walks down. Example: distance 0.25 guesses index 2, and if
    /// distAtLinearPoints[2] is 0.24 the loop stops there with an overflow of 0.01. Without baked
    /// data the method returns Vector3.one, untransformed.
    /// </summary>
    public Vector3 GetPointAtDistance(float distance, bool debug = false)
    {
        // First find an approximate progress value based on dist
        int i = (int)(distance / distBetweenPoints);
        
        // make sure i doesnt go out out bounds
        if (i < 0)
        {
            i = 0;
        }
        
        if (i > linearPoints.Length-1)
        {
            i = linearPoints.Length-1;
        }

        if (distAtLinearPoints.Length == 0)
        {
            return Vector3.one;
        }

        // find smallest i such that distance >= dist[i]
        while (distance < distAtLinearPoints[i])
        {
            i--;
            if (i <= 0)
            {
                i = 0;
                break;
            }
        }

        Vector3 point;
        if (i < linearPoints.Length-1)
        {
            // Then interpolate between neighbors based on remaining distance
            float delta = Vector3.Distance(linearPoints[i], linearPoints[i + 1]);
            float overflow = distance - distAtLinearPoints[i];
            if (debug)
            {
                Debug.LogFormat("[GetPointAtDistance] dinstace({4}) delta({0}) overflow({1}) index({2}) overflow/delta({3}) prev({5} next({6})",
                    delta, overflow, i, overflow/delta, distance, distAtLinearPoints[i], distAtLinearPoints[i+1]);
            }
            // Vector3.Lerp clamps its fraction, so negative distances resolve to the first point
            // instead of extrapolating backwards.
            point = Vector3.Lerp(linearPoints[i], linearPoints[i+1], overflow / delta);
        }
        else
        {
            // At or past the last baked point there is no neighbour to blend toward, so the result
            // is that point.
            point = linearPoints[i];
        }
        
        return transform.TransformPoint(point);
    }
    
    public float GetTotalDistance()
    {
        if (totalDistance == -1f)
        {
            // The cumulative distance at the last curve end is the total, so the result depends on
            // a completed bake.
            totalDistance = distAtBezierPoints[distAtBezierPoints.Length - 1];
        }
        return totalDistance;
    }

    /// <summary>
    /// Uses the same index search as GetPointAtDistance but blends the progress values, which
    /// GetDirectionAtDistance turns into a tangent.
    /// </summary>
    public float GetProgressAtDistance(float distance)
    {
        // First find an approximate progress value based on dist
        int i = (int)(distance / distBetweenPoints);
        
        // make sure i doesnt go out out bounds
        if (i < 0)
        {
            i = 0;
        }
        
        if (i > linearPoints.Length-1)
        {
            i = linearPoints.Length-1;
        }

        if (distAtLinearPoints.Length == 0)
        {
            return 0f;
        }

        // find smallest i such that distance >= dist[i]
        while (distance < distAtLinearPoints[i])
        {
            i--;
            if (i <= 0)
            {
                i = 0;
                break;
            }
        }

        float result = 0f;
        if (i < linearPoints.Length-1)
        {
            // Then interpolate between neighbors based on remaining distance
            float delta = Vector3.Distance(linearPoints[i], linearPoints[i + 1]);
            float overflow = distance - distAtLinearPoints[i];
            // Mathf.Lerp also clamps, so the progress never falls outside the two bracketing
            // samples.
            result = Mathf.Lerp(progressAtLinearPoints[i], progressAtLinearPoints[i + 1], overflow / delta);
        }
        else
        {
            result = progressAtLinearPoints[i];
        }
        
        return result;
    }

    /// <summary>
    /// index counts curve ends, not raw points, so index 2 reads points[6].
    /// </summary>
    public Vector3 GetLocalPointAtIndex(int index)
    {
        return points[index * 3];
    }

    public Vector3 GetPointAtIndex(int index)
    {
        return transform.TransformPoint(points[index * 3]);
    }

    public float GetDistanceAtIndex(int index)
    {
        return distAtBezierPoints[index];
    }

    /// <summary>
    /// With four curves, curve end 1 gives progress 0.25, matching the t scaling used by GetPoint.
    /// </summary>
    public float GetProgressAtIndex(int index)
    {
        return (float) index / CurveCount;
    }

    /// <summary>
    /// Returns the first bridge whose curve-end distance lies strictly within plus or minus
    /// InteractionDistance of the given distance. A bridge at distance 10 with range 1 matches
    /// distances between 9 and 11, but not 9 or 11 exactly. A range of zero disables a bridge here.
    /// </summary>
    public SplineBridge GetBridgeAtDistance(float distance)
    {
        for (int i = 0; i < bridgePointIndices.Count; i++)
        {
            float pointDistance = GetDistanceAtIndex(bridgePointIndices[i]);
            float interactionDistance = bridges[i].InteractionDistance;
            if (interactionDistance == 0)
            {
                continue;
            }
            else if (distance > pointDistance-interactionDistance && distance < pointDistance+interactionDistance)
            {
                return bridges[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Matches any bridge at either end of the curve that contains t: with four curves, t = 0.3
    /// scales to 1.2, so curve ends 1 and 2 both qualify.
    /// </summary>
    public SplineBridge GetBridgeAtProgress(float t)
    {
        t = Mathf.Clamp01(t) * CurveCount;
        int a = (int)t;
        int b = a + 1;
        for (int i = 0; i < bridgePointIndices.Count; i++)
        {
            if (a == bridgePointIndices[i] || b == bridgePointIndices[i])
            {
                return bridges[i];
            }
        }
        return null;
    }

    public Vector3 GetVelocity(float t)
    {
        int i;
        if (t >= 1f)
        {
            t = 1f;
            i = points.Length - 4;
        }
        else
        {
            t = Mathf.Clamp01(t) * CurveCount;
            i = (int)t;
            t -= i;
            i *= 3;
        }
        // Subtracting the position after TransformPoint applies rotation and scale but cancels
        // translation, giving a world-space direction vector. Its length is per unit of local
        // curve t, not per unit of the spline's overall t.
        return transform.TransformPoint(Bezier.GetFirstDerivative(points[i], points[i+1], points[i+2], points[i+3], t)) - transform.position;
    }
    
    public CameraSettings GetCameraSettingAtDistance(float distance)
    {
        // The first range containing the distance wins, so overlapping ranges resolve by list
        // order; the result is null when no range matches.
        for (int i = 0; i < CameraSettings.Count; i++)
        {
            float startRange = CameraStartRange[i];
            float endRange = CameraEndRange[i];
            if (startRange <= distance && distance <= endRange)
            {
                return CameraSettings[i];
            }
        }
        return null;
    }

    public Vector3 GetDirection(float t)
    {
        return GetVelocity(t).normalized;
    }

    public Vector3 GetDirectionAtDistance(float distance)
    {
        return GetDirection(GetProgressAtDistance(distance));
    }

    /// <summary>
    /// Appends three points, each one unit further along x from the old end point, and adds an
    /// Aligned mode for the new end. Enforcing at points.Length - 4, the old end point, smooths the
    /// join with the new curve. In a loop, the new end is then moved back onto point 0 and takes
    /// its mode.
    /// </summary>
    public void AddCurve()
    {
        Vector3 point = points[points.Length - 1];
        System.Array.Resize(ref points, points.Length + 3);
        point.x += 1f;
        points[points.Length - 3] = point;
        point.x += 1f;
        points[points.Length - 2] = point;
        point.x += 1f;
        points[points.Length - 1] = point;

        System.Array.Resize(ref modes, modes.Length + 1);
        modes[modes.Length - 1] = BezierControlPointMode.Aligned;
        EnforceMode(points.Length - 4);

        if (loop)
        {
            points[points.Length - 1] = points[0];
            modes[modes.Length - 1] = modes[0];
            EnforceMode(0);
        }
    }

    /// <summary>
    /// Does the same mode bookkeeping as AddCurve without adding points, so it expects points to
    /// have been extended already.
    /// </summary>
    public void AddMode()
    {
        System.Array.Resize(ref modes, modes.Length + 1);
        modes[modes.Length - 1] = BezierControlPointMode.Aligned;
        EnforceMode(points.Length - 4);

        if (loop)
        {
            points[points.Length - 1] = points[0];
            modes[modes.Length - 1] = modes[0];
            EnforceMode(0);
        }
    }
    
    public void RemoveMode(int index)
    {
        // Enforcing after the shrink uses the new, shorter modes array to pick the mode for the
        // former last curve end.
        System.Array.Resize(ref modes, modes.Length - 1);
        EnforceMode(points.Length - 4);
    }
    
    /// <summary>
    /// This function can be called by the Unity Editor.
    /// Visualizes the Bezier path
    /// </summary>
    public void OnDrawGizmos()
    {
        
        // Linear debug points
        if (this.DrawPath && this.linearPoints != null && this.linearPoints.Length > 1)
        {
            for (int i =0; i < this.linearPoints.Length ; i ++)
            {
                Gizmos.DrawSphere(
                    this.transform.TransformPoint(this.linearPoints[i]),
                    0.05f);
            }
        }

        // Cube positions come from the baked arrays, so they follow the baked path rather than the
        // current control points.
        if (AOIs != null)
        {
            // Bezier debug points
            for (int i = 0; i < AOIs.Count; i++)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawCube(GetPointAtDistance(this.AOIs[i].Distance), Vector3.one * 0.25f);
            }
        }
    }

    /// <summary>
    /// For each curve, the loop raises the sample count in steps of 50 until the first step from
    /// the last accepted point is within distBetweenPoints. It then walks that step and accepts a
    /// sample only once its straight-line distance from the last accepted point exceeds
    /// distBetweenPoints. Distances are sums of these chords, so they slightly undercount the true
    /// arc length. Example: one curve whose first 1/50 step covers 0.03 units keeps 50 samples, and
    /// roughly every fourth sample becomes a baked point about 0.12 apart.
    /// </summary>
    public void BakeLinearPoints()
    {
        float startTime = Time.realtimeSinceStartup;
        int numberOfSamples = 50;
        List<Vector3> newLinearPoints = new List<Vector3>();
        List<float> newDistAtLinearPoints = new List<float>();
        List<float> newProgressAtLinearPoints = new List<float>();
        distAtBezierPoints = new float[CurveCount + 1];

        float previousIncr = 0f;
        Vector3 lastPoint = GetLocalPoint(0);
        newLinearPoints.Add(lastPoint);
        newDistAtLinearPoints.Add(0f);
        newProgressAtLinearPoints.Add(0f);
        distAtBezierPoints[0] = 0;
        totalDistance = 0f;

        float lineLength = distBetweenPoints;
        // Starting at the first sample (beyond the start) of every section
        for (int i = 1; i < CurveCount+1; i++)
        {
            // Determine the incriment based on the next section of the path
            float maxIncr = GetProgressAtIndex(i);
            int secSamples = numberOfSamples;
            float incr = 1f;
            bool validSampleCount = false;
            int failCounter = 0;
            while (!validSampleCount)
            {
                incr = (maxIncr - previousIncr)/secSamples;
                Vector3 tempPoint = GetLocalPoint(previousIncr + incr);
                float distance = Vector3.Distance(lastPoint, tempPoint);
                if (debug)
                {
                    Debug.Log("Distance " + distance + " increment " + incr);
                }
                if (distance > lineLength)
                {
                    secSamples = secSamples + numberOfSamples;
                    if (debug)
                    {
                        Debug.Log("new step " + secSamples);
                    }
                }
                else
                {
                    if (debug)
                    {
                        Debug.Log(i + " NumSteps between points " + secSamples);
                    }
                    validSampleCount = true;
                }

                // Stops searching after more than 10000 attempts and keeps the last computed
                // increment, so a degenerate curve cannot hang the bake.
                if (failCounter++ > 10000)
                {
                    debug = false;
                    secSamples = 200;
                    break;
                }
            }
            
            // Incriment along the path by the step size and check if the distance is greater than the progress step
            // If it is create a new point set the current one to the new point and find how far along the spline the next point is
            float bezierIncr = previousIncr + incr;
            while (bezierIncr < maxIncr)
            {
                Vector3 newPoint = GetLocalPoint(bezierIncr);
                float distance = Vector3.Distance(lastPoint, newPoint);
                
                if (distance > distBetweenPoints)
                {
                    newLinearPoints.Add(newPoint);
                    newProgressAtLinearPoints.Add(bezierIncr);
                    totalDistance = totalDistance + distance;
                    newDistAtLinearPoints.Add(totalDistance);
                    lastPoint = newPoint;
                }
                
                bezierIncr = bezierIncr + incr;
            }
            // The distance at curve end i is the total up to the last point accepted before it,
            // not up to the exact end point.
            distAtBezierPoints[i] = totalDistance;
            previousIncr = maxIncr;
        }
        
        // The trailing 1 has no matching baked point; lookups only read indices up to
        // linearPoints.Length - 1.
        newProgressAtLinearPoints.Add(1);
        
        // turn the saved points into local arrays
        linearPoints = newLinearPoints.ToArray();
        
        progressAtLinearPoints = newProgressAtLinearPoints.ToArray();
        distAtLinearPoints = newDistAtLinearPoints.ToArray();
        if (debug)
        {
            Debug.Log("[BezierSpline] Bake ExecutionTime " + (Time.realtimeSinceStartup - startTime) + " seconds (number of points generated " + linearPoints.Length + ")");
        }
    }
    
    /// <summary>
    /// This function can be called by the Unity Editor.
    /// Reinitialize's the points structs for a clean spline
    /// </summary>
    public void Reset()
    {
        // Builds one straight curve from (1,0,0) to (4,0,0) with its handles evenly between, and
        // two Aligned modes for its two ends.
        points = new Vector3[]
        {
            new Vector3(1f, 0f, 0f),
            new Vector3(2f, 0f, 0f),
            new Vector3(3f, 0f, 0f),
            new Vector3(4f, 0f, 0f)
        };

        modes = new BezierControlPointMode[]
        {
            BezierControlPointMode.Aligned,
            BezierControlPointMode.Aligned
        };
    }
}
