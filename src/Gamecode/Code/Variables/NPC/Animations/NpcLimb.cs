/*
 * A component that only stores a reference to a Root transform.
 */
using UnityEngine;

public class NpcLimb : MonoBehaviour
{
    public Transform Root;
}
