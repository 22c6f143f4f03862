/*
 * Owns the global time scale. The Scale setter writes Time.timeScale and keeps the physics step
 * proportional, while CurrentTimeState records the active mode. Fast forward and slow motion apply
 * at once. Pausing and returning to normal wait 0.1 real seconds in a coroutine, and both first
 * stop all coroutines, so only the latest pending change takes effect.
 */
using System.Collections;
using UnityEngine;

public class TimeController : Singleton<TimeController>
{
	/* Public Consts */
	public const float	SmoothSlowMotionEndDuration	= 0.5f;
	public const float	FastForwardTimeScale		= 2.0f;
	public const float	SlowMotionTimeScale			= 0.5f;

	float scale = 1.0f;
    float normalScale = 1.0f;

	public override void Initialize(GameStateChanged_Args state_args)
	{
		// Hard/Programmatically set initial scale.
		Scale = normalScale;
		CurrentTimeState = TimeStates.NORMAL;
		ResetScale();
	}

	public void ResetScale() {
		StopAllCoroutines(); // a stop still waiting for its delay is called off
		// Already normal, so nothing is scheduled.
		if (CurrentTimeState == TimeStates.NORMAL) { return; }
		StartCoroutine(ResetTimeDelay());
	}

	IEnumerator ResetTimeDelay()
	{
        // A realtime wait is needed because a scaled wait would never finish at scale 0.
        yield return new WaitForSecondsRealtime(0.1f);
		Scale = normalScale;
		CurrentTimeState = TimeStates.NORMAL;
	}

	public void FastForward() {
		Scale = FastForwardTimeScale;
		CurrentTimeState = TimeStates.FAST;
	}

	public void StopFastForward() {
		ResetScale();
	}

    public void StopTime() {
		StopAllCoroutines(); // a reset still waiting for its delay is called off
		if (CurrentTimeState == TimeStates.PAUSED) { return; }
		StartCoroutine (StopTimeDelay());
    }

	IEnumerator StopTimeDelay() {
        yield return new WaitForSecondsRealtime(0.1f);
		Scale = 0.0f;
		CurrentTimeState = TimeStates.PAUSED;
	}


	public void StartSlowMotion() {
		Scale = SlowMotionTimeScale;
		CurrentTimeState = TimeStates.SLOW;
	}

	public void EndSlowMotion() {
		ResetScale();
	}

	/// <summary>
	/// Eases the scale from its current value back to normal over SmoothSlowMotionEndDuration real
	/// seconds, with SmoothStep giving a gentle start and end.
	/// </summary>
	IEnumerator SmoothSlowMotionEnd() {
		float t = 0.0f;
		float startScale = scale;

		while (t < 1.0f) {

			// Increment timer
            t += Time.unscaledDeltaTime / SmoothSlowMotionEndDuration;

			//Set new scaling
            Scale = Mathf.SmoothStep(startScale, normalScale, t);
			yield return null;
		}
		Scale = normalScale;
	}

	public float Scale
	{
		get { return scale; }
		private set
		{
			// set value and inform engine
			scale = value;
			Time.timeScale = scale;
			// Keeps 0.02 s of physics per scaled second. Example: a scale of 0.5 gives 0.01, and a
			// pause gives 0.
			Time.fixedDeltaTime = Time.timeScale * 0.02f;
		}
	}

	// Store state information
	public enum TimeStates { NORMAL, PAUSED, FAST, SLOW };
	public TimeStates CurrentTimeState { get; private set; }

}
