/*
 * Targets an area of interest. The spline is the NPC's own room spline when myArea is set,
 * otherwise the one the pathfinder returns for AreaType; the NPC then walks there with the
 * GoToSpline movement.
 */
using UnityEngine;

namespace AI
{
    [CreateAssetMenu(fileName = "GoToAOI", menuName = "AI/Commands/GoToAOI")]
    public class GoToAOI : GoToSpline
    {
        [Header("Variables")]
        public AreaType AreaType;
        public bool myArea;
        public int TypeIndex;

        public override bool Initialize(Agent agent) {
            this.agent = agent;
            this.NPC = agent.Npc;
            Reset();

            BezierSpline spline;

            if (myArea) {
                spline = this.NPC.MyRoom.Spline;
            } else {
                spline = Singleton<Pathfinder>.Instance.GetSplineFromAreaType(AreaType);

                if (spline == null) {
                    return false;
                }
            }

            // -1 means "not found". The first AOI whose TypeIndex matches supplies the target
            // distance; if none match, initialization fails and the brain drops the command.
            float dist = -1f;
            for (int i = 0; i < spline.AOIs.Count; i += 1) {
                if (spline.AOIs[i].TypeIndex == TypeIndex) {
                    dist = spline.AOIs[i].Distance;
                    break;
                }
            }

            if (dist == -1f) {
                Debug.LogErrorFormat("[AI] GoToAOI: spline did not contain AOI, Command({0}) NPCController({1}) AOI({2}) AreaType({3})", this, agent.NpcController, TypeIndex, AreaType);
                return false;
            }

            SetTarget(spline, dist);

            return true;
        }
    }
}
