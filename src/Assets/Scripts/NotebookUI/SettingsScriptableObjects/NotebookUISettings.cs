/*
 * Notebook animation settings: a duration with its range, plus separate movement and rotation
 * curves.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NotebookUISettingsInstance", menuName = "Settings/NotebookUISettings", order = 1)]
public class NotebookUISettings : ScriptableObject
{
    [Range(0.0f, 2.0f)]
    public float AnimationDuration = 0.4f;

    public AnimationCurve MovementCurve;
    public AnimationCurve RotationCurve;
}
