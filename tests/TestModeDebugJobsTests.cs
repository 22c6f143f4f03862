// Job tests J18 (encounter test mode) and J19 (debug button and small utilities), played from the main menu.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Example.Game;

namespace Loke.Tests
{
	public class TestModeDebugJobsTests
	{
		[Fact]
		public void EncounterTestStartsAnEncounterWithTheChosenStatsPersonalityAndLevel()
		{
			World.Play(5f);
			Click("Next level (debug)");
			Wait(3f);
			Assert.True(Click("Encounter test"));
			Wait(3f);
			Assert.Equal("EncounterTest", SceneManager.GetActiveScene().name);
			Assert.True(UIController.Instance.TESTING_MODE);
			var test = EncounterTest.Instance;
			Assert.True(test.gameObject.activeInHierarchy);
			Assert.False(TouchPanelController.Instance.gameObject.activeSelf);

			// The player types the attribute values, picks the personality and the level (which stops at 0)
			Assert.Equal("10", test.befriendValueText.text);
			// The typed command is expected to return null.
			Assert.Null(Execute("type Befriend 14"));
			Assert.True(Type("intimidate", "3"));
			Assert.True(Type("reason", "5"));
			Assert.True(Type("trick", "7"));
			Assert.Equal("14", test.befriendValueText.text);
			Click("SuperBeta");
			// The level stops at 0, so three presses down reach 0 from any start up to 3; three
			// presses up then give exactly 3.
			for (int i = 0; i < 3; i++)
				Click("-");
			Assert.Equal("0", test.levelText.text);
			for (int i = 0; i < 3; i++)
				Click("+");
			Assert.Equal("3", test.levelText.text);
			Click("Start encounter");
			Wait(3f);

			Assert.True(GameController.Instance.EncounterInProgress);
			Assert.False(test.gameObject.activeSelf);
			var stats = PlayerController.Instance.player.MyPlayerStats;
			Assert.Equal((14, 3, 5, 7), (stats.Befriend, stats.Intimidate, stats.Reason, stats.Trick));
			var npc = LevelController.Instance.CurrentLevel.NPCs.First(n => n.MyType == NPCType.Procedural);
			Assert.Equal(Personality.PersonalityType.SuperBeta, npc.Stats.MyPersonality.MyPersonality);
			// At level 3 a SuperBeta NPC's befriend defense is 3 × 4 = 12.
			Assert.Equal(3 * 4, npc.Stats.MyPersonality.BefriendDefense);

			// It plays as any encounter: an action moves trust or impatience
			Tap();
			Wait(1f);
			Click("Action panel(Clone)");
			Wait(0.5f);
			Assert.True(Click("Action(Clone)"));
			Wait(5f);
			// This checks only that trust and impatience are no longer both 0.
			Assert.DoesNotContain("trust=0/100 impatience=0/100", State());
		}

		[Fact]
		public void DebugButtonAdvancesTheLevelAndUtilitiesShowFramesBubblesAndCameraCopies()
		{
			World.Play(5f);
			Move(1f, 1f);
			Assert.Contains("60 fps", Screen());

			// Every NPC's speech bubble turns its face from the camera (its text reads toward it)
			var camera = Camera.main.transform;
			var bubbles = Object.FindObjectsOfType<SpeechBubbleController>();
			Assert.NotEmpty(bubbles);
			foreach (var bubble in bubbles)
				Assert.Equal(1f, Vector3.Dot(bubble.transform.forward, (bubble.transform.position - camera.position).normalized), 3);

			// The UI camera copies the main camera, on its own depth and layer
			var ui = camera.GetComponentsInChildren<Camera>().Last();
			// 256 is 1 << 8, a mask of a single layer.
			Assert.Equal((Camera.main.fieldOfView, camera.position, 1f, 256), (ui.fieldOfView, ui.transform.position, ui.depth, ui.cullingMask));

			// The first press goes to the InBetween scene, and the second to level 1 with
			// gameLevel 1.
			Assert.True(Click("Next level (debug)"));
			Wait(3f);
			Assert.Equal("InBetween", SceneManager.GetActiveScene().name);
			Assert.True(Click("Next level (debug)"));
			Wait(3f);
			Assert.StartsWith("scene=Motel state=Game level=1 gameLevel=1", State());
		}
	}
}
