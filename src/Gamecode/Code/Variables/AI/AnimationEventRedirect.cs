/*
 * Forwards Footstep animation events to an AnimationEventHandler on another object.
 */
using UnityEngine;

public class AnimationEventRedirect : MonoBehaviour
{
    public AnimationEventHandler Redirect;

    private void Footstep()
    {
        Redirect.Footstep();
    }
}
