// The in-between scene (the drive between motels), built in code as its scene file would hold it: the older menu of
// ButtonController, to drive on to the next level, change the language, test encounters or go back to the main menu.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class InBetweenScene
	{
		public static void Build()
		{
			var menu = Canvas<ButtonController>("In between");
			var main = Ui<RectTransform>("Main panel", menu.transform).gameObject;
			Loc("Text", main.transform, "inBetween");
			Button("Drive on", main.transform, menu, "StartGame", null, "nextLevel");
			Button("Options", main.transform, menu, "OpenOptionsPanel", null, "settings");
			Button("Encounter test", main.transform, menu, "TestEncounters", null, "encounterTest");
			Button("Main menu", main.transform, menu, "MainMenu", null, "mainMenu");

			var options = Ui<CanvasGroup>("Options panel", menu.transform).gameObject;
			Loc("Language", options.transform, "language");
			Button("English", options.transform, menu, "ChangeLanguage", 0, "english");
			Button("Danish", options.transform, menu, "ChangeLanguage", 1, "danish");
			Button("Back", options.transform, menu, "ReturnFromOptions", null, "back");
			options.SetActive(false);
			menu.Set("optionsPanel", options).Set("mainMenuPanel", main);
		}
	}
}
