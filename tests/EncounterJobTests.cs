// Job J8 (issue 15, with issue 9's action elements): an encounter with a procedural NPC, played from the start to an
// escape, a win and a loss. Hands is shared by the key dialogue and agent job tests.
using System.Linq;
using Xunit;
using Act = PlayerStats.ActionType;
using Dict = LocalizationController.SelectDictionary;
using static Example.Game;

namespace Game.Tests
{
	static class Hands
	{
		// The game's Game class is hidden by this assembly's Game namespace.
		public static dynamic TheGame => typeof(Encounter).Assembly.GetType("Game").GetProperty("Instance").GetValue(null);
		public static Encounter Last => (Encounter)TheGame.CurrentEncounter;
		public static Encounter Current => TheGame.EncounterIsInProgress ? Last : null;
		public static bool Walking => TouchPanelController.Instance.gameObject.activeSelf && !EncounterPanelController.Instance.gameObject.activeSelf;

		public static void StartFirstLevel()
		{
			World.Boot();
			Wait(2f);
			Press("Play");
			Wait(3f);
			Press("Intro");
			Wait(5f);
		}

		public static float Bar(string name) => EncounterPanelController.Instance.GetComponentsInChildren<UnityEngine.UI.Image>(true).First(i => i.name == name).fillAmount;
		public static NPC Npc(string area) => LevelController.Instance.CurrentLevel.NPCs.First(n => n.CurrentArea.AreaName == area);
		public static string Loc(string key, Dict dictionary) => LocalizationController.Instance.GetDictionaryText(key, dictionary);
		// Clicks the button, waiting up to 2 s for it to be there.
		public static void Press(string label)
		{
			bool clicked = Click(label);
			for (int i = 0; i < 8 && !clicked; i++, Wait(0.25f))
				clicked = Click(label);
			Assert.True(clicked, "no clickable button: " + label);
		}

		// Steps closer (move -1 deeper, or 1 back) until interacting starts an encounter.
		public static void TalkTo(NPC npc, float way = -1f)
		{
			for (int step = 0; step < 20 && Current == null; step++)
			{
				if (!Click("Interact"))
					Move(way, 0.3f);
				Wait(0.5f);
			}
			Assert.Same(npc, Current?.TheNPC);
		}

		// One turn: the type's panel opens and shows its action, whose click is performed; returns what showed until the
		// panels are back or the encounter is over.
		public static string Turn(Act type)
		{
			Press(Loc(type.ToString().ToLowerInvariant(), Dict.Action));
			Wait(1f);
			var action = Player.Instance.MyPlayerStats.EncounterActions.First(a => a.ActionType == type);
			foreach (string line in Last.GetEncounterActionText(action).Prepend(action.getDisplayname()))
				Assert.Contains(line, Screen());
			foreach (var other in new[] { Act.Befriend, Act.Intimidate, Act.Reason, Act.Trick }.Where(t => t != type))
				Assert.DoesNotContain(Loc(other.ToString().ToLowerInvariant(), Dict.Action), Screen()); // folded
			Press(action.getDisplayname());
			string seen = "";
			for (int i = 0; i < 60 && (i < 4 || EncounterPanelController.Instance.dialogueInProgress); i++, Wait(0.25f))
				seen += Screen();
			Wait(0.5f);
			return seen + Screen();
		}

		// Waits up to seconds for the text to show.
		public static bool Shows(string text, float seconds = 6f)
		{
			for (float t = 0f; t < seconds; t += 0.25f, Wait(0.25f))
				if (Screen().Contains(text))
					return true;
			return false;
		}
	}

	public class EncounterJobTests
	{
		[Fact]
		public void AnEncounterEndsInAnEscapeAWinAndALoss()
		{
			Hands.StartFirstLevel();
			Move(1f, 2f);
			Hands.Press("Interact");
			Wait(3f);
			Move(-1f, 2.5f);
			var alpha = Hands.Npc("Room 1");
			Hands.TalkTo(alpha);
			Wait(2.5f);
			Tap(); // the first encounter's tutorial
			Wait(1f);
			foreach (var type in new[] { "befriend", "intimidate", "reason", "trick" })
				Assert.Contains(Hands.Loc(type, Dict.Action), Screen());

			Hands.Press("Flee");
			Wait(1f);
			Assert.Null(Hands.Current);
			Assert.True(Hands.Walking);
			Assert.False(alpha.HasBeenInteractedWith);

			Hands.TalkTo(alpha);
			Wait(1f);
			int actions = Player.Instance.MyPlayerStats.EncounterActions.Count;
			string seen = "";
			for (int turn = 0; turn < 8 && Hands.Current != null; turn++)
			{
				int trust = Hands.Current.Trust;
				seen += Hands.Turn(Act.Befriend); // always hits a level 1 Alpha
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
			var omega = Hands.Npc("Lounge");
			int npcs = LevelController.Instance.CurrentLevel.NPCs.Count;
			Hands.TalkTo(omega);
			Wait(1f);
			seen = "";
			for (int turn = 0; turn < 3; turn++)
			{
				seen += Hands.Turn(Act.Befriend);
				Assert.True(Hands.Current == null || Hands.Bar("Impatience bar") == Hands.Current.Impatience / 100f);
			}
			Assert.Contains(Hands.Loc("Miss_0-20", Dict.EncounterFeedback), seen);
			Assert.Null(Hands.Current);
			Assert.Contains(omega.Agent.NpcController.EncounterOutroLossText.GetText(), seen);
			Assert.Equal(npcs + 1, LevelController.Instance.CurrentLevel.NPCs.Count);
			Assert.Equal(NPCType.Undercover, LevelController.Instance.CurrentLevel.NPCs.Last().MyType);
			Assert.Equal(omega.DisableNPCAfterEncounterLoss, omega.HasBeenInteractedWith);
			Assert.True(Hands.Walking);
		}
	}
}
