// The host: boots the game as Unity would (assets, scenes in build order, the first scene, frames at 1/60 s) and
// plays the player's hands (wait, click, slide, type, move, sprint, tap) and eyes (screen, state). Used by Program and by the tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using TMPro;

namespace Example
{
	public static class Game
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		// The checkout's root: the folder above this program that holds src/Assets.
		public static readonly string Repo = FindRepo();

		// Scenes in build order: startup and bootstrap (SceneLoader's), then the level pack's scenes.
		public static readonly (string path, Action build)[] Scenes =
		{
			(StartupScene.Path, StartupScene.Build),
			(BootstrapScene.Path, BootstrapScene.Build),
			("Assets/Scenes/Menu.unity", MenuScene.Build),
			("Assets/Scenes/Motel.unity", GameLevelScene.Build),
			("Assets/Scenes/Credits.unity", CreditsScene.Build),
			("Assets/Scenes/EncounterTest.unity", EncounterTestScene.Build),
			("Assets/Scenes/InBetween.unity", InBetweenScene.Build),
		};

		// The language a fresh process starts in (a static of the game's Settings; a new world starts there again).
		static readonly Settings.SelectableLanguages StartLanguage = new Settings().GetLanguage();

		static string FindRepo()
		{
			for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
				if (Directory.Exists(Path.Combine(dir.FullName, "src", "Assets")))
					return dir.FullName;
			throw new DirectoryNotFoundException("No src/Assets above " + AppContext.BaseDirectory);
		}

		// A fresh world: assets loaded, scenes registered, the startup scene loaded and run until the main menu is up.
		// Saved data (PlayerPrefs) lives in persistentDataPath, by default the user's local data folder.
		public static void Boot(string persistentDataPath = null)
		{
			Host.Reset();
			AkSoundEngine.Reset();
			AkSoundEngine.Names = SoundName;
			new Settings().SetLanguage(StartLanguage);
			AssetDatabase.Clear();
			AssetDatabase.LoadFolder(Path.Combine(Repo, "src", "Assets", "Data"));
			Application.streamingAssetsPath = Path.Combine(Repo, "src", "Assets", "StreamingAssets");
			Application.persistentDataPath = persistentDataPath
				?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EchoesToEinherjar");
			foreach (var (path, build) in Scenes)
				Host.RegisterScene(path, build);
			SceneManager.LoadScene(0);
			Wait(0.1f);
		}

		// The sound engine's lines name what the game sets: SoundBank's members (ids are their values shifted by
		// int.MinValue, as AudioManager.ToUint does) and its groups (ids are the FNV-1 hash of the lower-case name).
		static readonly Dictionary<uint, string> SoundNames = typeof(SoundBank).GetNestedTypes()
			.SelectMany(g => Enum.GetValues(g).Cast<object>().Select(v => ((uint)(Convert.ToInt32(v) - int.MinValue), v.ToString()))
				.Prepend((g.Name.ToLowerInvariant().Aggregate(2166136261u, (h, c) => unchecked(h * 16777619) ^ (byte)c), g.Name)))
			.GroupBy(p => p.Item1).ToDictionary(p => p.Key, p => p.First().Item2);

		static string SoundName(uint id) => SoundNames.TryGetValue(id, out string name) ? name : null;

		public static void Wait(float seconds)
		{
			Host.Run(seconds);
		}

		// Presses the n-th (from 1, in hierarchy order) active, interactable button whose shown text or object name is label.
		public static bool Click(string label, int n = 1)
		{
			foreach (var root in Host.Roots().ToArray())
				foreach (var button in root.GetComponentsInChildren<Button>())
					if ((Same(button.name, label) || Same(Shown(button.transform), label)) && button.IsInteractable() && --n == 0)
						return button.Click();
			return false;
		}

		static bool Same(string a, string b)
		{
			return a != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
		}

		// The first text under t (depth first), as shown.
		static string Shown(Transform t)
		{
			var text = t.GetComponent<Text>();
			if (text != null)
				return text.text;
			var tmp = t.GetComponent<TMP_Text>();
			if (tmp != null)
				return tmp.text;
			for (int i = 0; i < t.childCount; i++)
			{
				var shown = Shown(t.GetChild(i));
				if (shown != null)
					return shown;
			}
			return null;
		}

		// The first active, interactable T named label, or null.
		static T Usable<T>(string label) where T : Selectable
		{
			return Host.Roots().ToArray().SelectMany(root => root.GetComponentsInChildren<T>()).FirstOrDefault(s => Same(s.name, label) && s.IsInteractable());
		}

		// Drags the first active, interactable slider named label to value (its onValueChanged calls run); says whether it did.
		public static bool Slide(string label, float value)
		{
			var slider = Usable<Slider>(label);
			if (slider != null)
				slider.value = value;
			return slider != null;
		}

