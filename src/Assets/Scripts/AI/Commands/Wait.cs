/*
 * Pauses for a random duration that is chosen anew on each Initialize.
 */
using UnityEngine;

namespace AI
{
    [CreateAssetMenuAttribute(fileName = "Wait", menuName = "AI/Commands/Wait")]
    public class Wait : Command
    {
        public float DurationMin;
        public float DurationMax;

        [Header("Debug")]
        public float timer = 0f;
        public float stopWaiting = -1f;

        public override bool Initialize(Agent agent) {
            timer = 0f;
            stopWaiting = Random.Range(DurationMin, DurationMax);
            return true;
        }

        public override ReturnCode Execute(float deltaTime) {
            timer += deltaTime;

            // Finishes only once the accumulated time strictly exceeds the limit. With a limit of
            // 2 and deltaTime 0.5, the fourth call (timer 2.0) continues and the fifth (timer 2.5)
            // returns Finished.
            if (stopWaiting < timer) {
                return ReturnCode.Finished;
            }

            return ReturnCode.InProgress;
        }
    }
}
