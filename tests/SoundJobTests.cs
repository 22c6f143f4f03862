// Job test J20 (sound): what the game asks of the sound engine while a player walks into a room and talks to its NPC,
// read from the engine's log lines (they name the sound bank's members).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Example.Game;

namespace Game.Tests
{
	public class SoundJobTests
	{
		[Fact]
		public void MusicVoicesAndFootstepsReachTheSoundEngineAndMutingStopsAll()
		{
			var log = new StringWriter();
			var stdout = Console.Out;
			Console.SetOut(log);
			try
			{
				World.Boot();
				Assert.Contains("FimbulSoundbank", AkSoundEngine.Banks.Keys);
				Click("Play");
				Wait(2.5f);
				Click("Intro");
				Wait(4f);
				Assert.Contains("Wwise: SetState Music = IntroTheme", log.ToString());

				// Footsteps on the motel's boards, then over the bridge on the room's floor
				Move(1f, 2f);
				Assert.Contains("Wwise: SetSwitch Footsteps = Planks on Player", log.ToString());
				Assert.Contains("Wwise: PostEvent LokeWalking on Player", log.ToString());
				Click("Interact");
				Wait(1f);
				Move(1f, 0.5f);
				Move(-1f, 2.7f);
				Assert.Equal("Wwise: SetSwitch Footsteps = OutsideSnow on Player", Lines(log, "Footsteps").Last(line => line.EndsWith(" on Player")));

				// Talking to the NPC: encounter music and the NPC's voice by gender; Loke's voice per attack
				Click("Interact");
				Wait(3f);
				Assert.Equal("Wwise: SetState Music = NPCEncounter", Lines(log, "SetState Music").Last());
				Assert.Matches("NPCVoice = (Femalenpc|MaleNPC) on Audio", log.ToString());
				Tap();
				Wait(1f);
				for (int i = 0; i < 200 && GameController.Instance.EncounterInProgress; i++)
				{
					if (!Click("Action(Clone)"))
						Click("Action panel(Clone)");
					Wait(0.25f);
				}
				Assert.Contains("Wwise: SetSwitch Loke_voice = Connect on Audio", log.ToString());
				Assert.Contains("Wwise: PostEvent Loke_voice on Audio", log.ToString());
				Assert.False(GameController.Instance.EncounterInProgress);
				Assert.Matches("Music = (VictoryNCP|EscapeEncounter)$", Lines(log, "SetState Music").Last());

				// An audio manager set to mute stops all sounds and shuts the engine down when it wakes
				var audio = new GameObject("Muted audio");
				audio.SetActive(false);
				audio.AddComponent<AudioManager>().AudioMuted = true;
				audio.SetActive(true);
				Assert.Equal(new[] { "Wwise: StopAll", "Wwise: Term" }, Lines(log, "Wwise").TakeLast(2));
			}
			finally
			{
				Console.SetOut(stdout);
			}
		}

		static string[] Lines(StringWriter log, string part) =>
			log.ToString().Split(Environment.NewLine).Where(line => line.Contains(part)).ToArray();
	}
}
