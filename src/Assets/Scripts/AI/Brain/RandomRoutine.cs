/*
 * Picks one of its routines at random each time it is asked.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AI
{
    [CreateAssetMenu(fileName = "Random", menuName = "AI/Branch/Random")]
    public class RandomRoutine : RoutineCollection
    {
        public List<float> RoutinesChance;

        public override bool Initialize(Agent agent) { return true; }

        public override Routine GetRoutine() {
            float roll = Random.Range(0f, 1f);

            // RoutinesChance is read as ascending cumulative thresholds. With [0.3, 0.8], a roll
            // of 0.5 fails 0.3 and passes 0.8, so routine 1 is returned; a roll of 0.9 falls
            // through to the last routine.
            for (int i = 0; i < RoutinesChance.Count; i += 1) {
                if (roll < RoutinesChance[i]) {
                    return Routines[i];
                }
            }

            return Routines[Routines.Count - 1];
        }
    }
}
