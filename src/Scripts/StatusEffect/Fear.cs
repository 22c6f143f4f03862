/*
 * Fear mood with break and intimidate at 1.5, befriend and reason at 0.5 and trick at 1, against
 * Neutral's all-1 baseline. Each impatience modifier equals its action modifier, and the label is
 * localized from "fear".
 */
using UnityEngine;
public class Fear : StatusEffect
{
    public Fear()
    {
        DisplayName = Singleton<LocalizationController>.Instance.GetDictionaryText("fear", LocalizationController.SelectDictionary.Mood);
        Keywords = new string[] { "Fear" };
        BefriendModifier = 0.5f;
        BreakModifier = 1.5f;
        IntimidateModifier = 1.5f;
        ReasonModifier = 0.5f;
        TrickModifier = 1f;
		BefriendImpatienceModifier = 0.5f;
		BreakImpatienceModifier = 1.5f;
		IntimidateImpatienceModifier = 1.5f;
		ReasonImpatienceModifier = 0.5f;
		TrickImpatienceModifier = 1f;
        MyStatus = StatusType.Fear;
    }
}
