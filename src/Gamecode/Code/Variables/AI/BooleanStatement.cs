/*
 * An abstract condition asset: it is initialized with an agent, then queried through Check.
 */
using UnityEngine;

namespace AI
{
    public abstract class BooleanStatement : ScriptableObject
    {
        public abstract bool Initialize(Agent agent);

        public abstract bool Check();
    }
}
