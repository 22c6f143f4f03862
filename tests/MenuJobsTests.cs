// Job tests for the main menu, driven as a player would: boot (J1), play (J2), settings (J3), credits (J4).
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using G = Example.Game;

namespace Loke.Tests
{
	/// <summary>
	/// Each test boots through World.Boot or World.Enter and then drives the menus only through the
	/// Game helpers' Click, Slide, Tap and Wait.
	/// </summary>
	public class MenuJobsTests
	{
		/// <summary>
		/// The state group id handed to AudioManager.GetState when the play test reads which music
		/// state is set.
		/// </summary>
		const int MusicGroup = 1844459222;

		/// <summary>
		/// Looked up anew on each use, so it finds the menu again after a scene reload.
		/// </summary>
		static MainMenuController Menu => UnityEngine.Object.FindObjectOfType<MainMenuController>();
		/// <summary>
		/// The notebook's anchored position shows the page: zero for the main page, (-1000, 0)
		/// after Play and (0, 1000) in settings.
		/// </summary>
		static Vector2 Notebook => ((RectTransform)Menu.Get("NotebookObject")).anchoredPosition;
		static GameObject Credits => (GameObject)Menu.Get("CreditsPanel");

		// The sound engine's value of a game parameter (the AudioManager's id to Wwise id).
		static float Rtpc(SoundBank.GameParameter p) => AkSoundEngine.RTPCValues[World.SoundId(p)];

		[Fact]
		public void BootReadsTheLevelPackAndShowsTheMenu()
		{
			var log = new Log();
			// The log is disposed right after boot and the one-second wait, so it holds only lines
			// from those; the asserts read it afterwards.
			using (log) { World.Boot(); G.Wait(1f); }

			Assert.DoesNotContain("ERROR", log.ToString());
			// Single requires exactly one matching line.
			Assert.Single(log.Lines("SetRTPCValue Caught")); // the start scene is initialized once
			Assert.StartsWith("scene=Menu state=Menu level=0", G.State());
			Assert.False(AudioManager.IsNull() || LocalizationController.IsNull() || UIController.IsNull());
			Assert.Equal("Assets/Scenes/Motel.unity", ((LevelPack)GameController.Instance.Get("LevelPack")).ScenePaths[1]);
			Assert.Equal("Spil", LocalizationController.Instance.GetDictionaryText("play", LocalizationController.SelectDictionary.Menu));
			Assert.Contains("Indstillinger", G.Screen());
		}

		[Fact]
		public void PlaySlidesTheNotebookAndTheIntroStartsTheFirstLevel()
		{
			World.Boot();
			// Click returns false for a button that is not shown, and Intro is not shown before
			// Play.
			Assert.False(G.Click("Intro"));
			Assert.True(G.Click("Play"));
			// Play sets the Intro music state at once, and the Intro button then switches it to
			// IntroTheme.
			Assert.Equal((int)SoundBank.Music.Intro, AudioManager.Instance.GetState(MusicGroup));
			G.Wait(2.1f);
			Assert.Equal(new Vector2(-1000f, 0f), Notebook);
			Assert.False(G.Click("Settings"));
			Assert.True(G.Click("Intro"));
			Assert.Equal((int)SoundBank.Music.IntroTheme, AudioManager.Instance.GetState(MusicGroup));
			G.Wait(1f);
			Assert.StartsWith("scene=Motel state=Game level=1 gameLevel=0", G.State());
		}

