/*
 * Walks the NPC to a random distance on the spline that the pathfinder returns for AreaType.
 */
using UnityEngine;

namespace AI
{
    [CreateAssetMenu(fileName = "GoToArea", menuName = "AI/Commands/GoToArea")]
    public class GoToArea : GoToSpline
    {
        [Header("Variables")]
        public AreaType AreaType;


        public override bool Initialize(Agent agent) {
            this.agent = agent;
            this.NPC = agent.Npc;
            Reset();

            BezierSpline spline = Singleton<Pathfinder>.Instance.GetSplineFromAreaType(AreaType);

            // Without a spline for this area there is no target, so initialization fails and the
            // brain drops the command.
            if (spline == null) {
                Debug.LogErrorFormat("[AI] Pathfinder cannot find spline of AreaType({0}) for NPC({1} Agent{2}", this.AreaType.ToString(), agent.Npc, agent);
                return false;
            }

            float randomDist = Random.Range(0f, spline.GetTotalDistance());
            SetTarget(spline, randomDist);

            return true;
        }
    }
}
