// Rule tests of an encounter with an NPC: hit, trust and impatience per action type and mood, mood changes,
// win, loss, the undercover agent's loss, experience and the ability unlock order.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Act = PlayerStats.ActionType;
using Mood = StatusEffect.StatusType;
using Outcome = EncounterOutcome.OutcomeType;

namespace Loke.Tests
{
	public class EncounterRulesTests
	{
		/// <summary>
		/// Maps each mood to the NPCStats property holding its points, read and written by
		/// reflection, so each name must match the property exactly as spelled. Neutral has no
		/// entry, and Get or Set with it throws.
		/// </summary>
		static readonly Dictionary<Mood, string> Points = new Dictionary<Mood, string>
		{
			[Mood.Anger] = "CurrentAnger", [Mood.Fear] = "CurrentFear", [Mood.Happiness] = "CurrentHapiness", [Mood.Interest] = "CurrentInterest",
			[Mood.Offended] = "CurrentOffended", [Mood.Sadness] = "CurrentSadness", [Mood.Suspicion] = "CurrentSuspicion",
		};

		/// <summary>
		/// A name that matches no property makes GetProperty return null and the call throw.
		/// </summary>
		static int Get(NPCStats s, Mood m) => (int)typeof(NPCStats).GetProperty(Points[m]).GetValue(s);
		static void Set(NPCStats s, Mood m, int v) => typeof(NPCStats).GetProperty(Points[m]).SetValue(s, v);

		static PlayerStats Stats => Player.Instance.MyPlayerStats;

		// An encounter with the NPC of the area, out of reach of a win or loss, and the player's action of the type.
		static (Encounter, NPC, EncounterAction) Meet(string area, Act type)
		{
			World.PlayWithNpcs();
			var npc = World.Npc(area);
			var e = World.Talk(npc);
			// Set far past any gain, so no single turn can end the encounter.
			e.RequiredTrust = e.RequiredPatience = 100000;
			return (e, npc, Stats.EncounterActions.First(a => a.ActionType == type));
		}

		static void Defences(NPC npc, float value)
		{
			var p = npc.Stats.MyPersonality;
			// All four are set, so every action type meets the same defence.
			p.BefriendDefense = p.IntimidateDefense = p.ReasonDefense = p.TrickDefense = value;
		}

		// Misses (the defences are out of reach) until the encounter ends.
		static void Lose(Encounter e)
		{
			Defences(e.TheNPC, 100);
			// Twenty turns at most, so an encounter that never ends fails the assert instead of
			// looping forever.
			for (int turn = 0; turn < 20 && !e.normalBattleEnded; turn++)
				e.PerformEncounterAction(Stats.EncounterActions.First(a => a.ActionType == Act.Intimidate));
			Assert.True(e.normalBattleEnded);
			Assert.False(e.encounterWin);
		}

		// Hits (no defence) until the encounter is won, then ends it as the encounter panel does.
		static void Win(NPC npc)
		{
			var e = World.Talk(npc);
			Defences(npc, 0);
			for (int turn = 0; turn < 20 && !e.normalBattleEnded; turn++)
				e.PerformEncounterAction(Stats.EncounterActions[0]);
			Assert.True(e.encounterWin);
			// Nothing runs the panel here, so the end check that applies the win is called by
			// hand.
			e.CheckForNormalBattleEnd();
		}