		[Fact]
		public void SettingsSwitchEveryTextsLanguageAndSetTheVolumes()
		{
			World.Boot();
			// The music slider cannot be moved before the settings page is open.
			Assert.False(G.Slide("Music slider", 0.3f));
			Assert.True(G.Click("Settings"));
			G.Wait(2.1f);
			Assert.Equal(new Vector2(0f, 1000f), Notebook);

			Assert.True(G.Click("Danish"));
			var danish = Shown();
			Assert.Contains("Sprog", danish);
			Assert.True(G.Click("English"));
			var english = Shown();
			Assert.Contains("Language", english);
			// Both languages show the same number of texts, and more than half of them differ, so
			// most texts were switched, not only a few.
			Assert.Equal(danish.Length, english.Length);
			Assert.True(english.Zip(danish).Count(p => p.First != p.Second) > english.Length / 2);
			// Each LocalizeText shows exactly its own dictionary entry for the language now
			// chosen.
			foreach (var text in UnityEngine.Object.FindObjectsOfType(typeof(LocalizeText)).Cast<LocalizeText>())
				Assert.Equal(LocalizationController.Instance.GetDictionaryText(text.LocalizationKey, text.LocalizationDictionary), text.GetComponent<Text>().text);
			Assert.Equal("Logo_English", UnityEngine.Object.FindObjectOfType<LocalizeImage>().GetComponent<Image>().sprite.name);

			Assert.True(G.Slide("Music slider", 0.3f));
			Assert.True(G.Slide("SFX slider", 0.55f));
			// Slider values from 0 to 1 reach the sound engine scaled by 100, so 0.3 gives 30,
			// compared to three decimal places.
			Assert.Equal(30f, Rtpc(SoundBank.GameParameter.Music_volume), 3);
			Assert.Equal(55f, Rtpc(SoundBank.GameParameter.SFX_volume), 3);

			Assert.True(G.Click("Back"));
			G.Wait(2.1f);
			Assert.Equal(Vector2.zero, Notebook);
			Assert.Contains("Play", G.Screen());

			// The in-between scene's older menu (ButtonController): options panel, language, back to the main menu.
			World.Enter(1f);
			// World.Enter starts a level; the debug button leads to the in-between scene, whose
			// menu is handled by ButtonController.
			Assert.True(G.Click("Next level (debug)"));
			G.Wait(1f);
			Assert.True(G.Click("Options"));
			Assert.True(G.Click("Danish"));
			G.Wait(0.1f);
			Assert.Contains("Sprog", G.Screen());
			Assert.True(G.Click("Back"));
			Assert.True(G.Click("Main menu"));
			G.Wait(1f);
			Assert.StartsWith("scene=Menu state=Menu", G.State());
		}

		// Every shown text of the menu, as LocalizeText set it.
		static string[] Shown() => UnityEngine.Object.FindObjectsOfType(typeof(LocalizeText)).Select(t => ((LocalizeText)t).GetComponent<Text>().text).ToArray();

		[Fact]
		public void CreditsScrollAndReturn()
		{
			World.Boot();
			G.Click("Settings");
			G.Wait(2.1f);
			Assert.True(G.Click("Credits"));
			G.Wait(1f);
			float y = Credits.transform.position.y;
			G.Wait(0.5f);
			// The credits panel rises over half a second, so it is scrolling.
			Assert.True(Credits.transform.position.y > y);
			Assert.Contains("Tak fordi du spillede!", G.Screen());
			// A tap ends credits opened from settings, and the notebook goes back to the settings
			// page.
			G.Tap();
			G.Wait(2.1f);
			Assert.False(Credits.activeSelf);
			Assert.Equal(new Vector2(0f, 1000f), Notebook);

			// End credits: a click does not stop them; once past, the menu returns to its main page.
			GameController.Instance.GameOverCredits = true;
			GameController.Instance.MainMenu();
			G.Wait(1f);
			G.Tap();
			G.Wait(1f);
			Assert.True(Credits.activeSelf);
			// End credits run on their own for this long; once they end, GameOverCredits is
			// cleared and the notebook is on its main page.
			G.Wait(23f);
			Assert.False(Credits.activeSelf);
			Assert.False(GameController.Instance.GameOverCredits);
			Assert.Equal(Vector2.zero, Notebook);

			// The credits scene, after the last game level: its panel scrolls, then the main menu loads.
			World.Enter();
			// Three rounds of debug skip and Drive on pass the three level containers, and the
			// last in-between scene leads to Credits.
			for (int level = 0; level < 3; level++)
			{
				G.Wait(1f);
				Assert.True(G.Click("Next level (debug)"));
				G.Wait(1f);
				Assert.True(G.Click("Drive on"));
			}
			G.Wait(0.5f);
			Assert.StartsWith("scene=Credits", G.State());
			var panel = ((GameObject)UnityEngine.Object.FindObjectOfType<credits>().Get("_credits")).transform;
			y = panel.position.y;
			G.Wait(0.5f);
			Assert.True(panel.position.y > y);
			// After these four seconds the credits scene has loaded the menu.
			G.Wait(4f);
			Assert.StartsWith("scene=Menu state=Menu level=0", G.State());
		}
	}
}
