/*
 * An asset with sample number, float, bool, colour and curve fields; PrintData logs the asset's
 * name and the three scalar values, but not the colour or curve.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ScriptableObjectInstance", menuName = "ScriptableObjectExample", order = 1)]
public class ScriptableObjectExample : ScriptableObject
{
    [Header("Data")]
    public int MyNumber;
    public float MyFloat;
    public bool MyBool;

    [Header("Visual Settings")]
    public Color MyColor;
    public AnimationCurve MyAnimCurve;

    //If it becomes long, create regions.
    public void PrintData()
    {
        Debug.Log("ScriptableObject data for " + name);

        Debug.Log("MyNumber: " + MyNumber);
        Debug.Log("MyBool: " + MyBool);
        Debug.Log("MyFloat: " + MyFloat);
    }
}
