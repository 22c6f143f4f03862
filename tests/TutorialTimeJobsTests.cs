// Job tests J15 (tutorials and Loke's comments) and J16 (time control), played from the main menu as a player would.
using UnityEngine;
using Example;
using Xunit;
using static Example.Game;

namespace Loke.Tests
{
	public class TutorialTimeJobsTests
	{
		/// <summary>
		/// Expected texts come from the tutorial dictionary, so they follow the loaded language.
		/// </summary>
		static string Tutorial(string key) => Hands.Loc(key, LocalizationController.SelectDictionary.Tutorial);

		[Fact]
		public void TutorialsShowOnceAtTheirMomentAndLokeCommentsWhenWalkingIntoTheTrigger()
		{
			World.Play(5f);
			var tutorial = TutorialController.Instance;
			Assert.Contains(Tutorial("holdToMove"), Screen());

			// Loke's comment: the trigger at 27 along the motel shows it; walking back through it does not
			string comment = AssetDatabase.Get<GeneralLocalizedText>("LokeCommentMotel").GetText();
			Sprint(1f, 1f);
			Assert.Contains(comment, Screen());
			Assert.True(tutorial.MovementTutorialComplete);
			Wait(5f);
			// Walking back through the trigger must not show the comment a second time.
			Move(-1f, 2f);
			Assert.DoesNotContain(comment, Screen());
			// hold to move has gone and the movement buttons have faded out
			Assert.DoesNotContain(Tutorial("holdToMove"), Screen());
			Assert.Equal(0f, ((CanvasGroup)tutorial.Get("movementButtons")).alpha);

			// Over the bridge into room 1: the first hotspot's clue shows the clue tutorial, the second's does not
			Sprint(-1f, 0.8f);
			Move(1f, 2f);
			Click("Interact");
			Wait(1f);
			Move(1f, 0.5f);
			Move(-1f, 0.5f);
			Assert.True(Click("Interact"));
			Wait(1f);
			Assert.Contains(Tutorial("clueFound"), Screen());
			// The clue tutorial stays up for less than the 5 seconds since it appeared.
			Wait(4f);
			Assert.DoesNotContain(Tutorial("clueFound"), Screen());
			Move(-1f, 0.5f);
			Assert.True(Click("Interact"));
			Wait(1f);
			Assert.DoesNotContain(Tutorial("clueFound"), Screen());

			// The first encounter: its goal freezes the game and waits for a tap
			Move(-1f, 1.7f);
			Click("Interact");
			Wait(3f);
			Assert.True(GameController.Instance.EncounterInProgress);
			Wait(3f);
			Assert.Contains(Tutorial("encounterGoal"), Screen());
			// While the goal waits for a tap, a comment is in progress.
			Assert.True(SpeechCanvas.Instance.commentInProgress);
			Tap();
			Wait(1f);
			Assert.DoesNotContain(Tutorial("encounterGoal"), Screen());
			Assert.False(SpeechCanvas.Instance.commentInProgress);
		}

		[Fact]
		public void TimeButtonsSpeedUpSlowDownStopAndResetTime()
		{
			World.Play(5f);
			var player = PlayerController.Instance.player;
			var time = TimeController.Instance;

			Click("Fast forward");
			// fixedDeltaTime scales with timeScale (0.02 × 2 = 0.04), so physics keeps 50 steps
			// per real second.
			Assert.Equal((2f, 0.04f, TimeController.TimeStates.FAST), (Time.timeScale, Time.fixedDeltaTime, time.CurrentTimeState));
			Move(1f, 1f);
			// 6 units in one real second at double speed is 3 units per game second. Slow motion
			// then adds 0.5 × 3 = 1.5, giving 7.5.
			Assert.Equal(6f, player.DistanceAlongSpline, 1);

			Click("Slow motion");
			Assert.Equal((0.5f, 0.01f), (Time.timeScale, Time.fixedDeltaTime));
			Move(1f, 1f);
			Assert.Equal(7.5f, player.DistanceAlongSpline, 1);

			// Stop takes effect after its short delay; then walking gets nowhere
			Click("Stop time");
			// Stop acts only after a short delay, so the previous scale holds until then.
			Assert.Equal(0.5f, Time.timeScale);
			Wait(0.2f);
			Assert.Equal((0f, TimeController.TimeStates.PAUSED), (Time.timeScale, time.CurrentTimeState));
			float stopped = player.DistanceAlongSpline;
			Move(1f, 1f);
			// With timeScale 0 the distance must not change at all.
			Assert.Equal(stopped, player.DistanceAlongSpline);

			Click("Normal speed");
			Wait(0.2f);
			Assert.Equal((1f, 0.02f, TimeController.TimeStates.NORMAL), (Time.timeScale, Time.fixedDeltaTime, time.CurrentTimeState));
		}
	}
}
