/*
 * Stores two camera heights and three more named heights as an asset under the Localization create
 * menu; each is zero until the inspector sets it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SnapShotCameraDataInstance", menuName = "Localization/SnapShotCameraData", order = 1)]
public class SnapShotCameraData : ScriptableObject
{
    public float MaleCameraHeight;
    public float FemaleCameraHeight;

    public float JormundGandrHeight;
    public float HelHeight;
    public float FenrisHeight;
}
