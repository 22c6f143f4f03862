// Rule tests of the NPC and agent AI and of suspicion: the brain's queue and branches, the routine choices,
// waiting, walking along splines and across bridges, suspicion amounts and the ravens shown.
using System.Collections.Generic;
using System.Linq;
using AI;
using UnityEngine;
using Xunit;

namespace Loke.Tests
{
	public class AgentRulesTests
	{
		// A routine whose commands each call one game event.
		static Routine Calls(params GameEvent[] events)
		{
			var routine = ScriptableObject.CreateInstance<Routine>();
			routine.Commands = events.Select(e =>
			{
				var call = ScriptableObject.CreateInstance<CallEvent>();
				call.GameEvent = e;
				return (Command)call;
			}).ToList();
			return routine;
		}

		// Runs the brain (as an instance, the way NPCs get theirs) for some turns and returns the events its commands called.
		static List<GameEvent> Run(int turns, params Branch[] branches)
		{
			var called = new List<GameEvent>();
			// Only these four events are recorded; a routine calling any other would not show up.
			foreach (var e in new[] { GameEvent.OpenDoor, GameEvent.Search, GameEvent.LiftUnlocked, GameEvent.LevelWin })
				EventController.Subscribe(e, args => called.Add(e));
			var brain = ScriptableObject.CreateInstance<Brain>();
			brain.Branches = branches.ToList();
			brain = Object.Instantiate(brain);
			brain.Initialize(new Agent(null));
			// Each Execute runs one command, so the number of turns is the number of commands run.
			for (int turn = 0; turn < turns; turn++)
				brain.Execute(0.1f);
			return called;
		}

		// A command that cannot start.
		class Fails : Command
		{
			public override bool Initialize(Agent agent) => false;
			public override ReturnCode Execute(float deltaTime) => ReturnCode.Finished;
		}

		// The brain queues its branch's routine, runs the commands one at a time in order, and when the queue is empty
		// goes on to the next branch, back to the first after the last; a command that fails to start is dropped.
		[Fact]
		public void TheBrainRunsItsQueueAndCyclesItsBranches()
		{
			World.Empty();
			// Seven turns: branch 1's two commands, branch 2's one, both again, then branch 1's
			// first a third time.
			var called = Run(7, Calls(GameEvent.OpenDoor, GameEvent.Search), Calls(GameEvent.LiftUnlocked));
			Assert.Equal(new[] { GameEvent.OpenDoor, GameEvent.Search, GameEvent.LiftUnlocked, GameEvent.OpenDoor, GameEvent.Search,
				GameEvent.LiftUnlocked, GameEvent.OpenDoor }, called);
			var failsLast = Calls(GameEvent.LevelWin);
			failsLast.Commands.Add(ScriptableObject.CreateInstance<Fails>());
			// The failing command uses up the second turn and calls nothing, so 4 turns give 3
			// events.
			Assert.Equal(new[] { GameEvent.LevelWin, GameEvent.Search, GameEvent.LevelWin }, Run(4, failsLast, Calls(GameEvent.Search)));
		}

		// A sequence routine gives its routines in turn, starting again after the last.
		[Fact]
		public void ASequenceRoutineTakesItsRoutinesInTurn()
		{
			World.Empty();
			var sequence = ScriptableObject.CreateInstance<SequenceRoutine>();
			sequence.Routines = new List<Routine> { Calls(GameEvent.OpenDoor), Calls(GameEvent.Search), Calls(GameEvent.LevelWin) };
			// The fourth and fifth turns wrap back to the first and second routines.
			Assert.Equal(new[] { GameEvent.OpenDoor, GameEvent.Search, GameEvent.LevelWin, GameEvent.OpenDoor, GameEvent.Search },
				Run(5, sequence));
		}