		// Per action type and NPC mood: the factor on the NPC's defence in the hit roll, on the trust gain and on the impatience gain.
		[Theory]
		[InlineData(Act.Befriend, Mood.Happiness, 0.8f, 1.2f, 1f)]
		[InlineData(Act.Befriend, Mood.Interest, 1f, 1f, 1f)]
		[InlineData(Act.Befriend, Mood.Neutral, 1.2f, 1f, 1.2f)]
		[InlineData(Act.Intimidate, Mood.Fear, 0.8f, 1.2f, 1f)]
		[InlineData(Act.Intimidate, Mood.Happiness, 1.2f, 1f, 1.2f)]
		[InlineData(Act.Intimidate, Mood.Neutral, 1f, 1f, 1f)]
		[InlineData(Act.Reason, Mood.Happiness, 0.8f, 1.2f, 1f)]
		[InlineData(Act.Reason, Mood.Sadness, 1f, 1f, 1f)]
		[InlineData(Act.Reason, Mood.Neutral, 1.2f, 1f, 1.2f)]
		[InlineData(Act.Trick, Mood.Happiness, 0.8f, 1.2f, 1f)]
		[InlineData(Act.Trick, Mood.Suspicion, 1.2f, 1f, 1.2f)]
		[InlineData(Act.Trick, Mood.Neutral, 1f, 1f, 1f)]
		public void HitTrustAndImpatienceDependOnTypeAndMood(Act type, Mood mood, float defence, float trust, float impatience)
		{
			var (e, npc, action) = Meet("Room 1", type);
			// A defence of 50 keeps the products whole: 50 × 0.8 = 40, 50 × 1.2 = 60.
			Defences(npc, 50);
			// The roll adds -3..6 to attribute + hit modifier - defence × factor: at 3 it always hits, at -7 never
			foreach (int margin in new[] { 3, -7 })
			{
				// Set before every action, since the action may change the mood and with it the
				// factor.
				npc.Stats.SetStatusEffect(mood);
				// The attribute is indexed by the action type's number, so the attributes must
				// follow the ActionType order. E.g. factor 0.8, margin 3: attribute + modifier -
				// 40 = 3. The lowest roll of -3 then gives 0, still a hit; at -7 the highest roll
				// of 6 gives -1, a miss.
				Stats.PlayerAttributes[(int)type].attributeValue = Mathf.RoundToInt(50 * defence) + margin - action.HitModifier;
				e.PerformEncounterAction(action);
				Assert.Equal(margin > 0, e.AttackHit);
			}

			npc.Stats.SetStatusEffect(mood);
			Stats.PlayerAttributes[(int)type].attributeValue = 3;
			// E.g. a damage of 5 at factor 1.2: (3 + 5) × 1.2 = 9.6, which rounds to 10.
			Assert.Equal(Mathf.RoundToInt((3 + action.AttackDamage) * trust), e.ComputeTrustGain(action));

			// Impatience grows by the NPC's level + the action's modifier + 1..4, times the factor
			int low = npc.NPC_Level + action.ImpatienceModifier + 1;
			var gains = new HashSet<int>();
			// Both ends of 1..4 turn up in 100 rolls unless a 3-in-4 chance fails 100 times
			// running.
			for (int roll = 0; roll < 100; roll++)
			{
				int before = e.Impatience;
				e.ComputeImpatienceGain(action);
				gains.Add(e.Impatience - before);
			}
			// E.g. level 1 and modifier 0 give low = 2; at factor 1.2 the gains run from
			// round(2.4) = 2 to round(6) = 6.
			Assert.Equal((Mathf.RoundToInt(low * impatience), Mathf.RoundToInt((low + 3) * impatience)), (gains.Min(), gains.Max()));
		}

		// The roll adds -3..6: one short of always hitting some roll misses, one past never hitting some roll hits.
		[Fact]
		public void TheHitRollRangesFromMinus3To6()
		{
			var (e, npc, action) = Meet("Room 1", Act.Intimidate);
			Defences(npc, 50);
			// At margin 2 the roll of -3 gives -1, a miss; at -6 the roll of 6 gives 0, a hit.
			// Both outcomes must appear.
			foreach (int margin in new[] { 2, -6 })
			{
				Stats.Intimidate = 50 + margin - action.HitModifier;
				var hits = new HashSet<bool>();
				// Stops as soon as both a hit and a miss are seen.
				for (int roll = 0; roll < 300 && hits.Count < 2; roll++)
				{
					npc.Stats.SetStatusEffect(Mood.Neutral);
					e.PerformEncounterAction(action);
					hits.Add(e.AttackHit);
				}
				Assert.Equal(2, hits.Count);
			}
		}

