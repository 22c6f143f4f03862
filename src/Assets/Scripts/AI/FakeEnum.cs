/*
 * An asset holding a list of names that can be edited in the Inspector.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "FakeEnum", menuName = "Utility/FakeEnum")]
public class FakeEnum : ScriptableObject
{
    public string[] types;
}
