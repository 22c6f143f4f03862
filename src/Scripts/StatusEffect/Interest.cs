/*
 * Interest mood with reason and trick at 1.5 and befriend, break and intimidate at 1, against
 * Neutral's all-1 baseline. The impatience modifiers mirror these values, and the label comes from
 * the "interested" Mood entry.
 */
using UnityEngine;

public class Interest : StatusEffect
{
    public Interest()
    {
        DisplayName = Singleton<LocalizationController>.Instance.GetDictionaryText("interested", LocalizationController.SelectDictionary.Mood);
        Keywords = new string[] { "Interest" };
        BefriendModifier = 1f;
        BreakModifier = 1f;
        IntimidateModifier = 1f;
        ReasonModifier = 1.5f;
        TrickModifier = 1.5f;
		BefriendImpatienceModifier = 1f;
		BreakImpatienceModifier = 1f;
		IntimidateImpatienceModifier = 1f;
		ReasonImpatienceModifier = 1.5f;
		TrickImpatienceModifier = 1.5f;
        MyStatus = StatusType.Interest;
    }
}
