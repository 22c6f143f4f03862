/*
 * Chases the player. The target starts at the player's spline and distance, and it is refreshed on
 * every execution before the shared movement step runs.
 */
using UnityEngine;

namespace AI
{
    [CreateAssetMenu(fileName = "GoToPlayer", menuName = "AI/Commands/GoToPlayer")]
    public class GoToPlayer : GoToSpline
    {
        public override bool Initialize(Agent agent) {
            this.agent = agent;
            this.NPC = agent.Npc;
            Reset();

            BezierSpline playerSpline = Singleton<PlayerController>.Instance.player.CurrentSpline;
            float playerDist = Singleton<PlayerController>.Instance.player.DistanceAlongSpline;

            // While the player's automatic move direction is nonzero, the NPC aims at the end of
            // the first bridge on the player's current spline instead of at the player's position.
            if (Singleton<PlayerController>.Instance.automaticMoveDirection != 0f) {
                SplineBridge bridge = Player.Instance.CurrentSpline.bridges[0];
                SetTarget(bridge.ToSpline, bridge.GetDistanceAtEnd());
            } else {
                SetTarget(playerSpline, playerDist);
            }

            return true;
        }

        public override ReturnCode Execute(float deltaTime)
        {

            // Retargeting is skipped while a bridge is being crossed, so the temporary curve's
            // single bridge remains the target until the crossing ends.
            if (!traversingBridge) {
                if (Singleton<PlayerController>.Instance.automaticMoveDirection != 0f) {
                    finalSpline = Player.Instance.CurrentSpline.bridges[0].ToSpline;
                    finalDistance = Player.Instance.CurrentSpline.bridges[0].GetDistanceAtEnd();
                } else {
                    // Update finalSpline for playerspline switching
                    if (finalSpline != Singleton<PlayerController>.Instance.player.CurrentSpline) {
                        finalSpline = Singleton<PlayerController>.Instance.player.CurrentSpline;
                    }

                    finalDistance = Singleton<PlayerController>.Instance.player.DistanceAlongSpline;
                }

                UpdateTarget();
            }

            return base.Execute(deltaTime);
        }
    }
}
