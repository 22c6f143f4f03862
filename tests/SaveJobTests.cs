// Job test for saving and continuing (J14): a level start saves; Continue, shown only when a save exists, restores it
// in a new boot on the same save folder (as a new run of the program does).
using System.Linq;
using UnityEngine;
using Xunit;
using G = Example.Game;

namespace Loke.Tests
{
	public class SaveJobTests
	{
		static PlayerStats Stats => GameController.CurrentGameState.playerStats;
		static TutorialController Tutorial => TutorialController.Instance;

		// What the save holds: experience, level, unlocked abilities, in-between index and the six tutorial flags.
		static string Saved() => string.Join(" ", Stats.ExperiencePoints, Stats.Level, string.Join(",", Stats.EncounterActions.Select(a => a.EncounterOpt)),
			GameController.Instance.InbetweenIndex, Tutorial.MovementTutorialComplete, Tutorial.EncounterTutorialComplete, Tutorial.ClueTutorialComplete,
			Tutorial.EinhajerSpawnTutorialComplete, Tutorial.LevelUpTutorialComplete, Tutorial.KeyEncounterLoseTutorialComplete);

		[Fact]
		public void ContinueRestoresTheSavedGameInANewRun()
		{
			string saves = World.Boot();
			// Without a save, Continue is neither shown nor clickable.
			Assert.DoesNotContain("Fortsæt", G.Screen());
			Assert.False(G.Click("Continue"));
			World.Enter(1f);
			Assert.True(PlayerPrefs.HasKey("SaveData"));

			// Walk (the movement tutorial) to room 1's guest and talk until the encounter ends, won or lost.
			G.Move(1f, 2f);
			G.Click("Interact");
			G.Wait(1.5f);
			G.Move(-1f, 2.3f);
			G.Click("Interact");
			G.Wait(2f);
			G.Tap();
			// The loop is capped at 15 rounds so a stuck encounter fails the assert below instead
			// of hanging.
			for (int i = 0; i < 15 && GameController.Instance.EncounterInProgress; i++)
			{
				// The labels are clicked as shown in the boot language.
				G.Click("Bliv ven");
				G.Wait(0.5f);
				G.Click("Varm omfavnelse");
				G.Wait(4f);
				G.Tap();
				G.Wait(1f);
				G.Tap();
			}
			Assert.False(GameController.Instance.EncounterInProgress);

			// The next level's start saves what was reached.
			Assert.True(G.Click("Next level (debug)"));
			G.Wait(1f);
			Assert.True(G.Click("Drive on"));
			G.Wait(1f);
			string saved = Saved();
			// The first "True" is the movement flag, and the encounter flag follows it: both
			// tutorials were done.
			Assert.StartsWith("True True", saved.Substring(saved.IndexOf("True")));

			G.Boot(saves);
			// A new boot starts from fresh state, so what was reached returns only through
			// Continue.
			Assert.NotEqual(saved, Saved());
			Assert.Contains("Fortsæt", G.Screen());
			Assert.True(G.Click("Continue"));
			G.Wait(1f);
			Assert.StartsWith("scene=Motel state=Game level=1", G.State());
			Assert.Equal(saved, Saved());
			// The movement tutorial's prompt is not shown again.
			Assert.DoesNotContain("Hold for at gå", G.Screen());
		}
	}
}