		// A random routine rolls 0..1 and takes the first routine whose chance is above the roll, else the last one.
		[Theory]
		[InlineData(new[] { 0f, 0f }, new[] { 2 })]
		[InlineData(new[] { 0.5f, 2f }, new[] { 0, 1 })]
		public void ARandomRoutineChoosesByChance(float[] chances, int[] chosen)
		{
			World.Empty();
			var random = ScriptableObject.CreateInstance<RandomRoutine>();
			random.Routines = new List<Routine> { Calls(), Calls(), Calls() };
			// One chance fewer than routines, the last being the fallback. With 0 and 0 no roll is
			// below either, so only the last is taken; with 0.5 and 2 a roll under 0.5 takes the
			// first, any other the second, and the third never comes.
			random.RoutinesChance = chances.ToList();
			// 200 draws make it near certain that every reachable routine appears.
			var seen = Enumerable.Range(0, 200).Select(_ => random.Routines.IndexOf(random.GetRoutine())).Distinct().OrderBy(i => i);
			Assert.Equal(chosen, seen);
		}

		// A boolean branch takes its true branch when its statement holds: the agent's hunt watches when it is on the
		// player's spline within 3 units of the player, and follows otherwise.
		[Theory]
		[InlineData(true, 3f, true)]
		[InlineData(true, 3.5f, false)]
		[InlineData(false, 0f, false)]
		public void ABooleanBranchChoosesByItsStatement(bool playerSpline, float offset, bool watches)
		{
			World.PlayWithNpcs();
			var npc = World.Npc("Lounge");
			Player.Instance.DistanceAlongSpline = 10f;
			// Off the player's spline it follows even at the player's own distance.
			npc.Spline = playerSpline ? Player.Instance.CurrentSpline : npc.MyRoom.Spline;
			// An offset of exactly 3 still counts as within 3 units; 3.5 does not.
			npc.DistanceAlongSpline = 10f + offset;
			var hunt = Object.Instantiate(AssetDatabase.Get<BooleanBranch>("AgentHunt"));
			hunt.CreateNewInstance();
			hunt.Initialize(npc.Agent);
			var routine = hunt.GetRoutine();
			Assert.Same(watches ? hunt.trueBranch : hunt.falseBranch, routine);
			Assert.IsType(watches ? typeof(Wait) : typeof(GoToPlayer), routine.Commands[0]);
		}

		// A wait lasts a random time between its minimum and maximum, counted again each time it starts; it is over in
		// the first frame past the time.
		[Fact]
		public void AWaitLastsItsDuration()
		{
			World.Empty();
			var wait = Object.Instantiate(AssetDatabase.Get<Wait>("AgentWait"));
			Assert.True(wait.DurationMin < wait.DurationMax);
			for (int start = 0; start < 3; start++)
				Assert.InRange(Frames(wait, 0.01f) * 0.01f, wait.DurationMin, wait.DurationMax + 0.011f);
			wait.DurationMin = wait.DurationMax = 1f;
			// 1 second in 0.25 frames: the fourth frame reaches exactly 1, and the fifth is past
			// it.
			Assert.Equal(5, Frames(wait, 0.25f));
			// The same count again, since starting anew resets the time.
			Assert.Equal(5, Frames(wait, 0.25f));
		}

		// Frames of dt the command takes from its start to finishing.
		static int Frames(Command command, float dt)
		{
			// Only used with a wait, which starts without an agent.
			Assert.True(command.Initialize(null));
			for (int frame = 1; frame <= 1000; frame++)
				if (command.Execute(dt) == ReturnCode.Finished)
					return frame;
			// -1 when it never finishes within 1000 frames, which fails the callers' checks.
			return -1;
		}

