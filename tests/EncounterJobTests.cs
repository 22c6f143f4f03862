// Job J8: an encounter with a procedural NPC, played from the start to an
// escape, a win and a loss.
using System.Linq;
using Xunit;
using Act = PlayerStats.ActionType;
using Dict = LocalizationController.SelectDictionary;
using static Example.Game;

namespace Loke.Tests
{
	public class EncounterJobTests
	{
		[Fact]
		public void AnEncounterEndsInAnEscapeAWinAndALoss()
		{
			World.Play(5f);
			Move(1f, 2f);
			Hands.Press("Interact");
			Wait(3f);
			Move(-1f, 2.5f);
			var alpha = World.Npc("Room 1");
			Hands.TalkTo(alpha);
			Wait(2.5f);
			Tap(); // the first encounter's tutorial
			Wait(1f);
			foreach (var type in new[] { "befriend", "intimidate", "reason", "trick" })
				Assert.Contains(Hands.Loc(type, Dict.Action), Screen());

			Hands.Press("Flee");
			Wait(1f);
			// Fleeing ends the encounter but does not close the NPC, so it can be talked to again.
			Assert.Null(Hands.Current);
			Assert.True(Hands.Walking);
			Assert.False(alpha.HasBeenInteractedWith);

			Hands.TalkTo(alpha);
			Wait(1f);
			// Counted before the fight, to find exactly one new action after the level-up.
			int actions = Player.Instance.MyPlayerStats.EncounterActions.Count;
			string seen = "";
			// Eight turns at most, so a fight that never ends fails instead of hanging.
			for (int turn = 0; turn < 8 && Hands.Current != null; turn++)
			{
				int trust = Hands.Current.Trust;
				seen += Hands.Turn(Act.Befriend); // always hits a level 1 Alpha
				// Once the fight is over Current is null and the rest is skipped; until then trust
				// must rise every turn and the bar shows trust out of 100, e.g. trust 40 fills
				// 0.4.
				Assert.True(Hands.Current == null || Hands.Current.Trust > trust && Hands.Bar("Trust bar") == Hands.Current.Trust / 100f);
			}
			Assert.Contains(Hands.Loc("Hit_80-100", Dict.EncounterFeedback), seen);
			Assert.Contains(Hands.Loc("Mood_Happiness", Dict.EncounterFeedback), seen); // the banner, and the status line
			Assert.Contains(Hands.Loc("status", Dict.Mood) + ": " + Hands.Loc("happy", Dict.Mood), seen);
			Assert.Contains(alpha.Agent.NpcController.EncounterOutroWinText.GetText() + "<br><size=75%>100 " + Hands.Loc("Win_Exp_Gain", Dict.EncounterFeedback), seen);
			var stats = Player.Instance.MyPlayerStats; // 100 XP: level 2, and the unlock order's next ability with its banner
			Assert.Equal((100, 2, actions + 1), (stats.ExperiencePoints, stats.Level, stats.EncounterActions.Count));
			Assert.True(Hands.Shows(Hands.Loc("LevelUp", Dict.EncounterFeedback) + "<br><size=75%>" + stats.EncounterActions.Last().getDisplayname()));
			Assert.True(Hands.Walking);
			Assert.True(alpha.HasBeenInteractedWith);

			// the lounge's level 3 Omega, befriended, misses every time: three misses lose, and it calls an agent
			Move(1f, 3f);
			Hands.Press("Interact");
			Wait(3f);
			Move(1f, 6f);
			Hands.Press("Interact");
			Wait(3f);
			Move(-1f, 1f);
			var omega = World.Npc("Lounge");
			// The loss should add exactly one NPC, the undercover agent.
			int npcs = LevelController.Instance.CurrentLevel.NPCs.Count;
			Hands.TalkTo(omega);
			Wait(1f);
			seen = "";
			for (int turn = 0; turn < 3; turn++)
			{
				seen += Hands.Turn(Act.Befriend);
				// The impatience bar shows impatience out of 100, as the trust bar does trust.
				Assert.True(Hands.Current == null || Hands.Bar("Impatience bar") == Hands.Current.Impatience / 100f);
			}
			Assert.Contains(Hands.Loc("Miss_0-20", Dict.EncounterFeedback), seen);
			Assert.Null(Hands.Current);
			Assert.Contains(omega.Agent.NpcController.EncounterOutroLossText.GetText(), seen);
			Assert.Equal(npcs + 1, LevelController.Instance.CurrentLevel.NPCs.Count);
			Assert.Equal(NPCType.Undercover, LevelController.Instance.CurrentLevel.NPCs.Last().MyType);
			// Whether the Omega is closed follows its own loss setting rather than a fixed rule.
			Assert.Equal(omega.DisableNPCAfterEncounterLoss, omega.HasBeenInteractedWith);
			Assert.True(Hands.Walking);
		}
	}
}
