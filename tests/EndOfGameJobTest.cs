// Job J17: on the last level the end trigger stops Loke, shows the letterbox and the end title, and fades to the
// main menu, which rolls the end credits and returns to its main page; the level's music, Caught and fire sounds.
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Example.Game;

namespace Loke.Tests
{
	public class EndOfGameJobTest
	{
		/// <summary>
		/// Counts any posting since the engine started, so an earlier posting of the same event
		/// also passes.
		/// </summary>
		static bool Posted(SoundBank.Event e) => AkSoundEngine.PostedEvents.Any(p => p.eventId == World.SoundId(e));
		/// <summary>
		/// The current value of the Caught game parameter.
		/// </summary>
		static float Caught => AkSoundEngine.RTPCValues[World.SoundId(SoundBank.GameParameter.Caught)];

		[Fact]
		public void TheEndTriggerShowsTheEndTitleThenTheMenuRollsTheEndCredits()
		{
			World.Play(5f);
			// Two debug jumps reach gameLevel 2, the last level.
			for (int level = 1; level <= 2; level++)
			{
				Assert.True(Click("Next level (debug)"));
				Wait(3f);
				Assert.True(Click("Drive on"));
				Wait(4f);
			}
			Assert.StartsWith("scene=Motel state=Game level=1 gameLevel=2 area=Outside distance=0.00", State());
			Assert.Equal((int)SoundBank.Music.LastLevel, AudioManager.Instance.GetState(1844459222)); // the Music group
			Assert.Equal(0f, Caught);
			Assert.True(Posted(SoundBank.Event.SoftWind)); // the fire
			Assert.Equal("Music state trigger", Object.FindObjectsOfType<SetMusicState>().Single().name); // the one on start removed itself

			// Sprinting to a distance of 33.50 passes the end trigger.
			Sprint(1f, 1.3f);
			Assert.StartsWith("scene=Motel state=Game level=1 gameLevel=2 area=Outside distance=33.50", State());
			Assert.Empty(Object.FindObjectsOfType<SetMusicState>()); // the trigger set the music and removed itself
			Assert.True(PlayerController.Instance.MovementIsDisabled);
			Assert.Equal(1f, ((CanvasGroup)SpeechCanvas.Instance.Get("LetterboxCanvasGroup")).alpha);
			var title = (Image)TouchPanelController.Instance.Get("endGameImage");
			Assert.False(title.gameObject.activeSelf);
			// The title shows only after a delay, and fades in.
			Wait(4f);
			Assert.True(title.gameObject.activeSelf);
			// Caught partway through its fade.
			Assert.InRange(title.color.a, 0.1f, 0.5f);
			Assert.Contains(Hands.Loc("endTitle", LocalizationController.SelectDictionary.Menu), Screen());
			Wait(8f);
			Assert.True(GameController.Instance.GameOverCredits);
			var fade = ((Image)FadeEffectController.Instance.Get("FadeImage")).color;
			Assert.Equal((0f, 0f, 0f), (fade.r, fade.g, fade.b));
			// Black, partway through fading in.
			Assert.InRange(fade.a, 0.2f, 0.8f);
			Assert.True(Caught > 0f); // fading in since Loke passed 30
			Assert.True(Posted(SoundBank.Event.FireStop));

			Wait(1.5f);
			Assert.StartsWith("scene=Menu state=Menu level=0", State());
			var menu = Object.FindObjectOfType<MainMenuController>();
			Assert.True(((GameObject)menu.Get("CreditsPanel")).activeSelf);
			Assert.True(Posted(SoundBank.Event.Credits));
			Assert.False(title.gameObject.activeSelf);
			// The credits run out within these 26 seconds and the menu returns to its main page.
			Wait(26f);
			Assert.False(((GameObject)menu.Get("CreditsPanel")).activeSelf);
			Assert.True(Posted(SoundBank.Event.ExitCredits));
			Assert.False(GameController.Instance.GameOverCredits);
			Assert.Equal(Vector2.zero, ((RectTransform)menu.Get("NotebookObject")).anchoredPosition); // the main page
			// Play is clickable again, so the menu is usable after the credits.
			Assert.True(Click("Play"));
		}
	}
}
