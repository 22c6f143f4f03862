/*
 * Declares a Unity component with no fields or behavior of its own.
 */
using UnityEngine;

public class Crow : MonoBehaviour {


}
