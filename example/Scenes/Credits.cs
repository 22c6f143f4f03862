// The credits scene (reached after the last game level), built in code as its scene file would hold it: the credits
// behaviour scrolls its panel up, then returns to the main menu.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class CreditsScene
	{
		public static void Build()
		{
			var canvas = Canvas<RectTransform>("Credits");
			var panel = Ui<RectTransform>("Credits panel", canvas);
			Loc("Title", panel, "title");
			Loc("Credits", panel, "creditsText");
			canvas.gameObject.AddComponent<credits>().Set("_credits", panel.gameObject).Set("speed", 7);
		}
	}
}
