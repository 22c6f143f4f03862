// Jobs J12 (level end: the lift, the level-up screen, the in-between scene, the next level) and J13 (game over: the panel
// fades in; continue restarts from the save, main menu starts afresh), played from the start.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Example;
using static Example.Game;
using Dict = LocalizationController.SelectDictionary;

namespace Loke.Tests
{
	public class LevelEndJobsTests
	{
		/// <summary>
		/// The touch panel is up only while the player can walk freely. Encounters, the win panel
		/// and the game-over panel hide it, as the asserts below show.
		/// </summary>
		static bool Walking => TouchPanelController.Instance.gameObject.activeSelf;

		static void Press(string label) => Hands.Press(label, 0);

		[Fact]
		public void TheLiftEndsTheLevelThroughTheLevelUpScreenOrTheFadeAndTheInBetweenScene()
		{
			World.Play(5f);
			Move(1f, 4f); // to Room 2, whose Beta gives a lift when won
			Press("Interact");
			Wait(3f);
			Move(-1f, 2.5f);
			Press("Interact");
			string befriend = Hands.Loc("befriend", Dict.Action);
			string action = Player.Instance.MyPlayerStats.EncounterActions.First(a => a.ActionType == PlayerStats.ActionType.Befriend).getDisplayname();
			// The loop stops once points were earned and the player walks again. It is capped at
			// 200 rounds of about half a second, so a stuck encounter fails the next assert
			// instead of hanging the test.
			for (int i = 0; i < 200 && !(Player.Instance.MyPlayerStats.ExperiencePoints > 0 && Walking); i++)
			{
				if (Walking)
					Click("Interact"); // a lost Beta can be asked again
				else if (Click(befriend))
				{
					Wait(0.5f);
					Click(action);
				}
				else
					Tap(); // the encounter tutorial and the texts, the outro
				Wait(0.5f);
			}
			int points = Player.Instance.MyPlayerStats.ExperiencePoints;
			Assert.Equal(50, points);

			Move(1f, 2.2f);
			Press("Interact");
			Wait(3f);
			Sprint(1f, 1.1f);
			// Sprinting past the end of Outside stops at 36, where the car's interaction is
			// offered.
			Assert.StartsWith("scene=Motel state=Game level=1 gameLevel=0 area=Outside distance=36.00", State());
			Assert.Equal("Car", ((Image)TouchPanelController.Instance.Get("interactButtonImage")).sprite.name);
			Press("Interact");
			Wait(0.5f);

			var win = GameWinPanelController.Instance.gameObject;
			Assert.True(win.activeSelf);
			Assert.False(TouchPanelController.Instance.gameObject.activeSelf);
			var rows = win.GetComponentsInChildren<StatModifier>();
			var attributes = Player.Instance.MyPlayerStats.PlayerAttributes;
			Assert.Equal(attributes.Select(a => a.LinkedActionType.ToString()), rows.Select(r => ((Text)r.Get("statNameText")).text));
			var pointsLeft = (Text)LevelUpController.Instance.Get("pointsLeftText");
			Assert.Equal(points.ToString(), pointsLeft.text);
			int value = attributes[2].attributeValue;
			// "#3" is the third row, attributes[2]. Plus, plus, minus leaves it one above its
			// value: 50 points become 49 left.
			Assert.Null(Execute("click + #3"));
			Assert.Null(Execute("click + #3"));
			Assert.Null(Execute("click - #3"));
			// A minus on a row with no added points takes nothing back, so it leaves 49.
			Assert.Null(Execute("click - #1")); // nothing given to it: nothing taken back
			Assert.Equal((value + 1).ToString(), rows[2].statValueText.text);
			Assert.Equal(attributes[0].attributeValue.ToString(), rows[0].statValueText.text);
			Assert.Equal((points - 1).ToString(), pointsLeft.text);
			Assert.Contains((points - 1).ToString(), Screen().Split(System.Environment.NewLine));

			// The in-between scene shows its own menu only (and the debug canvas), none of the level's canvases
			string[] inBetween = new[] { "inBetween", "nextLevel", "settings", "encounterTest", "mainMenu" }.Select(key => Hands.Loc(key, Dict.Menu))
				.Concat(new[] { "Next level (debug)", "60 fps" }).ToArray();
			// Leaving the screen keeps the allocation: the attribute stays one higher and one
			// point is spent (asserted after the next level starts).
			Press("Next level");
			Wait(1f);
			Assert.StartsWith("scene=InBetween state=InBetween level=4 gameLevel=0", State());
			Assert.Equal(inBetween, Screen().Split(System.Environment.NewLine));
			Press("Drive on");
			Wait(4f);
			Assert.StartsWith("scene=Motel state=Game level=1 gameLevel=1 area=Outside distance=0.00", State());
			Assert.Equal(value + 1, Player.Instance.MyPlayerStats.PlayerAttributes[2].attributeValue);
			Assert.True(Walking);
			Assert.True(NotebookController.Instance.gameObject.activeInHierarchy);
			Assert.Equal(points - 1, Player.Instance.MyPlayerStats.ExperiencePoints);

			// Level 2 has no level-up screen: the lift's win fades to white, then the in-between scene and level 3.
			EventController.TriggerEvent(GameEvent.LiftUnlocked, null); // what winning its Beta does (played above)
			Sprint(1f, 2f);
			Press("Interact");
			Wait(1f);
			var fade = ((Image)FadeEffectController.Instance.Get("FadeImage")).color;
			Assert.Equal((1f, 1f, 1f), (fade.r, fade.g, fade.b));
			// One second into the fade to white, its alpha is roughly halfway.
			Assert.InRange(fade.a, 0.3f, 0.7f);
			Assert.False(win.activeSelf);
			Wait(1.5f);
			Assert.StartsWith("scene=InBetween state=InBetween level=4 gameLevel=1", State());
			Assert.Equal(inBetween, Screen().Split(System.Environment.NewLine));
			Press("Drive on");
			Wait(4f);
			Assert.StartsWith("scene=Motel state=Game level=1 gameLevel=2 area=Outside distance=0.00", State());
		}