		// A mood reaching 100 points becomes the NPC's mood and starts again at 0; the other moods above 50 drop to 50.
		[Theory]
		[InlineData(Mood.Anger)]
		[InlineData(Mood.Fear)]
		[InlineData(Mood.Happiness)]
		[InlineData(Mood.Interest)]
		[InlineData(Mood.Offended)]
		[InlineData(Mood.Sadness)]
		[InlineData(Mood.Suspicion)]
		public void MoodChangesAtHundredPoints(Mood mood)
		{
			var (e, npc, action) = Meet("Room 1", Act.Befriend);
			foreach (var m in Points.Keys)
				Set(npc.Stats, m, m == mood ? 100 : m == Mood.Sadness ? 20 : 51);
			e.CheckForStatusEffectChange(action);
			Assert.Equal(mood, npc.Stats.CurrentStatusEffect.MyStatus);
			foreach (var m in Points.Keys)
				Assert.Equal(m == mood ? 0 : m == Mood.Sadness ? 20 : 50, Get(npc.Stats, m));
		}

		// Below 100 nothing changes; of two full moods the first in the game's order wins and the other drops to 75;
		// moods at 50 or less keep their points.
		[Fact]
		public void MoodThresholdAndKnockOn()
		{
			var (e, npc, action) = Meet("Room 1", Act.Befriend);
			var s = npc.Stats;
			// One point short of the threshold.
			s.CurrentHapiness = s.CurrentFear = 99;
			e.CheckForStatusEffectChange(action);
			Assert.Equal(Mood.Neutral, s.CurrentStatusEffect.MyStatus);
			Assert.Equal((99, 99), (s.CurrentHapiness, s.CurrentFear));

			s.CurrentHapiness = 100;
			// Suspicion is full too but comes after happiness in the order, so it drops to 75.
			// Interest at exactly 50 stays, and fear at 99 drops to 50.
			s.CurrentSuspicion = 150;
			s.CurrentInterest = 50;
			e.CheckForStatusEffectChange(action);
			Assert.Equal(Mood.Happiness, s.CurrentStatusEffect.MyStatus);
			Assert.Equal((0, 50, 75, 50), (s.CurrentHapiness, s.CurrentFear, s.CurrentSuspicion, s.CurrentInterest));
		}

		// The hit that brings trust to the required trust wins: the NPC's outcomes apply and it cannot be talked to again.
		[Fact]
		public void WinAtRequiredTrust()
		{
			var (e, npc, action) = Meet("Room 2", Act.Befriend);
			Defences(npc, 0);
			int gain = e.ComputeTrustGain(action);
			// Two gains: the first hit falls short, and the second reaches the target exactly.
			e.RequiredTrust = 2 * gain;
			for (int turn = 1; turn <= 2; turn++)
			{
				npc.Stats.CurrentHapiness = 0; // no mood change on the way, so each hit gains the same
				e.PerformEncounterAction(action);
				Assert.True(e.AttackHit);
				Assert.Equal(turn * gain, e.Trust);
				Assert.Equal(turn == 2, e.normalBattleEnded);
				Assert.Equal(turn == 2, e.encounterWin);
			}
			Assert.Equal(npc.SuccessfulOutcomes, e.Outcomes);
			Assert.Contains(Outcome.Lift, e.Outcomes);
			Assert.True(npc.HasBeenInteractedWith);
		}

