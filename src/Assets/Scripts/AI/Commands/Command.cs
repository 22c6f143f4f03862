/*
 * Basic unit of brain work: it is initialized per agent, then executed each frame until done.
 */
using UnityEngine;

namespace AI
{
    public abstract class Command : ScriptableObject
    {
        public abstract bool Initialize(Agent agent);
        public abstract ReturnCode Execute(float deltaTime);
    }
}
