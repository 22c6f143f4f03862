/*
 * Holds an NPC's mood state: a Personality scaled by level, the current StatusEffect object, a
 * default mood and per-emotion counters. Two switches turn enum values into concrete objects.
 * SetDefaultMood updates the default and swaps in a fresh matching status effect.
 */
using UnityEngine;

public class NPCStats
{
	public Personality MyPersonality;
	public StatusEffect CurrentStatusEffect;

	/// <summary>
	/// Builds the personality before the status effect. The counters start at 0, and DefaultMood is
	/// Neutral even when a different starting status effect is passed in.
	/// </summary>
	public NPCStats(Personality.PersonalityType myPersonality, StatusEffect.StatusType currentStatusEffect, int level)
	{
		InstantiatePersonality(myPersonality, level);
		InstantiateStatusEffect(currentStatusEffect);

		CurrentHapiness = 0;
		CurrentOffended = 0;
		CurrentAnger = 0;
		CurrentSuspicion = 0;
		CurrentFear = 0;
		CurrentSadness = 0;
		CurrentInterest = 0;

		DefaultMood = StatusEffect.StatusType.Neutral;
	}

	public int CurrentHapiness { get; set; }
	public int CurrentOffended { get; set; }

	public int CurrentAnger { get; set; }

	public int CurrentSuspicion { get; set; }

	public int CurrentFear { get; set; }


	public int CurrentSadness { get; set; }


	public int CurrentInterest { get; set; }

	public StatusEffect.StatusType DefaultMood { get; private set; }

	/// <summary>
	/// Replaces CurrentStatusEffect with a new instance on every call, even when the type is
	/// unchanged.
	/// </summary>
	public void SetStatusEffect(StatusEffect.StatusType currentStatusEffect)
	{
		InstantiateStatusEffect(currentStatusEffect);
	}

	/// <summary>
	/// An unmatched type only logs an error and keeps the previous effect, which is null during
	/// construction. Each status constructor reads the localization singleton, so that singleton
	/// must exist first.
	/// </summary>
	private void InstantiateStatusEffect(StatusEffect.StatusType currentStatusEffect)
	{
		switch (currentStatusEffect)
		{
			case StatusEffect.StatusType.Anger:
				CurrentStatusEffect = new Anger();
				break;
			case StatusEffect.StatusType.Fear:
				CurrentStatusEffect = new Fear();
				break;
			case StatusEffect.StatusType.Interest:
				CurrentStatusEffect = new Interest();
				break;
			case StatusEffect.StatusType.Neutral:
				CurrentStatusEffect = new Neutral();
				break;
			case StatusEffect.StatusType.Offended:
				CurrentStatusEffect = new Offended();
				break;
			case StatusEffect.StatusType.Sadness:
				CurrentStatusEffect = new Sadness();
				break;
			case StatusEffect.StatusType.Suspicion:
				CurrentStatusEffect = new SuspicionStatus();
				break;
			case StatusEffect.StatusType.Happiness:
				CurrentStatusEffect = new Happiness();
				break;
			default:
				Debug.LogError("There is no behavior for: " + currentStatusEffect);
				break;
		}
	}

	/// <summary>
	/// An unmatched type leaves MyPersonality unchanged without any log. The level scales defenses,
	/// so an Alpha at level 2 gets Befriend 4 and Intimidate 8.
	/// </summary>
	private void InstantiatePersonality(Personality.PersonalityType myPersonality, int level)
	{
		switch (myPersonality)
		{
			case Personality.PersonalityType.Alpha:
				MyPersonality = new Alpha(level);
				break;
			case Personality.PersonalityType.Beta:
				MyPersonality = new Beta(level);
				break;
			case Personality.PersonalityType.Delta:
				MyPersonality = new Delta(level);
				break;
			case Personality.PersonalityType.Lambda:
				MyPersonality = new Lambda(level);
				break;
			case Personality.PersonalityType.Omega:
				MyPersonality = new Omega(level);
				break;
			case Personality.PersonalityType.SuperAlpha:
				MyPersonality = new SuperAlpha(level);
				break;
			case Personality.PersonalityType.SuperBeta:
				MyPersonality = new SuperBeta(level);
				break;
			case Personality.PersonalityType.SuperOmega:
				MyPersonality = new SuperOmega(level);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Keeps DefaultMood and CurrentStatusEffect in step; later SetStatusEffect calls change only
	/// the current effect.
	/// </summary>
	public void SetDefaultMood(StatusEffect.StatusType mood)
	{ 
		DefaultMood = mood;
		SetStatusEffect (mood);
	}
}
