/*
 * Chooses between two branches at runtime. GetRoutine evaluates the statement and returns whatever
 * routine the true or false branch yields. CreateNewInstance clones the statement and both
 * branches, then has each branch clone its own contents, so each brain works on separate copies.
 */
using UnityEngine;

namespace AI
{
    [CreateAssetMenu(fileName = "Boolean", menuName = "AI/Branch/Boolean")]
    public class BooleanBranch : Branch
    {
        public Branch trueBranch;

        public Branch falseBranch;

        public BooleanStatement statement;

        public override bool Initialize(Agent agent) {
            statement.Initialize(agent);
            return true;
        }

        public override Routine GetRoutine() {
            bool check = statement.Check();
            Branch branch = (check) ? trueBranch : falseBranch;
            return branch.GetRoutine();
        }

        public override void CreateNewInstance() {
            statement = Instantiate(statement);
            trueBranch = Instantiate(trueBranch);
            falseBranch = Instantiate(falseBranch);
            trueBranch.CreateNewInstance();
            falseBranch.CreateNewInstance();
        }
    }
}
