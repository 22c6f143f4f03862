// The walk animation clips' events, as their clip files would hold them: while the animator on this object walks
// (IsWalking or IsWalkingReverse), a Footstep event fires every StepInterval seconds, calling Footstep on the
// object's scripts as Unity calls an animation event's function.
using System.Reflection;
using UnityEngine;

namespace Example
{
	public class WalkClip : MonoBehaviour
	{
		public float StepInterval = 0.5f;
		float sinceStep;

		void Update()
		{
			var animator = GetComponent<Animator>();
			if (!animator.GetBool("IsWalking") && !animator.GetBool("IsWalkingReverse"))
			{
				sinceStep = 0f;
				return;
			}
			sinceStep += Time.deltaTime;
			if (sinceStep < StepInterval)
				return;
			sinceStep -= StepInterval;
			foreach (var script in GetComponents<MonoBehaviour>())
				script.GetType().GetMethod("Footstep", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
		}
	}
}
