/*
 * A condition that compares how far apart the agent and the player are along the same spline.
 */
using UnityEngine;

namespace AI
{
    [CreateAssetMenu(fileName = "DistanceToPlayer", menuName = "AI/Boolean/DistanceToPlayer")]
    public class DistanceToPlayer : BooleanStatement
    {
        public enum LessGreater { LessThan, GreaterThan };
        public LessGreater CheckType = LessGreater.LessThan;

        [Range(0, 100)]
        public float distance;

        private Agent agent;

        public override bool Initialize(Agent agent) {
            this.agent = agent;
            return true;
        }

        public override bool Check() {
            // When the two are on different splines, the check is false for both comparison types.
            if (agent.Npc.Spline != Player.Instance.CurrentSpline) {
                return false;
            }

            float playerDist = Singleton<PlayerController>.Instance.player.DistanceAlongSpline;
            float agentDist = agent.Npc.DistanceAlongSpline;
            // Both comparisons include the bound. With distance 5, the agent at 12 and the player
            // at 9, the gap is 3, so LessThan is true and GreaterThan is false.
            float abs = Mathf.Abs(agentDist - playerDist);
            switch(CheckType) {
                case LessGreater.LessThan: return abs <= distance;
                case LessGreater.GreaterThan: return abs >= distance;
                default: return false;
            }
        }
    }
}
