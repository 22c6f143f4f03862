/*
 * Starts an encounter between the player and the agent's NPC. On its first execution it triggers
 * the forced-encounter sound event and tells the audio handler whether a procedural encounter or a
 * dialogue began, passing the key character type for Key NPCs. It then creates the encounter and
 * notifies the player controller.
 */
using UnityEngine;

namespace AI
{
    [CreateAssetMenu(fileName = "ForcedEncounter", menuName = "AI/Commands/ForcedEncounter")]
    public class ForcedEncounter : Command
    {
        private Agent _agent;

        /// <summary>
        /// Set after the first run and never cleared by Initialize, so on a given instance every
        /// later execution only returns Finished.
        /// </summary>
        private bool _hasBeenRun;

        public override bool Initialize(Agent agent)
        {
            _agent = agent;

            return true;
        }

        public override ReturnCode Execute(float deltaTime)
        {
            if (!_hasBeenRun)
            {
                Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.ForcedEncounter);

                if (_agent.Npc.MyType == NPCType.Procedural)
                {
                    Singleton<AudioEventHandler>.Instance.EncounterStarted(NPCType.Procedural, KeyCharacterType.None);
                }
                else if (_agent.Npc.MyType == NPCType.Key)
                {
                    Singleton<AudioEventHandler>.Instance.DialogueStarted(_agent.Npc.MyType, ((KeyCharacter)_agent.Npc).Type);
                }
                else
                {
                    Singleton<AudioEventHandler>.Instance.DialogueStarted(_agent.Npc.MyType, KeyCharacterType.None);
                }

                Game.Instance.CreateEncounter(_agent.Npc);
                Singleton<PlayerController>.Instance.EncounterStarted(_agent.Npc);
                _hasBeenRun = true;
            }

            return ReturnCode.Finished;
        }
    }
}
