// Rule tests for the level: spline distance, points and directions; bridge lookup; pathfinding between rooms;
// clue types spread over a room's hotspots; level stepping over the level pack and containers; level-up point bounds.
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Loke.Tests
{
	public class LevelRulesTests
	{
		static readonly Vector3 Origin = new Vector3(10f, 0f, 5f);

		// A spline object as a scene holds it: control points set before it wakes (Awake bakes the path).
		static BezierSpline Spline(Vector3 at, params Vector3[] points)
		{
			var go = new GameObject("Spline");
			// The object stays inactive until the points, modes and bridge lists are set, because
			// Awake bakes the path from them.
			go.SetActive(false);
			go.transform.position = at;
			var spline = go.AddComponent<BezierSpline>();
			spline.points = points;
			// There is one mode per curve joint: 10 points (3 curves) give 10 / 3 + 1 = 4 modes.
			spline.Set("modes", new BezierControlPointMode[points.Length / 3 + 1]);
			spline.bridgePointIndices = new List<int>();
			spline.bridges = new List<SplineBridge>();
			go.SetActive(true);
			return spline;
		}

		// A straight spline along x, curves of 3 units each, whose control points make it slow at the start of each curve
		// and fast at its end: a distance along it is a length, not a share of the bezier parameter.
		static BezierSpline Straight(int curves, Vector3 at = default)
		{
			// Curve 0 has x = 0, 0.2, 0.4, 3. Its handles bunch near the start, so the bezier
			// parameter moves slowly there and fast at the end, while the length is still 3.
			return Spline(at, Enumerable.Range(0, curves * 3 + 1).Select(i => new Vector3(i - i % 3 + 0.2f * (i % 3), 0f, 0f)).ToArray());
		}

		// A quarter circle of radius 5 around (5, 0, 0) as one bezier curve: from the origin heading +z to (5, 0, 5) heading +x.
		static BezierSpline Arc()
		{
			// 2.76 is about 0.552 of the radius 5, the usual handle length for a cubic quarter
			// circle. 2.24 is 5 − 2.76.
			return Spline(Vector3.zero, Vector3.zero, new Vector3(0f, 0f, 2.76f), new Vector3(2.24f, 0f, 5f), new Vector3(5f, 0f, 5f));
		}

		static void Near(Vector3 expected, Vector3 actual, float tolerance)
		{
			Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + " got " + actual);
		}

		[Theory]
		[InlineData(-2f, 0f)]
		[InlineData(0f, 0f)]
		[InlineData(1.55f, 1.55f)]
		[InlineData(30f, 9f)]
		public void PointAtDistanceWalksTheSplineInWorldSpaceAndStopsAtItsEnds(float distance, float x)
		{
			World.Empty();
			var spline = Straight(3, Origin);
			float total = spline.GetTotalDistance();
			// The lower bound lets an approximated length fall a little short of 9.
			Assert.InRange(total, 8.75f, 9.001f);
			// -2 clamps to the start and 30 to the end. 1.55 must land at x 1.55, which a share of
			// the parameter would not give.
			Near(Origin + new Vector3(Mathf.Min(x, total), 0f, 0f), spline.GetPointAtDistance(distance), 0.01f);
			// Index 2 ends the second curve, 2 × 3 = 6 along.
			Assert.InRange(spline.GetDistanceAtIndex(2), 5.75f, 6.001f);
		}

		[Fact]
		public void DistanceAlongACurveIsArcLength()
		{
			World.Empty();
			var spline = Arc();
			float total = spline.GetTotalDistance();
			// The arc is a quarter of 2π·5 ≈ 7.85. Below that, the tolerance is wider for a
			// sampled length.
			Assert.InRange(total, Mathf.PI * 2.5f - 0.25f, Mathf.PI * 2.5f + 0.02f);
			Assert.Equal(total, spline.GetDistanceAtIndex(1));
			var center = new Vector3(5f, 0f, 0f);
			for (float d = 0f; d + 0.5f <= total; d += 0.5f)
			{
				Vector3 a = spline.GetPointAtDistance(d), b = spline.GetPointAtDistance(d + 0.5f);
				// A 0.5 arc on radius 5 has a chord of about 0.4997, so every step staying between
				// 0.48 and 0.5 means the steps are even in length.
				Assert.InRange(Vector3.Distance(a, b), 0.48f, 0.5f);
				Assert.InRange(Vector3.Distance(a, center), 4.97f, 5.03f);
			}
		}

		[Theory]
		[InlineData(0f, 0f, 1f)]
		[InlineData(0.5f, 0.7071f, 0.7071f)]
		[InlineData(1f, 1f, 0f)]
		public void DirectionAtDistanceIsTheTangentAtEndsAndBetween(float fraction, float x, float z)
		{
			World.Empty();
			var spline = Arc();
			spline.transform.position = Origin;
			// Halfway along the arc the heading is 45°, so (0.7071, 0, 0.7071). The straight
			// spline heads +x everywhere.
			Near(new Vector3(x, 0f, z), spline.GetDirectionAtDistance(fraction * spline.GetTotalDistance()), 0.06f);
			Near(new Vector3(1f, 0f, 0f), Straight(2, Origin).GetDirectionAtDistance(fraction * 6f), 0.001f);
		}

		[Theory]
		[InlineData(2.2f, 0)]
		[InlineData(4.2f, -1)]
		[InlineData(9.3f, 1)]
		public void BridgeAtDistanceIsTheOneWhoseInteractionRangeHoldsIt(float distance, int expected)
		{
			World.Empty();
			var spline = Straight(4);
			// Bridges at bezier points 1 (d 3, range 1), 3 (d 9, range 0.5) and 2 (range 0: never offered).
			var bridges = new[] { new SplineBridge { InteractionDistance = 1f }, new SplineBridge { InteractionDistance = 0.5f }, new SplineBridge { InteractionDistance = 0f } };
			spline.bridgePointIndices.AddRange(new[] { 1, 3, 2 });
			spline.bridges.AddRange(bridges);
			// 2.2 is within 1 of d 3, giving bridge 0. 4.2 is 1.2 from d 3, and d 6 has range 0,
			// giving none. 9.3 is within 0.5 of d 9, giving bridge 1.
			Assert.Same(expected < 0 ? null : bridges[expected], spline.GetBridgeAtDistance(distance));
		}

		// Outside ↔ Room 1, Outside ↔ Room 2, Room 2 → Room 3 (one way), Room 3 ↔ Room 5; Room 4 is not connected.
		[Theory]
		[InlineData(0, 1, 0)]
		[InlineData(0, 2, 1)]
		[InlineData(0, 3, 1)]
		[InlineData(1, 3, 0)]
		[InlineData(3, 0, -1)]
		[InlineData(0, 0, -1)]
		[InlineData(0, 4, -1)]
		[InlineData(4, 0, -1)]
		public void PathfinderGivesTheFirstBridgeOnThePathBetweenTwoRooms(int from, int to, int expected)
		{
			World.Empty();
			var splines = new BezierSpline[6];
			for (int i = 0; i < splines.Length; i++)
			{
				splines[i] = Straight(1);
				new Area("Area " + i, new HotspotController[0], splines[i], i == 0 ? AreaType.Room : AreaType.Boards);
			}
			void Bridge(int a, int b) => splines[a].bridges.Add(new SplineBridge { ToSpline = splines[b] });
			Bridge(0, 1);
			Bridge(0, 2);
			Bridge(1, 0);
			Bridge(2, 0);
			Bridge(2, 3);
			Bridge(4, 0);
			Bridge(3, 5);
			Bridge(5, 3);
			var pathfinder = new GameObject("Pathfinder").AddComponent<Pathfinder>();
			pathfinder.DebugRun = false;
			pathfinder.CalculatePathsInNetwork(splines[0]);
			// From Outside to Room 3 the first step is Outside's bridge 1, to Room 2. The answer
			// is -1 for the same room, an unconnected room, or a way back blocked by the one-way
			// bridge (3 to 0).
			Assert.Equal(expected, pathfinder.GetNextBridgeIndex(splines[from], splines[to]));
		}

		// Each hotspot's own possible clue types, ';' between hotspots and ',' between types.
		[Theory]
		[InlineData("Name;Strength,Weakness;Pictorial;", NPCType.Procedural)]
		[InlineData("Name;Name;Weakness", NPCType.Procedural)]
		[InlineData("Name;Pictorial", NPCType.Key)]
		public void RoomSpreadsCluesSoEachHotspotHoldsOneOfItsOwnTypes(string spec, NPCType owner)
		{
			World.InLevel();
			var room = new GameObject("Room");
			// With RemoveEmptyEntries, an empty part (the trailing ';') is a hotspot with no
			// possible types, which must hold no clue.
			var types = spec.Split(';').Select(s => s.Split(',', System.StringSplitOptions.RemoveEmptyEntries)
				.Select(t => (Clue.ClueTypes)System.Enum.Parse(typeof(Clue.ClueTypes), t)).ToArray()).ToArray();
			var area = room.AddComponent<AreaController>();
			area.Spline = Straight(1);
			area.HotspotControllers = types.Select((own, i) =>
			{
				var spot = new GameObject("Hotspot " + i);
				spot.transform.SetParent(room.transform);
				return spot.AddComponent<HotspotController>().Set("possibleClueSpawns", own);
			}).ToArray();
			area.Initialize();
			var npc = new TestNpc(owner, Personality.PersonalityType.Alpha, area.Area);
			area.Area.SetOwner(npc);

			Assert.Equal(types.Length, area.Area.Hotspots.Length);
			for (int i = 0; i < types.Length; i++)
			{
				var hotspot = area.Area.Hotspots[i];
				Assert.Same(area.HotspotControllers[i].Hotspot, hotspot);
				// A Key owner's room holds no clues, and neither does a hotspot with no types.
				bool holds = owner != NPCType.Key && types[i].Length > 0;
				Assert.Equal(holds, hotspot.ContainsClue);
				if (holds)
				{
					Assert.Contains(hotspot.ContainedClue.Type, types[i]);
					Assert.Same(npc, hotspot.ContainedClue.ClueOwner);
					Assert.True(hotspot.IsInteractable);
				}
			}
		}

		// The clue types a room with one hotspot of these types leaves for other hotspots.
		static List<Clue.ClueTypes> TypesLeft(params Clue.ClueTypes[] own)
		{
			var area = new GameObject("Room").AddComponent<AreaController>();
			area.Spline = Straight(1);
			area.HotspotControllers = new[] { new GameObject("Hotspot").AddComponent<HotspotController>().Set("possibleClueSpawns", own) };
			area.Initialize();
			return (List<Clue.ClueTypes>)area.Get("types");
		}

		// A room's repeated clue types stand for types none of its hotspots offers, each as likely (while there are any).
		[Fact]
		public void RoomTakesTypesNoHotspotOffersForRepeatedOnes()
		{
			World.Empty();
			var left = new HashSet<Clue.ClueTypes>();
			// Substitution is random, so 40 rounds are united to collect the possible outcomes.
			for (int i = 0; i < 40; i++)
				left.UnionWith(TypesLeft(Clue.ClueTypes.Name, Clue.ClueTypes.Key, Clue.ClueTypes.Lift, Clue.ClueTypes.Pictorial, Clue.ClueTypes.Name));
			Assert.Contains(Clue.ClueTypes.Weakness, left);
			Assert.DoesNotContain(Clue.ClueTypes.None, left);
			Assert.Equal(6, TypesLeft(Clue.ClueTypes.Name, Clue.ClueTypes.Name, Clue.ClueTypes.Key, Clue.ClueTypes.Lift, Clue.ClueTypes.Pictorial,
				Clue.ClueTypes.Strength, Clue.ClueTypes.Weakness).Count); // all offered: the repeat stays
		}

		[Fact]
		public void NextAndPreviousLevelStepThroughThePackAndTheLevelContainers()
		{
			World.Boot();
			var game = GameController.Instance;
			// step, then the scene, level pack index and level container index that come (3 containers; pack: menu,
			// motel, credits, encounter test, in-between)
			var walk = new (bool next, string scene, int level, int container)[]
			{
				(true, "Motel", 1, 0), (true, "InBetween", 4, 0), (true, "Motel", 1, 1), (false, "Motel", 1, 0),
				(false, "Menu", 0, 0), (true, "Motel", 1, 0), (true, "InBetween", 4, 0), (true, "Motel", 1, 1),
				(true, "InBetween", 4, 1), (true, "Motel", 1, 2), (true, "InBetween", 4, 2), (true, "Credits", 2, 0),
			};
			// Pack index 4 is the in-between scene. The container index moves on only when the
			// in-between scene is left, and stepping back from the first container goes to the
			// menu.
			foreach (var step in walk)
			{
				if (step.next)
					game.NextLevel();
				else
					game.PreviousLevel();
				// 0.3 s gives the scene load time to finish.
				Example.Game.Wait(0.3f);
				var at = (SceneManager.GetActiveScene().name, game.LevelIndex, GameController.CurrentGameState.currentGameLevelIndex);
				Assert.Equal((step.scene, step.level, step.container), at);
			}
		}

		[Fact]
		public void LevelUpPointsStayWithinThePlayersPoints()
		{
			World.Boot();
			var game = GameController.Instance;
			new Player().SetPlayerStats(new PlayerStats(game.PlayerActionsUnlockOrder, game.ActionAdjustments));
			var levelUp = LevelUpController.Instance;
			levelUp.maxStatPoints = 3;
			levelUp.InitializeStatModifiers(null);
			var rows = ((GameObject)levelUp.Get("statArea")).GetComponentsInChildren<StatModifier>(true);
			var attributes = Player.Instance.MyPlayerStats.PlayerAttributes;
			Assert.Equal(attributes.Count, rows.Length);
			var pointsLeft = (UnityEngine.UI.Text)levelUp.Get("pointsLeftText");

			for (int i = 0; i < 5; i++)
				rows[0].AddPoint();
			rows[1].AddPoint();
			Assert.Equal((3, 0, "0"), (attributes[0].temporaryAttributeValueIncrease, attributes[1].temporaryAttributeValueIncrease, pointsLeft.text));
			Assert.False(levelUp.CanAddPoint());

			// Removing from a row that was given nothing changes nothing.
			rows[1].RemovePoint();
			Assert.Equal((3, 0), (levelUp.currentStatPointsAllocated, attributes[1].temporaryAttributeValueIncrease));
			for (int i = 0; i < 5; i++)
				rows[0].RemovePoint();
			Assert.Equal((0, 0, "3"), (levelUp.currentStatPointsAllocated, attributes[0].temporaryAttributeValueIncrease, pointsLeft.text));
			Assert.False(levelUp.CanRemovePoint());
			// Adding and removing move only the temporary increase. The base value is untouched.
			Assert.Equal(3, attributes[0].attributeValue);
		}
	}
}
