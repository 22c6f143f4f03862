/*
 * Hands out its routines in turn, one per request.
 */
using UnityEngine;

namespace AI
{
    [CreateAssetMenu(fileName = "Sequence", menuName = "AI/Branch/Sequence")]
    public class SequenceRoutine : RoutineCollection
    {
        public int CurrentIndex;

        public override bool Initialize(Agent agent) { return true; }

        public override Routine GetRoutine() {
            if (Routines == null || Routines.Count == 0) {
                return null;
            }

            // Returns the current routine, then advances and wraps: with three routines, index 2
            // returns the third routine and resets CurrentIndex to 0.
            Routine routine = Routines[CurrentIndex];
            CurrentIndex += 1;

            if (CurrentIndex >= Routines.Count) {
                CurrentIndex = 0;
            }

            return routine;
        }
    }
}
