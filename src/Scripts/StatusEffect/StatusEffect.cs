/*
 * Base data for NPC moods: five action modifiers, five matching impatience modifiers and the
 * StatusType tag that NPCStats maps back to a subclass. Neutral is pinned to 0, so a StatusType
 * left at its default reads as Neutral.
 */
using UnityEngine;
public class StatusEffect
{
    public enum StatusType
    {
        Neutral=0,
        Offended,
        Anger,
        Fear,
        Suspicion,
        Sadness,
        Interest,
        Happiness
    };

    public string DisplayName;
    public string[] Keywords;
    public float BefriendModifier;
    public float BreakModifier;
    public float IntimidateModifier;
    public float ReasonModifier;
    public float TrickModifier;

	public float BefriendImpatienceModifier;
	public float BreakImpatienceModifier;
	public float IntimidateImpatienceModifier;
	public float ReasonImpatienceModifier;
	public float TrickImpatienceModifier;

    public StatusType MyStatus;
    public StatusEffect() { }
}
