/*
 * When SetOnStart is set, it applies its music state at start; otherwise it does so when something
 * enters its trigger. If DestroyAfterTriggering is set, it then destroys its object, so the state
 * is applied once.
 */
using UnityEngine;

public class SetMusicState : MonoBehaviour
{

    public SoundBank.Music MusicState;
    public bool SetOnStart;
    public bool DestroyAfterTriggering = true;

    public void Start()
    {
        if (SetOnStart)
        {
            Singleton<AudioManager>.Instance.SetState(MusicState);
        }
        if (SetOnStart && DestroyAfterTriggering)
        {
            Destroy(gameObject);
        }
    }

    public void OnTriggerEnter(Collider collider)
    {
        Singleton<AudioManager>.Instance.SetState(MusicState);
        if (DestroyAfterTriggering)
        {
            Destroy(gameObject);
        }
    }
}
