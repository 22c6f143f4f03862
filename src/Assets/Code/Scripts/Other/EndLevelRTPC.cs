/*
 * At start it sets the last-level music state and sets the Caught parameter to 0. Once the player
 * passes endDistance, it waits 11 seconds and then ramps Caught from 0 to 1 over 5 seconds. The
 * caughtFading flag lets the ramp start only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndLevelRTPC : MonoBehaviour {

    public float startDistance;
    public float endDistance;

    private SoundBank.GameParameter caught = SoundBank.GameParameter.Caught;

    private bool caughtFading = false;

    public void Start()
    {
        Singleton<AudioManager>.Instance.SetState(SoundBank.Music.LastLevel);
        Singleton<AudioManager>.Instance.SetGameParameter(caught, 0); //Means not caught
    }

    public void Update()
    {
        if (Player.Instance == null)
        {
            return;
        }

        float playerDist = Player.Instance.DistanceAlongSpline;

        if (playerDist > endDistance && !caughtFading)
        {
            StartCoroutine(FadeInCaugt(11, 5));
            caughtFading = true;
        }     
    }

    public IEnumerator FadeInCaugt(float delay, float duration)
    {
        yield return new WaitForSeconds(delay);

        float start = Time.time;
        float end = start + duration;

        float startValue = 0.0f;
        float endValue = 1.0f;

        float t = 0;

        // The last frame of the loop may end below 1, so the end value is set explicitly after it.
        while (end > Time.time)
        {
            t = (Time.time - start) / duration;
            float curretnVal = Mathf.Lerp(startValue, endValue, t);

            Singleton<AudioManager>.Instance.SetGameParameter(caught, curretnVal);
            yield return null;
        }

        Singleton<AudioManager>.Instance.SetGameParameter(caught, endValue);
    }
}
