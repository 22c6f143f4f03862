/*
 * Plays its sound event at start. When the player first passes FadeOutAtDist, it waits delay2
 * seconds and plays FireStop; hasRun keeps this to a single time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SendAudioTrigger : MonoBehaviour
{
    private bool hasRun;
    public SoundBank.Event soundEvent;

    public bool runFireFadeOut = true;
    public float FadeOutAtDist = 37;
    private float delay2 = 12;

    void Start()
    {
        this.PlayAudioEvent(soundEvent);

    }

    void Update()
    {
        if (hasRun) return;
        if (Player.Instance == null) return;
        float playerDist = Player.Instance.DistanceAlongSpline;

        if (playerDist > FadeOutAtDist) {
            hasRun = true;
            StartCoroutine(FadeOut(delay2));
        }
    }


    IEnumerator FadeOut(float delay) {
        yield return new WaitForSeconds(delay);
        this.PlayAudioEvent(SoundBank.Event.FireStop);
    }

}
