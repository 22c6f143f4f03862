/*
 * Precomputes, for a network of splines joined by bridges, which bridge to take first to head from
 * one spline toward another. CalculatePathsInNetwork walks outward from one spline to list every
 * reachable spline and its area type. It then runs a breadth-first search per (from, to, first
 * bridge) and stores the winning first bridge in bridgeIndex. GetNextBridgeIndex and
 * GetSplineFromAreaType only read these tables, so the calculation must run before either is
 * called.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pathfinder : Singleton<Pathfinder>
{
    public bool DebugRun = true;

    /// <summary>
    /// A spline's position in this list is its row and column in bridgeIndex and its slot in
    /// splineType.
    /// </summary>
    private List<BezierSpline> splineIndex;
    private List<AreaType> splineType;
    /// <summary>
    /// bridgeIndex[from, to] indexes splineIndex[from].bridges, or is -1 when to is unreachable or
    /// equals from.
    /// </summary>
    private int[,] bridgeIndex;

    /// <summary>
    /// One pending search step: spline is the next spline to examine, and startingBridgeIndex is
    /// the bridge on the from spline that began the search; every step descending from that start
    /// shares one visited list.
    /// </summary>
    private class SearchParam
    {
        public BezierSpline spline;
        public int fromSplineIndex;
        public int toSplineIndex;
        public int startingBridgeIndex;
        public List<BezierSpline> visited = new List<BezierSpline>();


        public SearchParam(BezierSpline spline, int fromSplineIndex, int toSplineIndex, int startingBridgeIndex)
        {
            this.spline = spline;
            this.fromSplineIndex = fromSplineIndex;
            this.toSplineIndex = toSplineIndex;
            this.startingBridgeIndex = startingBridgeIndex;
        }
    }

    /// <summary>
    /// Returns the stored bridge, or -1 when either spline is outside the network, when from equals
    /// to, or when to is unreachable; each of these cases is logged.
    /// </summary>
    public int GetNextBridgeIndex(BezierSpline from, BezierSpline to)
    {
        int fromIndex = getIndex(from);
        int toIndex = getIndex(to);

        if (fromIndex == -1 && toIndex == -1)
        {
            Debug.LogErrorFormat("[Pathfinder] From and To Splines({0}, {1}) not found in pathfinding network", from, to);
            return -1;
        }
        if (fromIndex == -1)
        {
            Debug.LogErrorFormat("[Pathfinder] From Spline({0}) not found in pathfinding network", from);
            return -1;
        }
        if (toIndex == -1)
        {
            Debug.LogErrorFormat("[Pathfinder] To Spline({0}) not found in pathfinding network", to);
            return -1;
        }

        // From == FromSpline, To = ToSpline
        int bridgeIndex = this.bridgeIndex[fromIndex, toIndex];
        if (bridgeIndex == -1)
        {
            if (from == to)
            {
                Debug.LogErrorFormat("[Pathfinder] Trying to pathfind to itself");
            }
            else
            {
                Debug.LogErrorFormat("[Pathfinder] Path was not found, should only be possible for splines not connected to the motel spline");
            }
        }
        return bridgeIndex;
    }

    /// atm no check if there are several splines in same area, should NOT be so 
    public BezierSpline GetSplineFromAreaType(AreaType type)
    {
        // Returns the first spline whose area type matches, or null when none does.
        int index;
        bool foundSpline = false;
        for (index = 0; index < splineType.Count; index++)
        {
            if (splineType[index] == type)
            {
                foundSpline = true;
                break;
            }
        }

        if (foundSpline)
        {
            return splineIndex[index];
        }
        else
        {
            return null;
        }
    }

    public override void Initialize(GameStateChanged_Args state_args)
    {
        // Timing
        var To = Time.realtimeSinceStartup;

        // Rebuilds both tables from the spline in the state arguments; DebugRun adds timing and
        // per-step logging.
        CalculatePathsInNetwork(state_args.splineInNetwork);

        // Timing
        if (DebugRun)
        {
            Debug.Log("Took " + (Time.realtimeSinceStartup - To) + " seconds");
        }
    }

    public void CalculatePathsInNetwork(BezierSpline splineInNetwork)
    {
        splineIndex = new List<BezierSpline>();
        splineType = new List<AreaType>();

        int count = 0;
        int max = 1000;
        // Processed first-in first-out; collectSplines ignores splines already listed, so loops in
        // the network still end.
        List<BezierSpline> queue = new List<BezierSpline>();
        queue.Add(splineInNetwork);
        while (queue.Count > 0)
        {
            if (++count > max)
            {
                Debug.LogWarning("[Pathfinder] Splines are Circle Jerking");
            }

            collectSplines(queue[0], ref queue);
            queue.RemoveAt(0);

        }

        // Every cell starts at -1; the loop writes [j, i] but still reaches each cell once.
        bridgeIndex = new int[splineIndex.Count, splineIndex.Count];
        for (int i = 0; i < splineIndex.Count; i++)
        {
            for (int j = 0; j < splineIndex.Count; j++)
            {
                bridgeIndex[j, i] = -1;
            }
        }

        List<SearchParam> bridgeInfoQueue = new List<SearchParam>();
        // Seeds one search per ordered pair and per bridge of the from spline, starting at that
        // bridge's target. For example, if spline 0 bridges to 1 and 2 and only 1 leads on to 3,
        // both (0→3) searches are queued; the bridge-0 search reaches 3 one round later, so
        // bridgeIndex[0, 3] = 0.
        for (int from = 0; from < splineIndex.Count; from++)
        {
            for (int to = 0; to < splineIndex.Count; to++)
            {
                if (from == to)
                {
                    continue;
                }
                for (int i = 0; i < splineIndex[from].bridges.Count; i++)
                {
                    bridgeInfoQueue.Add(new SearchParam(
                        splineIndex[from].bridges[i].ToSpline,
                        from,
                        to,
                        i
                    ));
                }
            }
        }

        count = 0;
        // New steps go to the back, so every search one bridge deep is handled before any two
        // deep. The first search to reach a target therefore uses the fewest crossings, and ties
        // go to the lower starting bridge.
        while (bridgeInfoQueue.Count > 0)
        {
            if (++count > max)
            {
                Debug.LogWarning("[Pathfinder] Splines are Circle Jerking");
            }

            var bridgeInfo = bridgeInfoQueue[0];
            bridgeInfoQueue.RemoveAt(0);

            // Do not need to check if Spline(from,to) == Spline(X->from)
            // because any paths going from that spline
            // will have been checked in the outer for loop
            if (bridgeIndex[bridgeInfo.fromSplineIndex, bridgeInfo.toSplineIndex] >= 0)
            {
                continue;
            }

            var visited = bridgeInfo.visited;
            traverseBridge(
                bridgeInfo,
                ref bridgeInfoQueue,
                ref visited
            );
        }
    }

    private void traverseBridge(
        SearchParam param,
        ref List<SearchParam> queue,
        ref List<BezierSpline> visited)
    {
        traverseBridge(param.spline, param.fromSplineIndex, param.toSplineIndex, param.startingBridgeIndex, ref queue, ref visited);
    }

    private void traverseBridge(
        BezierSpline spline,
        int fromSplineIndex,
        int toSplineIndex,
        int startingBridgeIndex,
        ref List<SearchParam> queue,
        ref List<BezierSpline> visited)
    {
        // This local is the spline's position in the network and hides the field of the same name.
        int splineIndex = getIndex(spline);
        if (splineIndex == -1)
        {
            if (DebugRun)
            {
                Debug.LogError("[Pathfinder] : Fatal Error -> Traversing Spline not initially found");
            }
            return;
        }

        string debugRun = string.Empty;
        if (DebugRun)
        {
            debugRun = string.Format("[{0} to {1}] from {2}", fromSplineIndex, toSplineIndex, startingBridgeIndex);
        }

        // Do not need to check if we are visiting an already visited spline
        // that will have already been solved in the outer for loop

        visited.Add(spline);

        // Found it!
        if (splineIndex == toSplineIndex)
        {
            if (DebugRun)
            {
                Debug.LogFormat("[FOUND] {0}", debugRun);
            }
            // Stores the bridge the search started with, not the last one crossed, because the
            // caller needs the first step out of the from spline.
            bridgeIndex[fromSplineIndex, toSplineIndex] = startingBridgeIndex;
            return;
        }

        // Traverse
        for (int i = 0; i < spline.bridges.Count; i++)
        {
            // Unvisited neighbours are queued with the same from, to, starting bridge and visited
            // list, so branches of one search skip splines it has already examined.
            var toSpline = spline.bridges[i].ToSpline;
            if (visited.Contains(toSpline))
            {
                if (DebugRun)
                {
                    Debug.LogFormat("[HasCheckedBridge] {0} {1}", i, debugRun);
                }
            }
            else
            {
                if (DebugRun)
                {
                    Debug.LogFormat("[Check] {0} {1}", i, debugRun);
                }
                queue.Add(new SearchParam(
                    toSpline,
                    fromSplineIndex,
                    toSplineIndex,
                    startingBridgeIndex
                ) { visited = visited });
            }
        }
    }

    private void collectSplines(
        BezierSpline spline,
        ref List<BezierSpline> queue)
    {
        // A spline reached by several bridges is listed only once.
        int index = getIndex(spline);
        if (index != -1)
        {
            return;
        }

        // The spline is listed before its area is checked; a null area logs an error and stops
        // here, so that spline's bridges are not followed.
        splineIndex.Add(spline);

        if (spline.area == null)
        {
            Debug.LogErrorFormat("Spline Area is null, Spline({0})", spline);
            return;
        }
        splineType.Add(spline.area.Type);

        // Queue up new splines
        for (int i = 0; i < spline.bridges.Count; i++)
        {
            if (spline.bridges[i].ToSpline == null)
            {
                Debug.LogErrorFormat("Spline Bridge To Spline is null, Spline({0}) Bridge Index {1}", spline, i);
                continue;
            }
            queue.Add(spline.bridges[i].ToSpline);
        }
    }

    /// <summary>
    /// Linear search; -1 means the spline is not in the network, and every caller here checks for
    /// it.
    /// </summary>
    public int getIndex(BezierSpline spline)
    {
        for (int i = 0; i < splineIndex.Count; i++)
        {
            if (spline == splineIndex[i])
            {
                return i;
            }
        }
        return -1;
    }
}
