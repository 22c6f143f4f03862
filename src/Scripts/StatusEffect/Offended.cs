/*
 * Offended mood with exactly Anger's numbers: befriend, break and reason at 0.5 and intimidate and
 * trick at 1. Only the name, keyword, MyStatus and "offended" label differ from Anger.
 */
using UnityEngine;

public class Offended : StatusEffect
{
    public Offended()
    {
        DisplayName = Singleton<LocalizationController>.Instance.GetDictionaryText("offended", LocalizationController.SelectDictionary.Mood);
        Keywords = new string[] {"Offended"};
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
        MyStatus = StatusType.Offended;
    }
}
