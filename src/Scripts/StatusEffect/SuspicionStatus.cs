/*
 * Suspicious mood with befriend, reason and trick at 0.5 and break and intimidate at 1, against
 * Neutral's all-1 baseline. Impatience mirrors these values, and the label comes from "suspicion".
 */
using UnityEngine;

public class SuspicionStatus : StatusEffect
{
    public SuspicionStatus()
    {
        DisplayName = Singleton<LocalizationController>.Instance.GetDictionaryText("suspicion", LocalizationController.SelectDictionary.Mood);
        Keywords = new string[] { "Suspicious" };
        BefriendModifier = 0.5f;
        BreakModifier = 1f;
        IntimidateModifier = 1f;
        ReasonModifier = 0.5f;
        TrickModifier = 0.5f;
		BefriendImpatienceModifier = 0.5f;
		BreakImpatienceModifier = 1f;
		IntimidateImpatienceModifier = 1f;
		ReasonImpatienceModifier = 0.5f;
		TrickImpatienceModifier = 0.5f;
        MyStatus = StatusType.Suspicion;
    }
}