		// The miss that brings impatience to the required patience loses; one that stays short of it does not.
		[Fact]
		public void LossAtRequiredPatience()
		{
			var (e, npc, action) = Meet("Room 2", Act.Intimidate);
			Defences(npc, 100);
			int low = npc.NPC_Level + action.ImpatienceModifier + 1; // a neutral NPC's gain: low..low+3
			// One beyond the greatest gain of low + 3, so this miss cannot reach it.
			e.RequiredPatience = e.Impatience + low + 4;
			e.PerformEncounterAction(action);
			Assert.False(e.AttackHit);
			Assert.False(e.normalBattleEnded);
			bool exactly = false;
			for (int roll = 0; roll < 100 && !exactly; roll++) // until a roll of the least gain lands right on it
			{
				// The previous pass ended the encounter; the flag is cleared to play on.
				e.normalBattleEnded = false;
				// Every gain from low to low + 3 reaches this target, but only the least lands
				// exactly on it, about one roll in four. That shows reaching it loses and not only
				// passing it.
				e.RequiredPatience = e.Impatience + low;
				e.PerformEncounterAction(action);
				Assert.True(e.normalBattleEnded);
				exactly = e.Impatience == e.RequiredPatience;
			}
			Assert.True(exactly);
			Assert.False(e.encounterWin);
			Assert.Equal(new[] { Outcome.Loss }, e.Outcomes);
		}

		// On a loss the NPC's settings decide whether an agent spawns and whether it can be talked to again.
		[Theory]
		[InlineData("Room 1", true)]
		[InlineData("Room 2", false)]
		public void ALossSpawnsAnAgentAndClosesTheNpcAsSet(string area, bool spawnsAgentAndCloses)
		{
			World.PlayWithNpcs();
			var npc = World.Npc(area);
			var e = World.Talk(npc);
			Lose(e);
			Assert.Equal(new[] { Outcome.Loss }, e.Outcomes);
			Assert.Equal(spawnsAgentAndCloses, npc.HasBeenInteractedWith);
			// The level starts with four NPCs; the agent makes five.
			Assert.Equal(4 + (spawnsAgentAndCloses ? 1 : 0), World.Npcs.Count);
		}

		// The agent spawned by a loss is undercover: losing to it is an Einherjar loss, and it spawns no further agent.
		[Fact]
		public void LosingToAnUndercoverAgentIsAnEinherjarLoss()
		{
			World.PlayWithNpcs();
			Lose(World.Talk(World.Npc("Room 1")));
			var agent = World.Npcs.Last();
			Assert.Equal(NPCType.Undercover, agent.MyType);

			var e = World.Talk(agent);
			Lose(e);
			Assert.Equal(new[] { Outcome.EinherjerLose }, e.Outcomes);
			// Still five: no second agent.
			Assert.Equal(5, World.Npcs.Count);
		}

		// Each win adds the NPC's experience; at 100 XP per level the player levels up and gets the next ability of the
		// unlock order, until all are unlocked.
		[Fact]
		public void ExperienceLevelsUpAndUnlocksAbilitiesInOrder()
		{
			World.PlayWithNpcs();
			var order = AssetDatabase.Get<AbilityUnlockOrder>("AbilityUnlockOrder");
			NPC lift = World.Npc("Room 2"), lounge = World.Npc("Lounge");
			Assert.Equal((50, 30), (lift.ExperienceGain, lounge.ExperienceGain));
			Assert.Equal(order.Options.Take(order.NumberInitial), Stats.EncounterActions.Select(a => a.EncounterOpt));
			int xp = 0, level = 1;
			// XP runs 50, 100 (level 2), 130, 180, 210 (level 3), then +50 a win up to 610 (level
			// 7). Every gain is under 100, so one win lifts at most one level.
			foreach (var npc in new[] { lift, lift, lounge, lift, lounge }.Concat(Enumerable.Repeat(lift, 8)))
			{
				Win(npc);
				xp += npc.ExperienceGain;
				if (xp >= 100 * level)
					level++;
				Assert.Equal((xp, level), (Stats.ExperiencePoints, Stats.Level));
				// Capped at the length of the unlock order.
				int unlocked = Mathf.Min(order.Options.Length, order.NumberInitial + level - 1);
				Assert.Equal(order.Options.Take(unlocked), Stats.EncounterActions.Select(a => a.EncounterOpt));
			}
			Assert.Equal(7, level);
		}
	}
}
