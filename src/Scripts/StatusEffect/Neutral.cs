/*
 * Neutral mood with every action and impatience modifier at 1, the baseline that other moods raise
 * to 1.5 or lower to 0.5. NPCStats installs it as the default mood, and its label comes from
 * "neutral".
 */
using UnityEngine;

public class Neutral : StatusEffect
{
    public Neutral()
    {
        DisplayName = Singleton<LocalizationController>.Instance.GetDictionaryText("neutral", LocalizationController.SelectDictionary.Mood);
        Keywords = new string[] {"Neutral"};
        BefriendModifier = 1f;
        BreakModifier = 1f;
        IntimidateModifier = 1f;
        ReasonModifier = 1f;
        TrickModifier = 1f;
		BefriendImpatienceModifier = 1f;
		BreakImpatienceModifier = 1f;
		IntimidateImpatienceModifier = 1f;
		ReasonImpatienceModifier = 1f;
		TrickImpatienceModifier = 1f;
        MyStatus = StatusType.Neutral;
    }
}
