// A fresh game world for each test: the example host's boot, with PlayerPrefs in a temp folder of its own, and the ways
// into the first level the tests start from.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Example.Game;

namespace Loke.Tests
{
	public static class World
	{
		// Boots the game to the main menu, as `dotnet run --project example` does.
		public static string Boot()
		{
			// Each boot gets its own temp folder, so saves and PlayerPrefs never carry over
			// between tests.
			string saves = Directory.CreateTempSubdirectory("loke-tests").FullName;
			Example.Game.Boot(saves);
			return saves;
		}

		// An empty world with the asset data loaded and no scene: for rules that need only the engine and assets.
		public static void Empty()
		{
			Host.Reset();
			Application.persistentDataPath = Directory.CreateTempSubdirectory("loke-tests").FullName;
			AssetDatabase.Clear();
			AssetDatabase.LoadFolder(Path.Combine(Repo, "src", "Assets", "Data"));
		}

		// From the main menu into the first level as a player goes: Play, the intro text, and on until the level
		// controller has built the level (its NPCs come a second later) and the given seconds since the intro have passed.
		public static void Enter(float seconds = 0f)
		{
			Assert.True(Click("Play"));
			Wait(3f);
			Assert.True(Click("Intro"));
			float since = 0f;
			// Frames are stepped for up to 10 seconds until the level has its five areas. since
			// counts that time, so the wait below covers only what is left of seconds.
			for (; since < 10f && (LevelController.IsNull() || LevelController.Instance.CurrentLevel?.Areas.Count != 5); since += Host.FrameStep)
				Host.Step();
			Assert.StartsWith("scene=Motel state=Game level=1 gameLevel=0 area=Outside distance=0.00", State());
			Wait(seconds - since);
		}

		// Boots and plays into the first level (see Enter); returns the save folder.
		public static string Play(float seconds = 0f)
		{
			string saves = Boot();
			Wait(2f);
			Enter(seconds);
			return saves;
		}

		// Plays into the first level and on until its four NPCs are placed.
		public static void PlayWithNpcs()
		{
			Play();
			// NPCs appear about a second after the level. 1.1 s leaves a small margin.
			Wait(1.1f);
			Assert.Equal(4, Npcs.Count);
		}

		// Boots to the main menu and enters the first game level straight away (its LevelController names the key character).
		public static void InLevel()
		{
			Boot();
			GameController.Instance.NextLevel();
			Wait(0.3f);
			Assert.False(LevelController.IsNull());
		}

		/// <summary>
		/// This yields an empty list instead of throwing when there is no level controller or level
		/// yet.
		/// </summary>
		public static List<NPC> Npcs => LevelController.IsNull() || LevelController.Instance.CurrentLevel == null
			? new List<NPC>() : LevelController.Instance.CurrentLevel.NPCs;

		public static NPC Npc(string area) => Npcs.First(n => n.CurrentArea.AreaName == area);

		// Talks to the NPC as its interaction does and returns the encounter.
		public static Encounter Talk(NPC npc)
		{
			Game.Instance.CreateEncounter(npc);
			return Game.Instance.CurrentEncounter;
		}

		// The sound engine's id of a SoundBank member, as AudioManager posts it.
		public static uint SoundId(Enum member) => unchecked((uint)(Convert.ToInt32(member) - int.MinValue));
	}

	// An NPC built as the game's NPCs are, without the parts that place it in a level.
	public class TestNpc : NPC
	{
		public TestNpc(NPCType type, Personality.PersonalityType personality = Personality.PersonalityType.Beta, Area room = null)
			: base(type, personality, room ?? new Area(), room ?? new Area(), 1, null, false, false, true)
		{
			Name = "Tester " + GetID();
		}
	}

	// What is printed to the console (the game's Debug lines, the sound engine's) while it is open.
	public sealed class Log : IDisposable
	{
		/// <summary>
		/// The console's own writer is kept so Dispose can restore it.
		/// </summary>
		readonly TextWriter stdout = Console.Out;
		readonly StringWriter text = new StringWriter();

		public Log() => Console.SetOut(text);
		public void Dispose() => Console.SetOut(stdout);
		public override string ToString() => text.ToString();
		public string[] Lines(string part = "") =>
			text.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries).Where(line => line.Contains(part)).ToArray();
	}
}
