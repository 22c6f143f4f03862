// A player's hands and eyes in an encounter, for the job tests: the encounter under way, the buttons pressed, the
// turns played and the texts read.
using System.Linq;
using Xunit;
using Act = PlayerStats.ActionType;
using Dict = LocalizationController.SelectDictionary;
using static Example.Game;

namespace Loke.Tests
{
	static class Hands
	{
		public static Encounter Last => Game.Instance.CurrentEncounter;
		/// <summary>
		/// Current is null once no encounter is in progress, while Last keeps the finished
		/// encounter for checks.
		/// </summary>
		public static Encounter Current => Game.Instance.EncounterIsInProgress ? Last : null;
		public static bool Walking => TouchPanelController.Instance.gameObject.activeSelf && !EncounterPanelController.Instance.gameObject.activeSelf;

		/// <summary>
		/// Inactive images are included so a hidden bar is still found; First throws when no image
		/// has the name.
		/// </summary>
		public static float Bar(string name) => EncounterPanelController.Instance.GetComponentsInChildren<UnityEngine.UI.Image>(true).First(i => i.name == name).fillAmount;
		public static string Loc(string key, Dict dictionary) => LocalizationController.Instance.GetDictionaryText(key, dictionary);

		// Clicks the button; if it is not there, tries again up to retries times, 0.25 s apart.
		public static void Press(string label, int retries = 8)
		{
			bool clicked = Click(label);
			// The wait sits in the loop step, so the first retry comes at once and each retry, the
			// last included, is followed by 0.25 s.
			for (int i = 0; i < retries && !clicked; i++, Wait(0.25f))
				clicked = Click(label);
			Assert.True(clicked, "no clickable button: " + label + "\n" + Screen());
		}

		// Steps closer (move -1 deeper, or 1 back) until interacting starts an encounter.
		public static void TalkTo(NPC npc, float way = -1f)
		{
			// Twenty steps of 0.5 s at most; each step either interacts or moves 0.3.
			for (int step = 0; step < 20 && Current == null; step++)
			{
				if (!Click("Interact"))
					Move(way, 0.3f);
				Wait(0.5f);
			}
			// Same, not just non-null: an encounter with another NPC fails.
			Assert.Same(npc, Current?.TheNPC);
		}

		// One turn: the type's panel opens and shows its action, whose click is performed; returns what showed until the
		// panels are back or the encounter is over.
		public static string Turn(Act type)
		{
			// Each type's button carries the localized lower-case type name, e.g. Befriend under
			// the key "befriend".
			Press(Loc(type.ToString().ToLowerInvariant(), Dict.Action));
			Wait(1f);
			var action = Player.Instance.MyPlayerStats.EncounterActions.First(a => a.ActionType == type);
			foreach (string line in Last.GetEncounterActionText(action).Prepend(action.getDisplayname()))
				Assert.Contains(line, Screen());
			foreach (var other in new[] { Act.Befriend, Act.Intimidate, Act.Reason, Act.Trick }.Where(t => t != type))
				Assert.DoesNotContain(Loc(other.ToString().ToLowerInvariant(), Dict.Action), Screen()); // folded
			Press(action.getDisplayname());
			string seen = "";
			// Reads at least four times, one second, even if the dialogue has not started yet,
			// then goes on while it lasts, up to 60 reads, 15 seconds.
			for (int i = 0; i < 60 && (i < 4 || EncounterPanelController.Instance.dialogueInProgress); i++, Wait(0.25f))
				seen += Screen();
			Wait(0.5f);
			return seen + Screen();
		}

		// Waits up to seconds for the text to show.
		public static bool Shows(string text, float seconds = 6f)
		{
			// Checks every 0.25 s: 24 checks for six seconds.
			for (float t = 0f; t < seconds; t += 0.25f, Wait(0.25f))
				if (Screen().Contains(text))
					return true;
			return false;
		}
	}
}
