// Job J10: losing to an NPC that calls the Einherjar spawns an agent that follows Loke across a bridge and forces
// an encounter; beating it removes it, losing to it ends the game; losses, escapes and opened doors raise suspicion, and
// the share of ravens shown follows the raven curve.
using System.Linq;
using UnityEngine;
using Xunit;
using Act = PlayerStats.ActionType;
using Example;
using static Example.Game;

namespace Loke.Tests
{
	public class AgentJobTests
	{
		static SuspicionController Suspicion => SuspicionController.Instance;
		/// <summary>
		/// The total as the controller holds it in its suspicionData field.
		/// </summary>
		static float Points => ((Suspicion)Suspicion.Get("suspicionData")).currentSuspicionPoints;

		static void RavensFollowTheCurve(float points)
		{
			Assert.Equal(points, Points);
			var ravens = Host.Roots().Where(r => r.GetComponent<Crow>() != null).ToArray();
			// E.g. 10 ravens at a curve value of 0.25 give ceil(2.5) = 3 shown.
			int shown = Mathf.CeilToInt(ravens.Length * Suspicion.ravenCurve.Evaluate(points / 100f));
			// Each checkpoint must show some ravens but not all, so the middle of the curve is
			// what gets checked.
			Assert.InRange(shown, 1, ravens.Length - 1);
			Assert.Equal(shown, ravens.Count(r => r.activeSelf));
		}

		static NPC LoseTo(NPC npc)
		{
			// The loss adds one NPC, the agent, which comes last in the level's list.
			int npcs = LevelController.Instance.CurrentLevel.NPCs.Count;
			Hands.TalkTo(npc, 1f);
			Wait(1f);
			for (int turn = 0; turn < 3; turn++)
				Hands.Turn(Act.Befriend); // the lounge's level 3 Omega is never befriended
			Assert.Equal(npcs + 1, LevelController.Instance.CurrentLevel.NPCs.Count);
			return LevelController.Instance.CurrentLevel.NPCs.Last();
		}

		[Fact]
		public void AnAgentHuntsLokeAndSuspicionShowsRavens()
		{
			World.Play(5f);
			bool gameOver = false;
			EventController.Subscribe(GameEvent.GameOver, a => gameOver = true);
			Move(1f, 8f);
			Hands.Press("Interact");
			Wait(3f);
			Move(-1f, 3.2f); // to the lounge's far end, to face the way out while talking
			var omega = World.Npc("Lounge");
			Hands.TalkTo(omega, 1f);
			Wait(2.5f);
			Tap(); // the first encounter's tutorial
			Hands.Press("Flee");
			Wait(1f);
			// Fleeing adds 10.
			RavensFollowTheCurve(10f);

			var agent = LoseTo(omega);
			// Losing adds 20: 10 + 20 = 30.
			RavensFollowTheCurve(30f);
			Assert.Equal(NPCType.Undercover, agent.MyType);
			Assert.Equal(Player.Instance.CurrentArea, agent.CurrentArea);
			var player = Player.Instance; // the agent appears 4 behind Loke (who faces the way out) and waits there
			// Compared to two decimals; the clamp keeps the spawn inside the room when Loke stands
			// near an end.
			Assert.Equal(Mathf.Clamp(player.DistanceAlongSpline + (player.IsPlayerFlipped ? 4f : -4f), 0f, GameLevelScene.RoomLength), agent.DistanceAlongSpline, 2);
			Assert.NotNull(agent.Agent.NpcController.GetComponentInChildren<AgentEffect>());
			Assert.Contains(AkSoundEngine.PostedEvents, e => e.eventId == World.SoundId(SoundBank.Event.Einherjer_appear));

			// Loke runs out of the lounge; the agent, done waiting, follows along the lounge, over the bridge and outside
			Sprint(1f, 0.8f);
			Hands.Press("Interact");
			Assert.Equal("Lounge", agent.CurrentArea.AreaName);
			// Waits at most 40 × 0.25 = 10 seconds for the agent to start the encounter.
			for (int i = 0; i < 40 && Hands.Current == null; i++)
				Wait(0.25f);
			Assert.Equal("Outside", agent.CurrentArea.AreaName);
			Assert.Same(agent, Hands.Current.TheNPC);
			// An agent's encounter cannot be fled.
			Assert.False(Hands.Current.TheNPC.EscapableEncounter);

			for (int turn = 0; turn < 8 && Hands.Current != null; turn++)
				Hands.Turn(Act.Befriend); // a level 1 agent is always befriended
			Wait(3f);
			Assert.True(agent.Agent.NpcController == null); // destroyed
			Assert.False(gameOver);

			EventController.TriggerEvent(GameEvent.OpenDoor, null);
			// A door adds 5: 30 + 5 = 35.
			RavensFollowTheCurve(35f);
			// With the override on, a loss adds 25: 35 + 25 = 60.
			Suspicion.ToggleToEnable = true;
			Suspicion.LoseEncounterValue = 25f;
			Move(1f, 0.6f);
			Hands.Press("Interact");
			Wait(3f);
			Move(-1f, 3.2f);
			var second = LoseTo(omega);
			RavensFollowTheCurve(60f);
			for (int i = 0; i < 40 && Hands.Current == null; i++)
				Wait(0.25f);
			Assert.Same(second, Hands.Current.TheNPC);
			for (int turn = 0; turn < 3; turn++)
				Hands.Turn(Act.Intimidate); // a level 4 agent is never intimidated
			Wait(1f);
			Assert.True(gameOver);
			Assert.True(GameOverPanelController.Instance.gameObject.activeInHierarchy);
		}
	}
}
