/*
 * Sends the NPC along its own room's spline to a random distance between zero and the spline's
 * total length, using the GoToSpline movement.
 */
using UnityEngine;

namespace AI
{
    [CreateAssetMenu(fileName = "GoHome", menuName = "AI/Commands/GoHome")]
    public class GoHome : GoToSpline
    {
        public override bool Initialize(Agent agent)
        {
            this.agent = agent;
            this.NPC = agent.Npc;
            Reset();

            BezierSpline spline = this.NPC.MyRoom.Spline;
            float randomDist = Random.Range(0f, spline.GetTotalDistance());
            SetTarget(spline, randomDist);

            return true;
        }
    }
}
