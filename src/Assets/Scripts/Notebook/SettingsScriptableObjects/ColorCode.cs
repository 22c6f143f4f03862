/*
 * Stores one color for each of the four abilities: Befriend, Intimidate, Reason and Trick. Each
 * color stays at its default until set in the inspector.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ColorCodeSettings", menuName = "Settings/ColorCodes", order = 1)]
public class ColorCode : ScriptableObject
{
    [Header("Befriend Color")]
    public Color BefriendColor;

    [Header("Intimidate Color")]
    public Color IntimidateColor;

    [Header("Reason Color")]
    public Color ReasonColor;

    [Header("Trick Color")]
    public Color TrickColor;
}