		[Fact]
		public void GameOverFadesInThePanelWhoseButtonsRestartFromTheSaveOrGoToTheMenu()
		{
			World.Play(5f);
			Move(1f, 2f);
			Assert.True(TutorialController.Instance.MovementTutorialComplete);
			// The reference is kept so the checks can tell whether Continue keeps this stats
			// object and Main menu replaces it.
			var stats = GameController.CurrentGameState.playerStats;

			// What losing to an agent does at the end of its encounter (EncounterPanelController.EndEncounterUI).
			EventController.TriggerEvent(GameEvent.GameOver, null);
			Wait(0.5f);
			var over = GameOverPanelController.Instance.gameObject;
			var group = over.GetComponent<CanvasGroup>();
			Assert.True(over.activeSelf);
			Assert.False(TouchPanelController.Instance.gameObject.activeSelf);
			Assert.InRange(group.alpha, 0.3f, 0.7f);
			// While the panel is fading in, its Continue button does not take the click.
			Assert.False(Click("Continue")); // not while it fades in
			Wait(1f);
			Assert.Equal(1f, group.alpha);
			Assert.Contains(Hands.Loc("gameOver", Dict.Menu), Screen());

			Press("Continue");
			Wait(4f);
			Assert.StartsWith("scene=Motel state=Game level=1 gameLevel=0 area=Outside distance=0.00", State());
			Assert.False(over.activeSelf);
			Assert.True(TouchPanelController.Instance.gameObject.activeSelf);
			Assert.False(TutorialController.Instance.MovementTutorialComplete); // as saved when the level began
			Assert.Same(stats, GameController.CurrentGameState.playerStats);

			EventController.TriggerEvent(GameEvent.GameOver, null);
			// 1.5 s lets the fade finish before the button is pressed.
			Wait(1.5f);
			Press("Main menu");
			Wait(3f);
			Assert.StartsWith("scene=Menu state=Menu level=0", State());
			Assert.False(over.activeSelf);
			Assert.NotSame(stats, GameController.CurrentGameState.playerStats);
			Assert.Equal(0, GameController.CurrentGameState.playerStats.ExperiencePoints);
		}
	}
}
