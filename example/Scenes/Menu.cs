// The main menu scene, built in code as its scene file would hold it: a notebook whose pages (main, intro text,
// settings, credits) slide into view, driven by MainMenuController. Buttons are named in English and show localized text.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class MenuScene
	{
		public static void Build()
		{
			// MainMenuController's fields are filled by name in the last statement, so every
			// object it needs is built first and kept in a local until then.
			var menu = Canvas<MainMenuController>("Main menu");
			var logo = Ui<UnityEngine.UI.Image>("Logo", menu.transform).gameObject.AddComponent<LocalizeImage>();
			logo.localizedImage = Asset<GeneralLocalizedImage>("LogoImage");
			Loc("Title", menu.transform, "title");
			var book = Ui<RectTransform>("Notebook", menu.transform);

			var main = Ui<CanvasGroup>("Main page", book);
			Button("Play", main.transform, menu, "OnPlayPressed", null, "play");
			// The Continue and Encounter test buttons are kept because the controller gets them as
			// continueButton and TestEncounterButton.
			var resume = Button("Continue", main.transform, menu, "OnContinuePressed", null, "continue");
			Button("Settings", main.transform, menu, "OnSettingsButtonPressed", null, "settings");
			var test = Button("Encounter test", main.transform, menu, "OnEncounterTestPressed", null, "encounterTest");

			// The controller is handed only this button (as IntroTextButton); the Intro page
			// holding it is never stored.
			var intro = Button("Intro", Ui<RectTransform>("Intro page", book), menu, "OnIntroTextPressed", null, "introText");

			var settings = Ui<CanvasGroup>("Settings page", book);
			var s = settings.transform;
			Loc("Language", s, "language");
			// English passes 0 and Danish 1 to OnChangeLanguage, the same pairing the in-between
			// scene uses for ChangeLanguage.
			Button("English", s, menu, "OnChangeLanguage", 0, "english");
			Button("Danish", s, menu, "OnChangeLanguage", 1, "danish");
			Loc("Music", s, "music");
			var music = Slider("Music slider", s, menu, "OnMusicChange", 1f);
			Loc("Sound effects", s, "sfx");
			var sfx = Slider("SFX slider", s, menu, "OnSFXChange", 1f);
			Button("Credits", s, menu, "OnCreditsButtonPressed", null, "credits");
			Button("Back", s, menu, "OnReturnButtonPressed", null, "back");

			var credits = Ui<RectTransform>("Credits page", book).gameObject;
			Loc("Title", credits.transform, "title");
			Loc("Credits", credits.transform, "creditsText");
			// The credits page starts inactive, so Game.Screen lists none of its text until
			// something activates it.
			credits.SetActive(false);

			// MainButtons and SettingsButtons take the pages' CanvasGroups, while MainPanel and
			// SettingsPanel take the same pages' GameObjects.
			menu.Set("NotebookObject", book).Set("MainButtons", main).Set("SettingsButtons", settings).Set("TestEncounterButton", test)
				.Set("continueButton", resume).Set("IntroTextButton", intro).Set("MainPanel", main.gameObject)
				.Set("SettingsPanel", settings.gameObject).Set("CreditsPanel", credits).Set("MovementAnimationCurve", Curve())
				.Set("MusicSlider", music).Set("SFXSlider", sfx);
		}
	}
}
