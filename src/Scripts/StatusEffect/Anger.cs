/*
 * Anger mood with befriend, break and reason at 0.5 and intimidate and trick at 1, against
 * Neutral's all-1 baseline. Each impatience modifier equals its action modifier, and the label is
 * the localized "anger" Mood entry.
 */
using UnityEngine;

public class Anger : StatusEffect
{
    public Anger()
    {
        DisplayName = Singleton<LocalizationController>.Instance.GetDictionaryText("anger", LocalizationController.SelectDictionary.Mood);
        Keywords = new string[] {"Anger"};
        BefriendModifier = 0.5f;
        BreakModifier = 0.5f;
        IntimidateModifier = 1f;
        ReasonModifier = 0.5f;
        TrickModifier = 1f;
		BefriendImpatienceModifier = 0.5f;
		BreakImpatienceModifier = 0.5f;
		IntimidateImpatienceModifier = 1f;
		ReasonImpatienceModifier = 0.5f;
		TrickImpatienceModifier = 1f;
        MyStatus = StatusType.Anger;
    }
}
