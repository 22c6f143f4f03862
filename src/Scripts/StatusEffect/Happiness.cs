/*
 * Happiness mood with befriend, reason and trick at 1.5, break at 1 and intimidate at 0.5, against
 * Neutral's all-1 baseline. The impatience modifiers mirror these values, and the label is
 * localized from "happy".
 */
using UnityEngine;

public class Happiness : StatusEffect
{
    public Happiness()
    {
        DisplayName = Singleton<LocalizationController>.Instance.GetDictionaryText("happy", LocalizationController.SelectDictionary.Mood);
        Keywords = new string[] {"Happiness"};
        BefriendModifier = 1.5f;
        BreakModifier = 1f;
        IntimidateModifier = 0.5f;
        ReasonModifier = 1.5f;
        TrickModifier = 1.5f;
		BefriendImpatienceModifier = 1.5f;
		BreakImpatienceModifier = 1f;
		IntimidateImpatienceModifier = 0.5f;
		ReasonImpatienceModifier = 1.5f;
		TrickImpatienceModifier = 1.5f;
        MyStatus = StatusType.Happiness;
    }
}
