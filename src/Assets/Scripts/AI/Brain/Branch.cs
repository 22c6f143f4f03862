/*
 * Base for brain nodes, which are initialized per agent, cloned, and asked for a routine.
 */
using UnityEngine;

namespace AI
{
    public abstract class Branch : ScriptableObject
    {
        public abstract bool Initialize(Agent agent);
        public abstract Routine GetRoutine();
        public abstract void CreateNewInstance();
    }
}
