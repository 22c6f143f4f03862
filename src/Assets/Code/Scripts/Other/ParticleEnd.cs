/*
 * While the particle system's time is between 2.9 and 3.4, each frame shrinks the parent's scale
 * by a thirtieth of the scale recorded before that window, as long as x is positive. Outside the
 * window it keeps recording the current scale.
 */
using UnityEngine;

public class ParticleEnd : MonoBehaviour
{

    float time;

    private Vector3 localS;
    // Update is called once per frame
    void Update()
    {
        if (this.GetComponent<ParticleSystem>().time <= 3.4)
        {
            time += Time.deltaTime;
            Debug.Log(time);
        }
        
        if (this.GetComponent<ParticleSystem>().time >= 2.9 && this.GetComponent<ParticleSystem>().time <= 3.4)
        {
            if (this.transform.parent.localScale.x > 0)
            {
                this.transform.parent.localScale -= new Vector3(localS.x / 30, localS.y / 30, localS.z / 30);
            }

           
        }
        else
        {
            localS = this.transform.parent.localScale;
        }
    }
}
