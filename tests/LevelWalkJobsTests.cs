// Job tests J5 (a level is built) and J6 (the player walks it; the interact button shows the nearest interactable's kind),
// played from the main menu with a player's commands.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Example;
using G = Example.Game;

namespace Loke.Tests
{
	/// <summary>
	/// Each test starts from World.Play and reads the player back through PlayerController and
	/// TouchPanelController, so the walking figures below hold only for the level that World.Play
	/// builds.
	/// </summary>
	public class LevelWalkJobsTests
	{
		/// <summary>
		/// Rounded to two places so that asserts can compare exact values such as 6 or 1.5 despite
		/// float drift in the walked distance.
		/// </summary>
		static double Distance => System.Math.Round(PlayerController.Instance.player.DistanceAlongSpline, 2);
		static string Area => PlayerController.Instance.player.CurrentArea.AreaName;
		/// <summary>
		/// Gives "hidden" unless the stored interactButton is a GameObject that is active;
		/// otherwise it gives the name of the button image's sprite, which the tests expect to be
		/// "Bridge", "Hotspot" or "NPC".
		/// </summary>
		static string ButtonKind => TouchPanelController.Instance.Get("interactButton") is GameObject b && b.activeSelf
			? ((UnityEngine.UI.Image)TouchPanelController.Instance.Get("interactButtonImage")).sprite.name : "hidden";

		[Fact]
		public void LevelIsBuiltWithBridgedRoomsCluesNpcsPathsAndASave()
		{
			// World.Play returns the save folder, which is read at the end of this block to find
			// PlayerPrefs.json.
			string saves = World.Play();
			var level = LevelController.Instance.CurrentLevel;
			Assert.Equal(new[] { "Outside", "Room 1", "Room 2", "Room 3", "Lounge" }, level.Areas.Select(a => a.AreaName));
			Assert.Equal(new[] { "Room 1", "Room 2", "Room 3" }, level.RoomAreas.Select(a => a.AreaName));
			var outer = level.Areas[0].Spline;
			// Outside's bridges lead to the other areas in area order, and Single fails unless
			// each of those areas has exactly one bridge, the one back to Outside.
			Assert.Equal(level.Areas.Skip(1).Select(a => a.Spline), outer.bridges.Select(b => b.ToSpline));
			Assert.All(level.Areas.Skip(1), a => Assert.Same(outer, a.Spline.bridges.Single().ToSpline));
			// Room 3 is Outside's third bridge (index 2). From Room 1 the path to Room 2 starts
			// with index 0, its only bridge, back to Outside.
			Assert.Equal(2, Pathfinder.Instance.GetNextBridgeIndex(outer, level.Areas[3].Spline));
			Assert.Equal(0, Pathfinder.Instance.GetNextBridgeIndex(level.Areas[1].Spline, level.Areas[2].Spline));
			Assert.Contains("\"SaveData\"", File.ReadAllText(Path.Combine(saves, "PlayerPrefs.json")));
			Assert.Empty(level.NPCs); // NPCs come one second later

			// Just past the one second after which NPCs appear.
			G.Wait(1.1f);
			Assert.Equal(new[] { "Alpha", "Beta", "Delta", "Omega" }, level.NPCs.Select(n => n.Stats.MyPersonality.MyPersonality.ToString()));
			Assert.All(level.NPCs, n => Assert.False(string.IsNullOrEmpty(n.Name)));
			Assert.Equal("Fenris", level.Areas[3].Owner.Name);
			var room1 = level.Areas[1];
			Assert.Equal(new[] { Clue.ClueTypes.Name, Clue.ClueTypes.Pictorial, Clue.ClueTypes.Strength, Clue.ClueTypes.Weakness },
				room1.Hotspots.Select(h => h.ContainedClue.Type));
			Assert.All(room1.Hotspots, h => Assert.Same(room1.Owner, h.ContainedClue.ClueOwner));
			Assert.NotNull(Object.FindObjectOfType<CarController>().CarData);
		}

		[Fact]
		public void PlayerWalksSprintsCrossesBridgesAndStopsInEncounters()
		{
			World.PlayWithNpcs();
			var camera = Camera.main.transform;
			Vector3 before = camera.position;
			G.Move(1f, 2f);
			// Walking covers 3 units a second: 2 s from 0 gives 6. A sprint second covers 30
			// units, 3 to 33, and the next stops at the spline's end, 36.
			Assert.Equal(6, Distance);
			Assert.True(camera.position.x > before.x + 3f); // the camera follows
			Assert.Equal("Bridge", ButtonKind);
			G.Move(-1f, 1f);
			Assert.Equal((3.0, "hidden"), (Distance, ButtonKind));
			G.Sprint(1f, 1f);
			Assert.Equal(33, Distance);
			G.Sprint(1f, 1f);
			Assert.Equal(36, Distance); // stops at the end
			// 1.3 s of sprinting back from 36 would cover 39 units, so the start, 0, stops it.
			G.Sprint(-1f, 1.3f);
			Assert.Equal(0, Distance);
			G.Move(1f, 2f);
			Assert.False(PlayerController.Instance.camera.IsMirrored);

			Assert.True(G.Click("Interact"));
			G.Wait(3f);
			Assert.Equal(("Room 1", 0.0), (Area, Distance));
			Assert.True(PlayerController.Instance.camera.IsMirrored);
			G.Move(-1f, 0.5f); // mirrored: -1 walks deeper
			// 0.5 s at 3 units a second gives 1.5. The next 0.25 s gives 2.25, and 1.75 s more
			// reaches 7.5. Walking 2.5 s the other way then returns to 0.
			Assert.Equal((1.5, "Hotspot"), (Distance, ButtonKind));
			G.Move(-1f, 0.25f);
			Assert.Equal("hidden", ButtonKind); // between the desk and the wardrobe
			G.Move(-1f, 1.75f);
			Assert.Equal((7.5, "NPC"), (Distance, ButtonKind));
			G.Move(1f, 2.5f);
			Assert.Equal((0.0, "Bridge"), (Distance, ButtonKind));
			Assert.True(G.Click("Interact"));
			G.Wait(3f);
			// Leaving the room puts the player back at distance 6, the spot from which the room
			// was entered.
			Assert.Equal(("Outside", 6.0), (Area, Distance));

			Assert.True(G.Click("Interact"));
			G.Wait(3f);
			// From Room 1's entry, 2.5 s at 3 units a second reaches 7.5, where the NPC was found
			// above.
			G.Move(-1f, 2.5f);
			Assert.True(G.Click("Interact")); // the NPC: an encounter, and its tutorial freezes
			G.Wait(2.5f);
			Assert.DoesNotContain("trust=-", G.State()); // in an encounter
			Assert.True(Game.Instance.TutorialMessageInProgress);
			double at = Distance;
			G.Move(1f, 1f);
			// The movement input is ignored while the encounter and its tutorial hold the player.
			Assert.Equal(at, Distance);
		}
	}
}
