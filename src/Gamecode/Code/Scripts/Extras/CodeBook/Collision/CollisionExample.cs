using UnityEngine;

public class CollisionExample : MonoBehaviour
{
    /**
    *   Collision
    *   ---------
    *   Collision should rarely be used, please use triggers whenever possible.
    **/

    private void OnCollisionEnter(Collision collision)
    {
        // These callbacks fire only for non-trigger colliders; trigger contacts use the OnTrigger
        // callbacks.
        Debug.Log("Collision Enter");
    }

    private void OnCollisionExit(Collision collision)
    {
        Debug.Log("Collision Exit");
    }
}
