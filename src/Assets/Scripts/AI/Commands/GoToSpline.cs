/*
 * Moves an NPC along a network of Bezier splines toward a final spline and distance. SetTarget
 * records the goal, and UpdateTarget derives the next waypoint: the goal itself when the NPC is
 * already on the final spline, otherwise the start of the bridge the pathfinder picks next. Each
 * Execute steps the NPC toward that waypoint at its movement speed. At a bridge it switches onto a
 * temporary curve toward the destination spline; at the end of that curve it moves onto the real
 * spline and retargets.
 */
using UnityEngine;

namespace AI
{
    public class GoToSpline : Command
    {
        protected Agent agent;
        protected NPC NPC;

        /// <summary>
        /// Goal set by SetTarget. Reset stores -1 in these distances and in the bridge index to
        /// mean that there is no target.
        /// </summary>
        protected BezierSpline finalSpline;
        protected float finalDistance;

        protected int nextBridgeIndex;
        protected float nextDistance;

        /// <summary>
        /// True while the NPC is moving along the temporary bridge curve held in tmpSpline.
        /// </summary>
        protected bool traversingBridge;

        private BezierSpline tmpSpline;

        public override bool Initialize(Agent agent) {
            this.agent = agent;
            this.NPC = agent.Npc;
            Reset();
            return true;
        }

        public void SetTarget(BezierSpline spline, float distance) {
            finalSpline = spline;
            finalDistance = distance;

            UpdateTarget();
        }

        public void Reset() {
            finalSpline = null;
            finalDistance = -1f;
            nextBridgeIndex = -1;
            nextDistance = -1f;
            traversingBridge = false;
        }

        public void UpdateTarget() {
            if (this.NPC.Spline == finalSpline) {
                nextBridgeIndex = -1;
                nextDistance = finalDistance;
            } else {
                nextBridgeIndex = Singleton<Pathfinder>.Instance.GetNextBridgeIndex(this.NPC.Spline, finalSpline);
                nextDistance = this.NPC.Spline.bridges[nextBridgeIndex].GetDistanceAtStart();
            }
        }

        public override ReturnCode Execute(float deltaTime) {
            // Check for encounter
            if (Game.Instance.EncounterIsInProgress) {
                return ReturnCode.InProgress;
            }

            // Signed gap to the current waypoint; a positive value means forward along the spline.
            float distDiff = nextDistance - this.NPC.DistanceAlongSpline;


            // Check if target is reached
            if (Mathf.Abs(distDiff) < this.NPC.InteractionRange) {
                // Stop if true destination has been reached
                if (finalSpline == this.NPC.Spline) {
                    Reset();
                    this.NPC.IsWalking = false;
                    return ReturnCode.Finished;
                }

                // Start of a crossing. Builds a cubic curve from the NPC's current position to the
                // bridge's end point on the destination spline, with both inner control points at
                // the shared bridge point offset by TraversalHandlePoint.
                if (!traversingBridge) {
                    traversingBridge = true;
                    SplineBridge bridge = this.NPC.Spline.bridges[nextBridgeIndex];

                    tmpSpline = Instantiate(bridge.ToSpline);
                    tmpSpline.transform.position = Vector3.zero;
                    tmpSpline.transform.rotation = Quaternion.identity;

                    Vector3 sharedPoint = bridge.FromSpline.GetPointAtIndex(bridge.FromBridgePointIndex);

                    Vector3 handle = sharedPoint + bridge.TraversalHandlePoint;

                    tmpSpline.points = new Vector3[]
                    {
                        agent.NpcController.transform.position,
                        handle,
                        handle,
                        bridge.ToSpline.GetPointAtDistance(bridge.GetDistanceAtEnd(), false)
                    };

                    tmpSpline.BakeLinearPoints();

                    // The curve carries one bridge to the real destination, and nextBridgeIndex 0
                    // points at it, so the next arrival takes the else branch below.
                    SplineBridge transition = new SplineBridge();

                    transition.ToSpline = bridge.ToSpline;
                    transition.ToBridgePointIndex = bridge.ToBridgePointIndex;

                    tmpSpline.bridges = new System.Collections.Generic.List<SplineBridge>(1);
                    tmpSpline.bridges.Add(transition);

                    this.NPC.Spline = tmpSpline;
                    this.NPC.DistanceAlongSpline = 0f;
                    this.nextDistance = tmpSpline.GetTotalDistance();
                    this.nextBridgeIndex = 0;
                } else {
                    // End of a crossing: the NPC lands on the destination spline at the bridge's
                    // end distance, retargets from there, and the temporary curve is destroyed.
                    traversingBridge = false;
                    SplineBridge bridge = this.NPC.Spline.bridges[nextBridgeIndex];

                    this.NPC.Spline = bridge.ToSpline;
                    this.NPC.ChangeArea(bridge.ToSpline.area);
                    this.NPC.DistanceAlongSpline = bridge.GetDistanceAtEnd();


                    UpdateTarget();

                    if (tmpSpline != null) {
                        Destroy(tmpSpline.gameObject);
                        tmpSpline = null;
                    }
                }
            } else {
                // Caps the step at speed times deltaTime. With speed 2 and deltaTime 0.5, a gap of
                // 3 moves by 1, while a gap of -0.4 moves by -0.4.
                if (Mathf.Abs(distDiff) > this.NPC.MovementSpeed * deltaTime) {
                    distDiff = Mathf.Sign(distDiff) * this.NPC.MovementSpeed * deltaTime;
                }

                this.NPC.IsFlipped = (distDiff < 0f);
                this.NPC.IsWalking = Mathf.Abs(distDiff) > 0f;
                this.NPC.DistanceAlongSpline += distDiff;
            }

            // Position and facing are resampled on every tick, including the tick on which the NPC
            // arrives.
            this.NPC.Position = this.NPC.Spline.GetPointAtDistance(this.NPC.DistanceAlongSpline, false);
            this.NPC.SplineDirection = this.NPC.Spline.GetDirectionAtDistance(this.NPC.DistanceAlongSpline);

            return ReturnCode.InProgress;
        }
    }
}