		// Writes text into the first active, interactable input field named label; says whether it did.
		public static bool Type(string label, string text)
		{
			var field = Usable<InputField>(label);
			if (field != null)
				field.text = text;
			return field != null;
		}

		public static void Move(float value, float seconds)
		{
			CrossPlatformInputManager.SetAxis("Horizontal", value);
			Wait(seconds);
			CrossPlatformInputManager.SetAxisZero("Horizontal");
		}

		public static void Sprint(float value, float seconds)
		{
			Input.SetKey(KeyCode.Space, true);
			Move(value, seconds);
			Input.SetKey(KeyCode.Space, false);
		}

		// One left mouse click (it skips dialogue text).
		public static void Tap()
		{
			Input.SetMouseButton(0, true);
			Host.Step();
			Input.SetMouseButton(0, false);
		}

		// Every shown UI text in hierarchy order, one a line (objects that are inactive or faded out by a CanvasGroup show nothing).
		public static string Screen()
		{
			var lines = new List<string>();
			foreach (var root in Host.Roots().ToArray())
				Texts(root.transform, lines);
			return string.Join(Environment.NewLine, lines);
		}

		static void Texts(Transform t, List<string> lines)
		{
			var group = t.GetComponent<CanvasGroup>();
			if (!t.gameObject.activeSelf || group != null && group.enabled && group.alpha <= 0f)
				return;
			foreach (var text in t.gameObject.GetComponents<Graphic>())
			{
				string shown = text is Text label ? label.text : text is TMP_Text tmp ? tmp.text : null;
				if (text.enabled && !string.IsNullOrWhiteSpace(shown))
					lines.Add(shown.Replace("\r", "").Replace('\n', ' '));
			}
			for (int i = 0; i < t.childCount; i++)
				Texts(t.GetChild(i), lines);
		}

		// One line: scene, game state, level index (and game level), player area and distance, encounter trust and
		// impatience, XP and player level.
		public static string State()
		{
			var game = global::Game.Instance;
			var args = GameController.CurrentGameState;
			var controller = GameController.IsNull() ? null : GameController.Instance;
			var player = PlayerController.IsNull() || !PlayerController.Instance.gameObject.activeInHierarchy ? null : PlayerController.Instance.player;
			var line = "scene=" + SceneManager.GetActiveScene().name + " state=" + (game != null ? game.State : GameState.None)
				+ " level=" + (controller != null ? controller.LevelIndex : -1) + " gameLevel=" + (args != null ? args.currentGameLevelIndex : 0);
			line += player != null && player.CurrentArea != null
				? " area=" + player.CurrentArea.AreaName + " distance=" + player.DistanceAlongSpline.ToString("0.00", Inv)
				: " area=- distance=-";
			var encounter = game != null && game.EncounterIsInProgress ? game.CurrentEncounter : null;
			line += encounter != null
				? " trust=" + encounter.Trust + "/" + encounter.RequiredTrust + " impatience=" + encounter.Impatience + "/" + encounter.RequiredPatience
				: " trust=- impatience=-";
			var stats = player != null && player.MyPlayerStats != null ? player.MyPlayerStats : args?.playerStats;
			return line + (stats != null ? " xp=" + stats.ExperiencePoints + " playerLevel=" + stats.Level : " xp=- playerLevel=-");
		}

		// One command line of the REPL; returns what to print (null for nothing).
		public static string Execute(string commandLine)
		{
			var words = commandLine.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return null;
			string rest = words.Length > 1 ? words[1].Trim() : "";
			var numbers = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries)
				.Select(w => float.TryParse(w, NumberStyles.Float, Inv, out float f) ? f : float.NaN).ToArray();
			bool one = numbers.Length == 1 && !float.IsNaN(numbers[0]), two = numbers.Length == 2 && !numbers.Any(float.IsNaN);
			switch (words[0].ToLowerInvariant())
			{
				case "wait" when one: Wait(numbers[0]); return null;
				case "click":
					int hash = rest.LastIndexOf(" #");
					return (hash > 0 && int.TryParse(rest.Substring(hash + 2), out int n) ? Click(rest.Substring(0, hash), n) : Click(rest)) ? null : "no clickable button: " + rest;
				case "move" when two: Move(numbers[0], numbers[1]); return null;
				case "sprint" when two: Sprint(numbers[0], numbers[1]); return null;
				case "tap": Tap(); return null;
				case "slide" when numbers.Length > 1 && !float.IsNaN(numbers[^1]):
					return Slide(rest.Substring(0, rest.LastIndexOf(' ')), numbers[^1]) ? null : "no slider to slide: " + rest;
				case "type" when rest.Contains(' '):
					return Type(rest.Substring(0, rest.LastIndexOf(' ')), rest.Substring(rest.LastIndexOf(' ') + 1)) ? null : "no input field to type in: " + rest;
				case "screen": return Screen();
				case "state": return State();
				case "quit": return null;
				default: return "unknown command: " + commandLine.Trim();
			}
		}
	}
}
