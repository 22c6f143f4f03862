/*
 * A command that fires its game event with a null argument on its first execution and reports
 * Finished straight away, so it never spans more than one frame.
 */
using UnityEngine;

namespace AI
{
    [CreateAssetMenu(fileName = "CallEvent", menuName = "AI/Commands/CallEvent")]
    public class CallEvent : Command
    {
        [Header("GameEvent cannot have any arguments")]
        public GameEvent GameEvent;
        public override bool Initialize(Agent agent) { return true; }

        public override ReturnCode Execute(float deltaTime)
        {
            EventController.TriggerEvent(GameEvent, null);
            return ReturnCode.Finished;
        }
    }
}
