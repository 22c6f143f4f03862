/*
 * A Routine is a branch that is its own result: an ordered list of commands that the brain
 * enqueues. RoutineCollection is the base for branches that choose among several routines.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AI
{
    [CreateAssetMenu(fileName = "Routine", menuName = "AI/Routine")]
    public class Routine : Branch
    {
        public List<Command> Commands;

        public override bool Initialize(Agent agent) { return true; }

        public override Routine GetRoutine() {
            return this;
        }

        /// <summary>
        /// Clones each command so that per-run fields, such as timers, live on this copy and not on
        /// the asset.
        /// </summary>
        public override void CreateNewInstance() {
            for(int i = 0; i < Commands.Count; i += 1) {
                Commands[i] = Instantiate(Commands[i]);
            }
        }
    }

    public class RoutineCollection : Branch
    {
        public List<Routine> Routines;

        public override bool Initialize(Agent agent) { return true; }
        /// <summary>
        /// Subclasses override this to pick a routine; the base returns null.
        /// </summary>
        public override Routine GetRoutine() { return null; }

        public override void CreateNewInstance() {
            for (int i = 0; i < Routines.Count; i += 1) {
                Routines[i] = Instantiate(Routines[i]);
                Routines[i].CreateNewInstance();
            }
        }
    }
}