		// Going to the player from a room: the NPC walks at its speed along the room's spline to the bridge, crosses it to
		// the player's spline and area, and stops within its interaction range of the player.
		[Fact]
		public void GoingToThePlayerWalksAndCrossesABridge()
		{
			World.PlayWithNpcs();
			var npc = World.Npc("Room 1");
			var player = Player.Instance;
			Assert.NotSame(player.CurrentSpline, npc.Spline);
			var go = Object.Instantiate(AssetDatabase.Get<GoToPlayer>("AgentGoToPlayer"));
			Assert.True(go.Initialize(npc.Agent));
			// 60 frames a second; the loops allow a minute of game time.
			const float dt = 1f / 60f;
			var splines = new List<BezierSpline> { npc.Spline };
			ReturnCode code = ReturnCode.InProgress;
			for (int frame = 0; frame < 60 * 60 && code == ReturnCode.InProgress; frame++)
			{
				var (spline, distance) = (npc.Spline, npc.DistanceAlongSpline);
				code = go.Execute(dt);
				// On the same spline a frame moves at most speed × dt, plus 1e-4 for float error;
				// a change of spline is a jump and is only recorded.
				if (npc.Spline == spline)
					Assert.True(Mathf.Abs(npc.DistanceAlongSpline - distance) <= npc.MovementSpeed * dt + 1e-4f);
				else
					splines.Add(npc.Spline);
			}
			Assert.Equal(ReturnCode.Finished, code);
			Assert.Equal(3, splines.Count); // the room's, the bridge's way across, the player's
			Assert.Same(player.CurrentSpline, npc.Spline);
			Assert.Same(player.CurrentArea, npc.CurrentArea);
			Assert.Contains(npc, player.CurrentArea.CurrentNPCs);
			Assert.True(Mathf.Abs(npc.DistanceAlongSpline - player.DistanceAlongSpline) < npc.InteractionRange);
			Assert.False(npc.IsWalking);

			// and a plain GoToSpline takes it back across the bridge to the room's spline
			var back = ScriptableObject.CreateInstance<GoToSpline>();
			Assert.True(back.Initialize(npc.Agent));
			back.SetTarget(npc.MyRoom.Spline, 1f);
			code = ReturnCode.InProgress;
			for (int frame = 0; frame < 60 * 60 && code == ReturnCode.InProgress; frame++)
				code = back.Execute(dt);
			Assert.Equal(ReturnCode.Finished, code);
			Assert.Same(npc.MyRoom.Spline, npc.Spline);
			// It stops within interaction range of that point, not exactly on it.
			Assert.True(Mathf.Abs(npc.DistanceAlongSpline - 1f) < npc.InteractionRange);
			var elsewhere = new Area(); // an area built bare takes NPCs in too
			npc.ChangeArea(elsewhere);
			Assert.Contains(npc, elsewhere.CurrentNPCs);
		}

		// Losing an encounter, fleeing one and opening a door raise suspicion by 20, 10 and 5 (or by the override values
		// when toggled); the share of the level's ravens shown follows the raven curve of the suspicion out of 100.
		[Theory]
		[InlineData(GameEvent.EncounterLoss, false, 20f)]
		[InlineData(GameEvent.EscapeEncounter, false, 10f)]
		[InlineData(GameEvent.OpenDoor, false, 5f)]
		[InlineData(GameEvent.EncounterLoss, true, 30f)]
		[InlineData(GameEvent.EscapeEncounter, true, 15f)]
		[InlineData(GameEvent.OpenDoor, true, 7f)]
		public void SuspicionRisesAndRavensShow(GameEvent happening, bool overridden, float amount)
		{
			World.PlayWithNpcs();
			var controller = SuspicionController.Instance;
			controller.ToggleToEnable = overridden;
			(controller.LoseEncounterValue, controller.FleeingEncounterValue, controller.OpenDoorValue) = (30f, 15f, 7f);
			float suspicion = -1f;
			EventController.Subscribe(GameEvent.SuspicionChanged, args => suspicion = ((SuspicionChanged_Args)args).suspicion);
			var ravens = Host.Roots().Where(r => r.GetComponent<Crow>() != null).ToArray();
			// The level has ten ravens, none shown before any suspicion.
			Assert.Equal(10, ravens.Length);
			Assert.DoesNotContain(ravens, r => r.activeSelf);
			for (int time = 1; time <= 3; time++)
			{
				EventController.TriggerEvent(happening, new EncounterEnd_Args());
				// The amounts add up, e.g. an overridden loss gives 30, 60, 90.
				Assert.Equal(time * amount, suspicion, 3);
				int shown = Mathf.CeilToInt(ravens.Length * controller.ravenCurve.Evaluate(suspicion / 100f));
				Assert.Equal(shown, ravens.Count(r => r.activeSelf));
				// Even the smallest amount, 5, must show at least one raven.
				Assert.NotEqual(0, shown);
			}
		}
	}
}
