/*
 * Vector rotation helpers, plus shortcuts that post audio or set footstep switches on a
 * component's own GameObject through AudioManager.
 */
using UnityEngine;

public static class Extensions
{
	public static Vector3 RotateAroundPivot(this Vector3 Point, Vector3 Pivot, Quaternion Angle)
	{
		// Offsets from the pivot, rotates, then shifts back: (2,0,0) rotated 90° on Y around
		// (1,0,0) gives (1,0,-1).
		return Angle * (Point - Pivot) + Pivot;
	}

	public static Vector3 RotateAroundPivot(this Vector3 Point, Vector3 Pivot, Vector3 Euler)
	{
		return Point.RotateAroundPivot(Pivot, Quaternion.Euler(Euler));
	}

	public static void PlayAudioEvent(this MonoBehaviour m, SoundBank.Event eventId)
	{
		Singleton<AudioManager>.Instance.TriggerEvent(eventId, m.gameObject);
	}

	public static void SetAudioSwitch(this MonoBehaviour m, SoundBank.Footsteps switchId)
	{
		Singleton<AudioManager>.Instance.SetSwitch(switchId, m.gameObject);
	}
}
