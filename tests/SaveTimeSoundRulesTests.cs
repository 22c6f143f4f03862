// Rule tests for saving (what is written comes back, also in a new run), the time states, the music state and
// impatience switch the sound engine is given, and tutorials that show once.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Loke.Tests
{
	/// <summary>
	/// Each test boots or empties the world itself and reads the outcome from Time,
	/// TutorialController, GameController or the AkSoundEngine records.
	/// </summary>
	public class SaveTimeSoundRulesTests
	{
		/// <summary>
		/// Public field names of TutorialController, read and written by reflection, in the same
		/// order as the flags array in the save test.
		/// </summary>
		static readonly string[] TutorialFlags =
		{
			"MovementTutorialComplete", "EncounterTutorialComplete", "ClueTutorialComplete",
			"EinhajerSpawnTutorialComplete", "LevelUpTutorialComplete", "KeyEncounterLoseTutorialComplete",
		};

		/// <summary>
		/// The names must match public bool fields exactly, since the value is read by GetField and
		/// cast to bool.
		/// </summary>
		static bool Flag(string name) => (bool)typeof(TutorialController).GetField(name).GetValue(TutorialController.Instance);

		// Saves as a level start does, for a player with these stats.
		static void Save(int experience, int[] unlocked)
		{
			var game = GameController.Instance;
			// A fresh PlayerStats built from GameController's unlock order and adjustments, given
			// the experience and the unlocked action ids, is installed on a new Player before
			// SaveGame writes it.
			var stats = new PlayerStats(game.PlayerActionsUnlockOrder, game.ActionAdjustments);
			stats.LoadVariables(experience, unlocked);
			new Player().SetPlayerStats(stats);
			new SerializationManager().SaveGame();
		}

		[Fact]
		public void SaveWrittenAndLoadedInANewRunGivesBackTheSameValues()
		{
			string saves = World.Boot();
			GameController.Instance.LevelIndex = 3;
			GameController.Instance.InbetweenIndex = 2;
			bool[] flags = { true, false, false, true, true, false };
			for (int i = 0; i < flags.Length; i++)
				typeof(TutorialController).GetField(TutorialFlags[i]).SetValue(TutorialController.Instance, flags[i]);
			// The test expects 350 experience to give Level 4 once loaded, and the actions to come
			// back in the order given (4, 1, 6), not sorted.
			Save(350, new[] { 4, 1, 6 });

			// A new boot on the same save folder stands for a new run; nothing is restored until
			// LoadGame.
			Example.Game.Boot(saves);
			new SerializationManager().LoadGame();
			var stats = GameController.CurrentGameState.playerStats;
			Assert.Equal((350, 4), (stats.ExperiencePoints, stats.Level));
			Assert.Equal(new[] { 4, 1, 6 }, stats.EncounterActions.Select(a => (int)a.EncounterOpt));
			// Continue goes on with NextLevel, so the level index comes back one before the saved level
			Assert.Equal((2, 2), (GameController.Instance.LevelIndex, GameController.Instance.InbetweenIndex));
			Assert.Equal(flags, TutorialFlags.Select(Flag));
		}

		[Theory]
		[InlineData("FastForward", 2f, false)]
		[InlineData("StartSlowMotion", 0.5f, false)]
		[InlineData("StopTime", 0f, true)]
		public void TimeStatesSetTheScaleAndFixedStepAndResetBringsThemBack(string state, float scale, bool afterDelay)
		{
			World.Empty();
			var time = new GameObject("Time").AddComponent<TimeController>();
			// The state method is called by name, so one theory covers all three states.
			typeof(TimeController).GetMethod(state).Invoke(time, null);
			if (afterDelay)
			{
				// StopTime acts only after a delay: at 0.05 s the scale is still 1, and after 0.1
				// s more it is 0.
				Host.Run(0.05f);
				Assert.Equal(1f, Time.timeScale);
				Host.Run(0.1f);
			}
			// The fixed step follows the scale from a 0.02 base: 2 gives 0.04, 0.5 gives 0.01 and
			// 0 gives 0.
			Assert.Equal((scale, scale * 0.02f), (Time.timeScale, Time.fixedDeltaTime));

			time.ResetScale();
			Host.Run(0.2f);
			Assert.Equal((1f, 0.02f, TimeController.TimeStates.NORMAL), (Time.timeScale, Time.fixedDeltaTime, time.CurrentTimeState));
		}

		[Fact]
		public void ResetScaleLeavesTimeAloneWhenItIsNormal()
		{
			World.Empty();
			var time = new GameObject("Time").AddComponent<TimeController>();
			// A fresh controller is in its normal state, so ResetScale leaves this outside change
			// to 0.25 in place.
			Time.timeScale = 0.25f;
			time.ResetScale();
			Host.Run(0.2f);
			Assert.Equal(0.25f, Time.timeScale);
		}

		// Wwise ids are the 32-bit FNV-1 hash of the lower-cased name.
		static uint Id(string name)
		{
			uint hash = 2166136261;
			foreach (char c in name.ToLowerInvariant())
				hash = unchecked(hash * 16777619) ^ (byte)c;
			return hash;
		}

		static uint Music => AkSoundEngine.States[Id("Music")];

		static AudioEventHandler Sound()
		{
			// The engine record is reset after boot and Intro is set as a known start, so each
			// case sees only the state its own call sets.
			World.Boot();
			AkSoundEngine.Reset();
			AudioManager.Instance.SetState(SoundBank.Music.Intro);
			return AudioEventHandler.Instance;
		}

		[Theory]
		[InlineData("started", NPCType.Procedural, KeyCharacterType.None, false, "NPCEncounter")]
		[InlineData("started", NPCType.Key, KeyCharacterType.Gunther, false, "KCEncounter")]
		[InlineData("started", NPCType.Key, KeyCharacterType.Car, false, "AngerbodaEncounter")]
		[InlineData("started", NPCType.Key, KeyCharacterType.Einhjerjer, false, "EinherjerEncounter")]
		[InlineData("started", NPCType.Undercover, KeyCharacterType.None, false, "EinherjerEncounter")]
		[InlineData("dialogue", NPCType.Key, KeyCharacterType.Fenrir, false, "KCDialogue")]
		[InlineData("dialogue", NPCType.Key, KeyCharacterType.Einhjerjer, false, "EinherjerDialogue")]
		[InlineData("dialogue", NPCType.Key, KeyCharacterType.Car, false, "Intro")]
		[InlineData("ended", NPCType.Procedural, KeyCharacterType.None, true, "VictoryNCP")]
		[InlineData("ended", NPCType.Procedural, KeyCharacterType.None, false, "EscapeEncounter")]
		[InlineData("ended", NPCType.Key, KeyCharacterType.Helen, true, "VictoryEncounter")]
		[InlineData("ended", NPCType.Key, KeyCharacterType.Fenrir, false, "EscapeEncounter")]
		[InlineData("ended", NPCType.Undercover, KeyCharacterType.None, true, "VictoryBlackOps")]
		[InlineData("ended", NPCType.Key, KeyCharacterType.Einhjerjer, false, "EscapeBlackOps")]
		[InlineData("escaped", NPCType.Procedural, KeyCharacterType.None, false, "EscapeEncounter")]
		public void MusicStateFollowsTheEncounterKindAndOutcome(string moment, NPCType type, KeyCharacterType key, bool won, string music)
		{
			var sound = Sound();
			switch (moment)
			{
				case "started": sound.EncounterStarted(type, key); break;
				case "dialogue": sound.DialogueStarted(type, key); break;
				case "ended": sound.EncounterEnded(type, won, key); break;
				// Any moment other than the three named ones calls EncounterEscaped, which takes
				// only the NPC type.
				default: sound.EncounterEscaped(type); break;
			}
			Assert.Equal(Id(music), Music);
		}

		// On Fenris's level a lost Fenrir encounter or an escape plays the escape music, and the level music comes back after the fade.
		[Theory]
		[InlineData(false, "EscapeEncounter")]
		[InlineData(true, "EscapeEncounter")]
		public void FenrisLevelMusicComesBackAfterItsDelay(bool escaped, string first)
		{
			var sound = Sound();
			// Setting the Fenris level index to the current level makes this level Fenris's level.
			sound.fenrisLevelIndex = GameController.Instance.LevelIndex;
			if (escaped)
				sound.EncounterEscaped(NPCType.Key);
			else
				sound.EncounterEnded(NPCType.Key, false, KeyCharacterType.Fenrir);
			Assert.Equal(Id(first), Music);
			// Half a second before the delay ends the escape music still plays; half a second
			// after it ends the level music is back.
			Example.Game.Wait(sound.fenrisDelay - 0.5f);
			Assert.Equal(Id(first), Music);
			Example.Game.Wait(1f);
			Assert.Equal(Id("FenrisLevel"), Music);
		}

		/// <summary>
		/// The cases place the bounds: 25 gives Under25, from 25.5 to 50 gives Over25, from 51 to
		/// 75 gives Over50, and 76 gives Over75.
		/// </summary>
		[Theory]
		[InlineData(25f, "Under25")]
		[InlineData(25.5f, "Over25")]
		[InlineData(50f, "Over25")]
		[InlineData(51f, "Over50")]
		[InlineData(75f, "Over50")]
		[InlineData(76f, "Over75")]
		public void ImpatienceSwitchAndParameterFollowTheImpatience(float impatience, string range)
		{
			Sound();
			EventController.TriggerEvent(GameEvent.ImpatienceChanged, new ImpatienceChanged_Args(impatience));
			// The switch is kept for AudioManager's GameObject, and the same raw impatience goes
			// to the Impatience parameter.
			Assert.Equal(Id(range), AkSoundEngine.Switches[(AudioManager.Instance.gameObject, Id("Impatience"))]);
			Assert.Equal(impatience, AkSoundEngine.RTPCValues[Id("Impatience")]);
		}

		[Theory]
		[InlineData("OnClueFound", "ClueTutorialComplete", "clueFound")]
		[InlineData("OnLevelUp", "LevelUpTutorialComplete", "levelUp")]
		[InlineData("OnLoseKeyEncounter", "KeyEncounterLoseTutorialComplete", "loseKeyEncounter")]
		[InlineData("OnEinhajerSpawn", "EinhajerSpawnTutorialComplete", "einhajerSpawn")]
		[InlineData("OnShowEncounterTutorial", "EncounterTutorialComplete", "encounterGoal")]
		public void TutorialShowsTheFirstTimeOnlyAlsoAfterItsFlagCameBackFromASave(string moment, string flag, string key)
		{
			string saves = World.Boot();
			string text = LocalizationController.Instance.GetDictionaryText(key, LocalizationController.SelectDictionary.Tutorial);
			// Each call taps the tutorial away and checks that it is gone, so the next call starts
			// with a clear screen.
			bool Shows()
			{
				typeof(TutorialController).GetMethod(moment).Invoke(TutorialController.Instance, null);
				Example.Game.Wait(2f);
				bool shown = Example.Game.Screen().Contains(text);
				Example.Game.Tap();
				Example.Game.Wait(5f);
				Assert.DoesNotContain(text, Example.Game.Screen());
				return shown;
			}

			// Only the first call shows the text; saving then writes the flag that the first
			// showing set.
			Assert.True(Shows());
			Assert.False(Shows());
			Save(0, new int[0]);

			Example.Game.Boot(saves);
			// A new boot clears the flag, and LoadGame restores it, after which the tutorial stays
			// hidden.
			Assert.False(Flag(flag));
			new SerializationManager().LoadGame();
			Assert.True(Flag(flag));
			Assert.False(Shows());
		}
	}
}
