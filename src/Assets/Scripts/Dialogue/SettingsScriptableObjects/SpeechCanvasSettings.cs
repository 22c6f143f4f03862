/*
 * Speech canvas tuning: a tint color, a comment display duration, a pause background alpha and a
 * canvas fade duration.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SpeechCanvasSettingsInstance", menuName = "Settings/SpeechCanvasSettings", order = 1)]
public class SpeechCanvasSettings : ScriptableObject
{
    public Color NonactiveCharacterTint;
    /// <summary>
    /// Range attributes only bound the inspector slider; code can still assign values outside them.
    /// </summary>
    [Range(1.0f, 10.0f)]
    public float PlayerCommentAppearanceDuration = 4.0f;
    [Range(0.0f, 1.0f)]
    public float PauseBackgroundActiveAlphaColor = 0.5f;
    [Range(0.0f, 3.0f)]
    public float MainCanvasFadeDuration = 0.5f;
}
