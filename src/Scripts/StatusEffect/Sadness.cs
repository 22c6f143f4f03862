/*
 * Sadness mood with befriend and break at 1.5 and intimidate, reason and trick at 1, against
 * Neutral's all-1 baseline. The impatience modifiers mirror these values, and the label is
 * localized from "sadness".
 */
using UnityEngine;

public class Sadness : StatusEffect
{
    public Sadness()
    {
        DisplayName = Singleton<LocalizationController>.Instance.GetDictionaryText("sadness", LocalizationController.SelectDictionary.Mood);
        Keywords = new string[] {"Sadness"};
        BefriendModifier = 1.5f;
        BreakModifier = 1.5f;
        IntimidateModifier = 1f;
        ReasonModifier = 1f;
        TrickModifier = 1f;
		BefriendImpatienceModifier = 1.5f;
		BreakImpatienceModifier = 1.5f;
		IntimidateImpatienceModifier = 1f;
		ReasonImpatienceModifier = 1f;
		TrickImpatienceModifier = 1f;
        MyStatus = StatusType.Sadness;
    }
}
