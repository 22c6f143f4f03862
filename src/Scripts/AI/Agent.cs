/*
 * Runs the NPC's brain once enough time has passed: the timer only grows until it exceeds delay,
 * then Brain.Execute runs on every update.
 */
using UnityEngine;

namespace AI
{
	public class Agent {
		
		public NPC Npc;
        public NPCController NpcController;
		private float timer;
        public float delay = 0.4f;

		public Agent(NPC npc) {
			Npc = npc;
		}

		public void Update(float deltaTime) {
		    if (timer > delay 
		        && Npc != null 
		        && Npc.Brain != null) {
                Npc.Brain.Execute(deltaTime);
            }
			else {
				timer += deltaTime;
			}
		}
	}
}
