/*
 * Drives an agent by taking routines from a cycle of branches and running their commands from a
 * queue, one step per call. Initialize clones every branch, asks the branch at BranchIndex for a
 * routine and enqueues its commands. Execute initializes the command at the head once, then
 * executes it on each call until it finishes or errors. When the queue empties, the brain moves on
 * to the next branch and wraps back to the first after the last. commandIsInitialized links the
 * two halves of Execute across frames.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AI
{
    [CreateAssetMenu(fileName = "Brain", menuName = "AI/Brain")]
    public class Brain : ScriptableObject
    {
        public bool debug = false;

        private Agent agent;

        public List<Branch> Branches;

        public int BranchIndex;

        public Queue<Command> Queue;

        /// <summary>
        /// True while the head command has been initialized and is being executed; it is reset
        /// whenever that command is dequeued.
        /// </summary>
        private bool commandIsInitialized = false;

        public void Initialize(Agent agent)
        {
            this.agent = agent;
            Queue = new Queue<Command>();

            CreateNewInstance();

            Branches[BranchIndex].Initialize(agent);
            Routine routine = Branches[BranchIndex].GetRoutine();
            AddRoutineToQueue(routine);
        }

        public void Execute(float deltaTime)
        {
            Command command = Queue.Peek();

            if (!commandIsInitialized)
            {
                bool commandSuccess = command.Initialize(agent);

                if (debug)
                {
                    LogFormat("Command({0}) init {1}", command, (commandSuccess) ? "Successful" : "Failed");
                }

                if (commandSuccess)
                {
                    commandIsInitialized = true;
                }
                else
                {
                    Debug.LogErrorFormat("[AI Brain] Command({0}) Failed initialization", command);
                    // A command that fails to initialize is dropped without being executed, and
                    // the flag stays false, so the next head command is initialized on a later
                    // call.
                    Queue.Dequeue();
                }
            }

            if (commandIsInitialized)
            {
                ReturnCode returnCode = command.Execute(deltaTime);

                if (debug)
                {
                    LogFormat("Command({0}) Executed and returned {1}", command, returnCode);
                }

                switch (returnCode)
                {
                    case ReturnCode.Finished:
                    case ReturnCode.Error:
                        Queue.Dequeue();
                        commandIsInitialized = false;
                        break;
                }
            }

            if (Queue.Count == 0)
            {
                // The index wraps around: with three branches, index 2 advances to 3 and resets to
                // 0, so the branches repeat in order.
                BranchIndex += 1;
                if (BranchIndex >= Branches.Count)
                {
                    BranchIndex = 0;
                }

                Branches[BranchIndex].Initialize(agent);
                Routine routine = Branches[BranchIndex].GetRoutine();

                if (debug) {
                    LogFormat("New Branch({0}) initialized and routine({1}) added to queue", Branches[BranchIndex], routine);
                }

                AddRoutineToQueue(routine);
            }
        }

        private void AddRoutineToQueue(Routine routine)
        {
            for (int i = 0; i < routine.Commands.Count; i += 1)
            {
                Queue.Enqueue(routine.Commands[i]);
            }
        }

        /// <summary>
        /// Replaces each asset reference with a clone, so runtime state such as indices and timers
        /// lives on per-brain copies. A null entry logs an error and ends the loop, which leaves
        /// the later entries uncloned.
        /// </summary>
        private void CreateNewInstance()
        {
            for(int i = 0; i < Branches.Count; i += 1) {
                if (Branches[i] == null) {
                    Debug.LogErrorFormat("[AI] Brain({0}) is null", this);
                    return;
                }

                Branches[i] = Instantiate(Branches[i]);
                Branches[i].CreateNewInstance();
            }
        }

        private void Log(string m) {
            Debug.Log("[AI Brain] " + m);
        }

        private void LogFormat(string m, params object[] objs) {
            Debug.LogFormat("[AI Brain] " + m, objs);
        }
    }
}
