// Job test J20 (sound): what the game asks of the sound engine while a player walks into a room and talks to its NPC,
// read from the engine's log lines (they name the sound bank's members).
using System.Linq;
using UnityEngine;
using Xunit;
using static Example.Game;

namespace Loke.Tests
{
	public class SoundJobTests
	{
		[Fact]
		public void MusicVoicesAndFootstepsReachTheSoundEngineAndMutingStopsAll()
		{
			// The log records console output only while it is open; the using restores the console
			// when the test ends.
			using var log = new Log();
			World.Boot();
			Assert.Contains("FimbulSoundbank", AkSoundEngine.Banks.Keys);
			World.Enter(4f);
			Assert.Contains("Wwise: SetState Music = IntroTheme", log.ToString());

			// Footsteps on the motel's boards, then over the bridge on the room's floor
			Move(1f, 2f);
			Assert.Contains("Wwise: SetSwitch Footsteps = Planks on Player", log.ToString());
			Assert.Contains("Wwise: PostEvent LokeWalking on Player", log.ToString());
			Click("Interact");
			Wait(1f);
			Move(1f, 0.5f);
			Move(-1f, 2.7f);
			// The switch is set many times while walking, so only the last Player line shows the
			// surface under the player now.
			Assert.Equal("Wwise: SetSwitch Footsteps = OutsideSnow on Player", log.Lines("Footsteps").Last(line => line.EndsWith(" on Player")));

			// Talking to the NPC: encounter music and the NPC's voice by gender; Loke's voice per attack
			Click("Interact");
			Wait(3f);
			Assert.Equal("Wwise: SetState Music = NPCEncounter", log.Lines("SetState Music").Last());
			Assert.Matches("NPCVoice = (Femalenpc|MaleNPC) on Audio", log.ToString());
			Tap();
			Wait(1f);
			// At most 200 rounds of 0.25 s, or 50 seconds of game time. Each round tries an action
			// first and opens the panel if none is there.
			for (int i = 0; i < 200 && GameController.Instance.EncounterInProgress; i++)
			{
				if (!Click("Action(Clone)"))
					Click("Action panel(Clone)");
				Wait(0.25f);
			}
			Assert.Contains("Wwise: SetSwitch Loke_voice = Connect on Audio", log.ToString());
			Assert.Contains("Wwise: PostEvent Loke_voice on Audio", log.ToString());
			Assert.False(GameController.Instance.EncounterInProgress);
			Assert.Matches("Music = (VictoryNCP|EscapeEncounter)$", log.Lines("SetState Music").Last());

			// An audio manager set to mute stops all sounds and shuts the engine down when it wakes
			var audio = new GameObject("Muted audio");
			// The object is inactive while the component is added, so AudioMuted is already true
			// when activation wakes the manager.
			audio.SetActive(false);
			audio.AddComponent<AudioManager>().AudioMuted = true;
			audio.SetActive(true);
			// StopAll and then Term must be the last two Wwise lines, in that order.
			Assert.Equal(new[] { "Wwise: StopAll", "Wwise: Term" }, log.Lines("Wwise").TakeLast(2));
		}
	}
}
