/*
 * Plays spawn and despawn particle effects for an agent. On Start, a spawn effect is parented to
 * this object and kept each frame half a unit toward the camera and 0.5 higher. The two meshes are
 * shown once the effect has played two seconds, and the effect is destroyed at four. Destroy
 * spawns the despawn effect and triggers the Death animation. A coroutine then shrinks the object
 * between 2.9 and 3.4 seconds of effect time and finally destroys its parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AgentEffect : MonoBehaviour
{
    [SerializeField] private GameObject despawnEffect;
    [SerializeField] private GameObject spawnEffect;
    [SerializeField] private GameObject myMesh1;
    [SerializeField] private GameObject myMesh2;

    private ParticleSystem spawnParticles;
    private Vector3 localS;
    private ParticleSystem despawnParticles;

	// Use this for initialization
	void Start ()
	{
	    if (spawnEffect != null)
	    {
	        StartCoroutine(runSpawnEffect());
        }
	    else
	    {
	        Debug.LogError("Agent has no spawn effect");
	    }
	}

    private void Update()
    {
        // After the effect object is destroyed, Unity's null comparison returns true, so
        // repositioning stops.
        if (spawnParticles != null)
        {
            var front = (Camera.main.transform.position - this.transform.position).normalized;
            spawnParticles.transform.position = transform.position + front/2;
            spawnParticles.transform.position = new Vector3(spawnParticles.transform.position.x,
                spawnParticles.transform.position.y + 0.5f, spawnParticles.transform.position.z);
        }

    }

    private IEnumerator runSpawnEffect()
    {
        // The effect prefab's own y position is used as a height offset above this object.
        var spawnPosition = new Vector3(transform.position.x,transform.position.y + spawnEffect.transform.position.y, transform.position.z);
        spawnParticles = Instantiate(spawnEffect, spawnPosition, transform.rotation, transform).GetComponent<ParticleSystem>();
        
        while (spawnParticles.time < 2)
        {
            yield return null;
        }
        
        myMesh1.SetActive(true);
        myMesh2.SetActive(true);

        while (spawnParticles.time < 4)
        {
            yield return null;
        }
        Destroy(spawnParticles.gameObject);


    }

    public void Destroy()
    {
        if (despawnEffect != null)
        {
            despawnParticles = Instantiate(despawnEffect, transform.position, transform.rotation, transform).GetComponent<ParticleSystem>();
            gameObject.GetComponentInChildren<Animator>().SetTrigger("Death");
            StartCoroutine(PlayEffect());
        }
        else
        {
            Debug.LogError("" + transform.name + " has no effect gameobject to spawn");
        }
    }


    private IEnumerator PlayEffect()
    {
        while (despawnParticles.time < 2.9)
        {
            yield return null;
        }

        localS = transform.localScale;

        while (despawnParticles.time <= 3.4)
        {
            if (transform.localScale.x > 0)
            {
                // Each frame removes a thirtieth of the scale captured at 2.9 s, so about 30
                // frames bring it to zero; the x check stops further shrinking once x is no longer
                // positive.
                transform.localScale = new Vector3(transform.localScale.x - localS.x / 30, transform.localScale.y - localS.y / 30, transform.localScale.z - localS.z / 30);
            }
            
            yield return null;
        }

        // Destroys the parent GameObject, and this object with it.
        Destroy(transform.parent.gameObject);
    }
}
