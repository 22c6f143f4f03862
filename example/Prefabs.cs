// The UI prefabs the bootstrap's controllers instantiate, built as their prefab files would hold them (kept under an
// inactive parent so they never run themselves): encounter panels and actions, notebook clue pages, level-up stat rows.
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	public static class Prefabs
	{
		// An action type panel: its button (the title) unfolds the container that holds its actions.
		public static GameObject Panel(Transform prefabs)
		{
			var panel = Ui<PanelElementController>("Action panel", prefabs);
			var button = panel.gameObject.AddComponent<Button>();
			button.targetGraphic = panel.panelImage = panel.gameObject.AddComponent<Image>();
			button.Also(panel, "OpenPanel");
			var title = Label("Title", panel.transform);
			var background = Ui<RectTransform>("Background", panel.transform);
			var container = Ui<RectTransform>("Container", panel.transform);
			panel.panelButton = button;
			panel.thisRectTransform = panel.GetComponent<RectTransform>();
			panel.panelContainerGameObject = container.gameObject;
			panel.Set("runeSettings", Asset<RunesMatchingSettings>("RunesMatchingSettings")).Set("colorCodeSettings", Asset<ColorCode>("ColorCode"))
				.Set("title", title.GetComponent<RectTransform>()).Set("container", container).Set("backgroundRect", background)
				.Set("runeImage", Ui<Image>("Rune", panel.transform));
			return panel.gameObject;
		}

		// A normal action: its name (the button's label), then the kind, trust gain and mood lines.
		public static GameObject Action(Transform prefabs)
		{
			var button = Button("Action", prefabs, null, null);
			var action = button.gameObject.AddComponent<EncounterActionController>();
			button.Also(action, "OnClickAction");
			action.Set("keyActionText", button.GetComponentInChildren<Text>(true)).Set("abilityTypeText", Label("Kind", button.transform))
				.Set("trustGainText", Label("Trust gain", button.transform)).Set("moodText", Label("Mood", button.transform));
			return button.gameObject;
		}

		// A key character dialogue option: the option's text is the button's label.
		public static GameObject KeyAction(Transform prefabs)
		{
			var button = Button("Key action", prefabs, null, null);
			var action = button.gameObject.AddComponent<KeyEncounterActionController>();
			button.Also(action, "OnClickAction");
			action.Set("keyActionText", button.GetComponentInChildren<Text>(true));
			return button.gameObject;
		}

		// A debug line: name and value.
		public static GameObject DebugElement(Transform prefabs)
		{
			var name = Label("Debug element", prefabs);
			Label("Value", name.transform);
			return name.gameObject;
		}

		// One NPC's page in the notebook: name, room, picture, and a line per clue found.
		public static GameObject NpcCluePanel(Transform prefabs)
		{
			var panel = Ui<NPCCluePanel>("NPC clue panel", prefabs);
			var picture = Ui<RectTransform>("Picture frame", panel.transform).gameObject;
			picture.SetActive(false);
			panel.Set("ClueElementPrefab", ClueElement(prefabs)).Set("NameText", Label("Name", panel.transform, "???"))
				.Set("RoomText", Label("Room", panel.transform)).Set("BackgroundPictureObject", picture)
				.Set("PictureImage", Ui<Image>("Picture", picture.transform)).Set("CluesPanel", Ui<RectTransform>("Clues", panel.transform).gameObject);
			return panel.gameObject;
		}

		// A clue line (the notebook's NPC page and the clue book use the same element).
		static GameObject ClueElement(Transform prefabs)
		{
			var text = Label("Clue", prefabs);
			text.gameObject.AddComponent<NPC_ClueTextElement>().TextComponent = text;
			text.gameObject.AddComponent<CluebookElement>().Set("clueDescriptionText", text);
			return text.gameObject;
		}

		// A level-up row: the attribute's name and value with buttons to add or take back a point.
		public static GameObject StatModifier(Transform prefabs)
		{
			var row = Ui<StatModifier>("Stat", prefabs);
			row.Set("statNameText", Label("Name", row.transform));
			row.statValueText = Label("Value", row.transform);
			Button("+", row.transform, row, "AddPoint");
			Button("-", row.transform, row, "RemovePoint");
			return row.gameObject;
		}
	}
}
