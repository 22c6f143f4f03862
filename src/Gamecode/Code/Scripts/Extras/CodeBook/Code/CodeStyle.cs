using UnityEngine;

public class CodeStyle : MonoBehaviour
{
    //Singleton example: Make sure that only one instance is in the scene at any given time.
    public static CodeStyle Instance;

    /// <summary>
    /// A const is fixed at compile time, and assemblies using it embed the value.
    /// </summary>
    public const int PointsToWin = 150;

    //Private Variables are the second highest
    [Header("First Header")]
    [SerializeField]
    [Tooltip("Custom Color for the prefab")]
    private Color customColor; //We use private or public for all variables
    
    [Header("Second Header")]
    [SerializeField]
    [Tooltip("Movement Speed of the prefab")]
    [Range(1, 10)]
    private int movementSpeed;
    
    //Private fields are lower camel case
    private float myPrivateFloat; //we do not use public with capital letters in the beginning.

    //Public Variables are a last resort, use property or method first
    public float MyPublicFloat;
    
    // && Properties are the higher up
    public bool MyPrivateSetBool { get; private set; }
    public bool MyPublicSetBool { get; set; }

    //Private Methods are lowest on the list
    void MyPrivateMethod()
    {

    }

    //Public Methods
    public int MyPublicMethod(int x, int y)
    {
        // Integer addition is unchecked by default and wraps on overflow.
        return x + y;
    }


}
