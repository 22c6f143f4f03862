// The bootstrap scene, built in code as its scene file would hold it: GameController and the persistent controllers,
// the player and the main camera, and the UI canvases (each controller on its own root, kept across scene loads).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static Example.Build;
using Dict = LocalizationController.SelectDictionary;

namespace Example
{
	/// <summary>
	/// Builds the bootstrap scene when its scene loads: Build makes the controllers, then the
	/// player, then each UI canvas. The helper methods are called in that order. Three controllers
	/// are kept in the statics below so that later helpers can wire buttons to them.
	/// </summary>
	public static class BootstrapScene
	{
		public const string Path = "Assets/Scenes/MainScenes/Bootstrap.unity";

		/// <summary>
		/// These are assigned in Build before TouchPanel reads them, and each Build run overwrites
		/// them. If TouchPanel ran first, tutorial.Set would throw, since Field calls GetType on
		/// null. The time and interact buttons would get no click call, because Build.Button adds
		/// none when its target is null.
		/// </summary>
		static TimeController time;
		static TutorialController tutorial;
		static PlayerController player;

		public static void Build()
		{
			// GameController gets its two settings assets from AssetDatabase. Asset throws when a
			// name is missing, so a missing file stops the scene build here. The level list starts
			// empty.
			var game = Add<GameController>("GameController");
			game.PlayerActionsUnlockOrder = Asset<AbilityUnlockOrder>("AbilityUnlockOrder");
			game.ActionAdjustments = Asset<PreciseStrongAjustments>("PreciseStrongAjustments");
			game.LevelContainers = new List<LevelContainer>();

			// The level pack has no scene of its own for Fenris's level (the game levels share one scene).
			Go("Audio", null, typeof(AudioManager), typeof(AudioEventHandler)).GetComponent<AudioEventHandler>().fenrisLevelIndex = -1;
			// Fills every localized data field with its English and Danish assets; see
			// Localization.
			Localization(Add<LocalizationController>("LocalizationController"));
			time = Add<TimeController>("TimeController");
			// Curve() with no arguments gives a straight line from 0 at 0 to 1 at 1, with slope 1
			// at both keys.
			Add<SuspicionController>("SuspicionController").ravenCurve = Curve();
			Add<Pathfinder>("Pathfinder").DebugRun = false;
			tutorial = Add<TutorialController>("TutorialController").Set("settings", Asset<TutorialSettings>("TutorialSettings"));

			// A root holder for templates. It is made inactive before anything is built under it,
			// so the copies that controllers clone from it stay inert. DontDestroyOnLoad keeps it,
			// because the kept canvases below hold references to its children.
			var prefabs = Go("Prefabs");
			prefabs.SetActive(false);
			Object.DontDestroyOnLoad(prefabs);
			GameLevelScene.NpcModels(Add<NpcGenerationController>("NpcGenerationController"), prefabs.transform);

			// Player must come before TouchPanel, whose interact button targets the player static
			// set there.
			Player();
			Speech();
			Feedback();
			// Each Canvas call with keep set makes a root that survives scene loads, so later
			// scenes can reach these panels.
			var fade = Canvas<FadeEffectController>("Fade", true);
			fade.Set("FadeImage", Ui<Image>("Fade image", fade.transform));
			var ui = Add<UIController>("UIController");
			// Each panel builder makes its own kept canvas and returns its root. The UIController
			// only holds references to those roots; the panels are not its children.
			ui.Set("touchPanelGameObject", TouchPanel()).Set("encounterPanelGameObject", EncounterPanel(prefabs.transform))
				.Set("notebookPanelGameObject", Notebook(prefabs.transform)).Set("gameOverPanelGameObject", GameOver())
				.Set("gameWinPanelGameObject", GameWin(prefabs.transform)).Set("encounterTestCanvas", EncounterTestCanvas());

			// The debug button's label is plain text, so Game.Click can press it by that text. The
			// FPS display reads a label that sits on the debug canvas, not under its own object.
			var debug = Canvas<DebugController>("Debug", true);
			Button("Next level (debug)", debug.transform, debug, "OnClickNextLevel");
			Ui<CustomFPSDisplay>("FPS", debug.transform).Set("fpsText", Label("FPS text", debug.transform));
		}

		/// <summary>
		/// Maps each field name on LocalizationController to the base name of its assets. Every
		/// field then gets two assets: English first, Danish second. That is the same order as the
		/// 0 and 1 that the notebook's language buttons pass.
		/// </summary>
		static void Localization(LocalizationController localization)
		{
			var fields = new Dictionary<string, string>
			{
				["menuData"] = "MenuData", ["actionData"] = "ActionsData", ["moodData"] = "MoodsData", ["clueData"] = "ClueData",
				["Intro"] = "IntroEncounter", ["worldReactionData"] = "WorldReactionData", ["encounterFeedbackData"] = "EncounterFeedbackData",
				["tutorialData"] = "TutorialData", ["keyHandlers"] = "KeyCharacterHandler",
			};
			// Adds two entries per mood. For example, Anger gives angerReactions from
			// AngerReactions and undercoverAngerReactions from UndercoverAngerReactions.
			foreach (var mood in new[] { "Anger", "Offended", "Happy", "Fear", "Interest", "Neutral", "Suspicion", "Sadness" })
			{
				string field = mood == "Happy" ? "happy" : mood == "Interest" ? "interest" : mood.ToLower();
				fields[field + "Reactions"] = mood + "Reactions";
				bool single = mood == "Interest" || mood == "Neutral";
				// Interest and Neutral take a singular field name. For example,
				// undercoverInterestReaction is filled from UndercoverInterestReactions.
				fields["undercover" + mood + (single ? "Reaction" : "Reactions")] = "Undercover" + mood + "Reactions";
			}
			foreach (var pair in fields)
				localization.Assets(pair.Key, pair.Value + "_English", pair.Value + "_Danish");
		}

		// Loke: the controller with his legs (animator, footstep events) and a body for triggers; the main camera follows him.
		static void Player()
		{
			player = Add<PlayerController>("Player");
			player.tag = "Player";
			// Unity only reports trigger contacts when one side has a Rigidbody. Making it
			// kinematic keeps physics from moving the player, so only the controller does.
			player.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			player.gameObject.AddComponent<CapsuleCollider>();
			var footsteps = player.gameObject.AddComponent<AnimationEventHandler>();
			footsteps.Type = AnimationEventHandler.CharacterType.Player;
			// The Animator sits on the child Legs object. Redirect points that child's event
			// component at the handler on the player root.
			var legs = Go("Legs", player.transform, typeof(Animator), typeof(AnimationEventRedirect), typeof(WalkClip));
			legs.GetComponent<AnimationEventRedirect>().Redirect = footsteps;
			// playerModel is a non-public field, so it is set by reflection.
			player.Set("playerModel", legs);
			player.playerAnimator = legs.GetComponent<Animator>();
			player.abilityOrder = Asset<AbilityUnlockOrder>("AbilityUnlockOrder");

			// The MainCamera tag is what Camera.main looks up. The camera is a root so that
			// DontDestroyOnLoad can keep it.
			var camera = Go("Main Camera", null, typeof(Camera), typeof(CameraController));
			camera.tag = "MainCamera";
			Object.DontDestroyOnLoad(camera);
			var follow = camera.GetComponent<CameraController>();
			follow.MaxVelocity = 20f;
			follow.MaxRotationPerSec = 180f;
			follow.MaxAffectorPerSec = 2f;
			follow.FallbackSettings = Asset<CameraSettings>("CameraFallback");
			follow.EncounterPlayerCamera = Asset<CameraSettings>("CameraEncounterPlayer");
			follow.EncounterNPCCamera = Asset<CameraSettings>("CameraEncounterNPC");
			// The UI camera is a child of the main camera and copies it. With depth 1 it draws
			// after cameras of lower depth.
			Add<CameraCopyUtility>("UI Camera", camera.transform).Set("camToCopy", camera.GetComponent<Camera>()).Set("camDepth", 1);
		}

		// Dialogue: letterbox, pause sign, the characters' pictures and the speech bubble.
		static void Speech()
		{
			var speech = Canvas<SpeechCanvas>("SpeechCanvas", true);
			var t = speech.transform;
			speech.CurrentSettings = Asset<SpeechCanvasSettings>("SpeechCanvasSettings");
			speech.SpeechBubble = Blank("Speech bubble");
			speech.ThinkingBubble = Blank("Thinking bubble");
			// The letterbox is a CanvasGroup, so the controller can fade both bars together.
			var letterbox = Ui<CanvasGroup>("Letterbox", t);
			var characters = Ui<Image>("Characters", t);
			speech.Loki = Ui<Image>("Loke", characters.transform);
			speech.Gunther = Ui<Image>("Jormungandr", characters.transform);
			speech.Felix = Ui<Image>("Fenris", characters.transform);
			speech.Hell = Ui<Image>("Hel", characters.transform);
			speech.Einherjer = Ui<Image>("Einherjar", characters.transform);
			speech.Angrboda = Ui<Image>("Angrboda", characters.transform);
			var bubble = Ui<Image>("Speech bubble", t);
			// MainCanvasGroup is a CanvasGroup added on the speech canvas root. While its alpha is
			// 0, Game.Screen reports no text from any part of the speech UI.
			speech.Set("MainCanvasGroup", speech.gameObject.Group()).Set("LetterboxCanvasGroup", letterbox)
				.Set("UpperBar", Ui<Image>("Upper bar", letterbox.transform)).Set("LowerBar", Ui<Image>("Lower bar", letterbox.transform))
				.Set("PauseImage", Ui<Image>("Pause", t)).Set("CharactersImage", characters)
				.Set("SpeechBubbleObject", bubble.GetComponent<RectTransform>()).Set("speechBubbleText", Ui<TextMeshProUGUI>("Text", bubble.transform));
		}

		// Hit/miss and save texts and the banner that slides across the screen.
		static void Feedback()
		{
			var feedback = Canvas<EncounterFeedbackController>("EncounterFeedback", true);
			var t = feedback.transform;
			var banner = Ui<Image>("Banner", t);
			Ui<TextMeshProUGUI>("Text", banner.transform);
			feedback.saveObj = Label("Save", t).gameObject;
			feedback.HitObj = Label("Hit", t).gameObject;
			feedback.MissObj = Label("Miss", t).gameObject;
			feedback.panel = banner.gameObject;
			// All four feedback objects start inactive. Nothing shows, and Game.Screen lists none
			// of their texts, until the controller turns one on.
			foreach (var go in new[] { feedback.saveObj, feedback.HitObj, feedback.MissObj, feedback.panel })
				go.SetActive(false);
			// Fade curve: it rises from 0 to 1 by 0.2, holds at 1 until 0.8, and falls back to 0
			// at 1.
			var fade = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.2f, 1f), new Keyframe(0.8f, 1f), new Keyframe(1f, 0f));
			feedback.SaveStartPosition = new Vector2(0.9f, 0.1f);
			feedback.SaveFloat = new Vector2(0f, 0.05f);
			// The chained assignment stores one AnimationCurve instance in three fields. Editing a
			// key of one curve changes all three; the fade curve two lines below is shared the
			// same way.
			feedback.SaveCurve = feedback.HitMovementCurve = feedback.MissYMovementCurve = Curve();
			// The miss sideways curve goes out to 1 at the halfway point and back to 0 at the end.
			feedback.MissXMovementCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
			feedback.SaveFadeCurve = feedback.HitFadeCurve = feedback.MissFadeCurve = fade;
			feedback.SaveDuration = 2f;
			feedback.HitMissStartPosition = new Vector2(0.5f, 0.6f);
			feedback.HitMissFloat = 0.1f;
			feedback.HitMissDuration = 1.5f;
			feedback.MissXMoveAmount = 0.05f;
			// The array keeps the length it already has. Each slot gets its own new setting
			// object, so no two slots share one.
			for (int i = 0; i < feedback.BannerSettings.Length; i++)
				feedback.BannerSettings[i] = new EncounterFeedbackController.BannerSetting { AnimationCurve = Curve(), AnimationDuration = 2.5f, YPosition = 0.7f };
			feedback.AngerColor = Color.red;
			feedback.FearColor = Color.magenta;
			feedback.HappinessColor = new Color(1f, 0.9f, 0f, 1f);
			feedback.InterestColor = new Color(0f, 1f, 1f, 1f);
			feedback.OffendedColor = new Color(1f, 0.5f, 0f, 1f);
			feedback.SadnessColor = Color.blue;
			feedback.SuspicionColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		}

		// Walking UI: the interact button (a tap on it is the player's interaction), the movement tutorial, time
		// buttons, and the end-game title.
		static GameObject TouchPanel()
		{
			var touch = Canvas<TouchPanelController>("TouchPanel", true);
			var t = touch.transform;
			// This is a persistent call to the player's TriggerInteraction, with a localized
			// label. Game.Click matches either the object name "Interact" or the text it shows.
			var interact = Button("Interact", t, player, "TriggerInteraction", null, "interact");
			var end = Ui<Image>("End game", t);
			Loc("End title", end.transform, "endTitle");
			touch.Set("interactButton", interact.gameObject).Set("interactButtonImage", interact.image).Set("endGameImage", end)
				.Set("hotspotSprite", Blank("Hotspot")).Set("eavesdropSprite", Blank("Eavesdrop")).Set("npcSprite", Blank("NPC"))
				.Set("bridgeSprite", Blank("Bridge")).Set("carSprite", Blank("Car"));

			var movement = Ui<CanvasGroup>("Movement buttons", t);
			Ui<Image>("Left", movement.transform);
			Ui<Image>("Right", movement.transform);
			// The tutorial's movement group and hold hint live on this touch canvas. The hint's
			// key is looked up in the Tutorial dictionary, not Menu.
			tutorial.Set("movementButtons", movement)
				.Set("holdToMove", Loc("Hold to move", t, "holdToMove", Dict.Tutorial).gameObject);

			// The time buttons have no key, so their label is the plain name that Game.Click
			// matches.
			Button("Fast forward", t, time, "FastForward");
			Button("Slow motion", t, time, "StartSlowMotion");
			Button("Stop time", t, time, "StopTime");
			Button("Normal speed", t, time, "ResetScale");
			return touch.gameObject;
		}

		// The encounter: mood text, trust and impatience bars, action panels on either side, flee, skip and back.
		static GameObject EncounterPanel(Transform prefabs)
		{
			var panel = Canvas<EncounterPanelController>("EncounterPanel", true);
			var t = panel.transform;
			panel.encounterUISettings = Asset<EncounterUISettings>("EncounterUISettings");
			// Skip carries two persistent calls, SkipText then SkipBarFilling. Its label is
			// emptied, so Game.Screen shows nothing for it, but Click still finds it by the object
			// name "Skip".
			var skip = Button("Skip", t, panel, "SkipText").Also(panel, "SkipBarFilling");
			skip.GetComponentInChildren<Text>(true).text = "";
			var info = Ui<RectTransform>("NPC info", t);
			var bars = Ui<RectTransform>("Bars", info);
			Loc("Trust", bars, "trust");
			var trust = Ui<Image>("Trust bar", bars);
			Loc("Impatience", bars, "impatience");
			var impatience = Ui<Image>("Impatience bar", bars);
			var debugArea = Ui<RectTransform>("Debug area", t).gameObject;
			// The debug button starts inactive, so Game.Click skips it. GetComponentsInChildren
			// leaves out inactive objects by default.
			var debugButton = Ui<Button>("Debug", t).gameObject;
			debugButton.SetActive(false);
			// The trust bar image fills the persuasion field. The left and right panels hold
			// normal and key actions separately; the four templates come from Prefabs and are
			// built under the inactive holder.
			panel.Set("statusTextLeft", Label("Status left", t)).Set("statusTextRight", Label("Status right", t))
				.Set("encounterImpatienceBarImage", impatience).Set("encounterPersuasionBarImage", trust)
				.Set("barTitleImage", Ui<Image>("Bar title", bars)).Set("NPCInfoPanel", info.gameObject)
				.Set("rotatingPanelRect", info).Set("statusBarsRect", bars)
				.Set("encounterNormalActionsPanelLeft", Ui<RectTransform>("Actions left", t).gameObject)
				.Set("encounterNormalActionsPanelRight", Ui<RectTransform>("Actions right", t).gameObject)
				.Set("encounterKeyActionsPanelLeft", Ui<RectTransform>("Key actions left", t).gameObject)
				.Set("encounterKeyActionsPanelRight", Ui<RectTransform>("Key actions right", t).gameObject)
				.Set("escapeButton", Button("Flee", t, panel, "EscapeEncounter", null, "escape").gameObject)
				.Set("PanelObjectPrefab", Prefabs.Panel(prefabs)).Set("actionPrefab", Prefabs.Action(prefabs))
				.Set("keyActionPrefab", Prefabs.KeyAction(prefabs)).Set("debugElementPrefab", Prefabs.DebugElement(prefabs))
				.Set("debugArea", debugArea).Set("debugButton", debugButton);
			// Back is not stored on the panel; only its click call links it there.
			Button("Back", t, panel, "UnfoldLastOpenPanel", null, "back");
			return panel.gameObject;
		}

		// The notebook: open/close button, the book (page tabs and pages: clues, key characters, stats, menu, settings).
		static GameObject Notebook(Transform prefabs)
		{
			var notebook = Canvas<NotebookController>("Notebook", true);
			var t = notebook.transform;
			var dim = Ui<Image>("Background", t);
			// The open button passes false as OpenCloseBook's argument, through Call's bool case.
			var open = Button("Notebook", t, notebook, "OpenCloseBook", false, "notebook");
			var book = Ui<Image>("Book", t);
			var b = book.transform;
			var foreground = Ui<RectTransform>("Foreground tabs", b);
			var background = Ui<RectTransform>("Background tabs", b);

			var clues = Ui<RectTransform>("Clues page", b);
			Loc("Title", clues, "clues");
			var npcPages = Ui<RectTransform>("NPCs", clues);

			var keys = Ui<RectTransform>("Key characters page", b);
			var flavors = new List<KeyFlavorText>();
			// For each key character, the object is named by its key, and the localized keys are
			// built from it. For example, "hel" uses helName and helFlavor.
			foreach (var (key, type) in new[] { ("jormungandr", KeyCharacterType.Gunther), ("hel", KeyCharacterType.Helen), ("fenris", KeyCharacterType.Fenrir) })
			{
				var flavor = Ui<KeyFlavorText>(key, keys);
				var frame = Ui<RectTransform>("Picture frame", flavor.transform).gameObject;
				frame.SetActive(false);
				flavor.Set("nameText", Loc("Name", flavor.transform, key + "Name")).Set("flavorText", Loc("Flavor", flavor.transform, key + "Flavor"))
					.Set("keyCharacter", type).Set("PictureImage", Ui<Image>("Picture", frame.transform));
				flavors.Add(flavor);
			}
			notebook.keyCharactersList = flavors;
			// The same three entries go into a separate list, so adding to one list leaves the
			// other unchanged.
			notebook.Set("keyTextPanels", new List<KeyFlavorText>(flavors));

			var stats = Ui<StatsPanel>("Stats page", b);
			var types = new List<SetActionType>();
			var abilities = new List<AbilityNotebookUI>();
			string[] actions = { "befriend", "intimidate", "reason", "trick" };
			for (int i = 0; i < actions.Length; i++)
			{
				var type = Loc(actions[i], stats.transform, actions[i], Dict.Action).gameObject.AddComponent<SetActionType>();
				// For each index i, the action type is i and the encounter option is 2*i: befriend
				// 0, intimidate 2, reason 4, trick 6.
				type.Set("actionType", (PlayerStats.ActionType)i).Set("encounterOption", (PlayerStats.EncounterOption)(2 * i));
				types.Add(type);
				var ability = Ui<AbilityNotebookUI>(actions[i] + " abilities", stats.transform);
				// The strong attack needs level 1. The precise attack needs i+2: befriend 2,
				// intimidate 3, reason 4, trick 5.
				ability.Set("name", Loc("Name", ability.transform, actions[i], Dict.Action))
					.Set("strongAttack", Loc("Strong", ability.transform, actions[i] + "Strong", Dict.Action))
					.Set("preciseAttack", Loc("Precise", ability.transform, actions[i] + "Precise", Dict.Action))
					.Set("type", (PlayerStats.ActionType)i).Set("requiredLevelStrongAttack", 1).Set("requiredLevelPreciseAttack", i + 2);
				abilities.Add(ability);
			}
			stats.Set("expText", Label("Experience", stats.transform)).Set("levelText", Label("Level", stats.transform)).Set("Types", types.ToArray());

			var menu = Ui<RectTransform>("Menu page", b);
			Button("Settings", menu, notebook, "OnSettingsButtonPressed", true, "settings");
			Button("Exit to main menu", menu, notebook, "OnExitButtonPressed", null, "exitToMenu");

			var settings = Ui<CanvasGroup>("Settings page", b);
			var s = settings.transform;
			// The int arguments 0 and 1 go through Call's int case as persistent int calls.
			Button("English", s, notebook, "OnLanguageButtonPressed", 0, "english");
			Button("Danish", s, notebook, "OnLanguageButtonPressed", 1, "danish");
			Loc("Music", s, "music");
			// Both volume sliders start at 1. Their change calls are added with no fixed argument.
			var music = Slider("Music slider", s, notebook, "OnMusicChange", 1f);
			Loc("Sound effects", s, "sfx");
			var sfx = Slider("SFX slider", s, notebook, "OnSFXChange", 1f);

			// All four tabs go into the background tabs container; the foreground container is
			// left empty.
			var cluesTab = Button("Clues", background, notebook, "OnNPCCluePanelPressed", true, "clues");
			var keysTab = Button("Key characters", background, notebook, "OnKeyCharactersPanelPressed", true, "keyCharacters");
			foreach (var flavor in flavors) // the book opens on the key character page, so opening marks them too
			{
				keysTab.Also(flavor, "UpdateFlavorText");
				open.Also(flavor, "UpdateFlavorText");
			}
			// After OnStatsPanelPressed, the stats tab also refreshes the stats page and then
			// every ability row, in the order they were added.
			var statsTab = Button("Stats", background, notebook, "OnStatsPanelPressed", true, "stats").Also(stats, "UpdateStats");
			foreach (var ability in abilities)
				statsTab.Also(ability, "UpdateAttributes");
			var menuTab = Button("Menu", background, notebook, "OnMenuPressed", true, "menu");

			// The older clue book: a panel of its own, switched by its button.
			var clueBook = notebook.gameObject.AddComponent<NotebookPanelController>();
			var clueBookPage = Ui<RectTransform>("Clue book page", t).gameObject;
			Label("Clue book title", clueBookPage.transform, "Cluebook");
			clueBookPage.SetActive(false);
			clueBook.Set("notebookGameObject", clueBookPage);
			Button("Clue book", t, clueBook, "ClueBookPanelSwitch");
			// The active rectangle spans 800 by 600 around the centre. The disabled one has the
			// same 800 by 600 size but sits 1000 lower (from -1300 to -700) and is turned 15
			// degrees.
			notebook.Set("notebookUISettings", Asset<NotebookUISettings>("NotebookUISettings"))
				.Set("Active_offsetMin", new Vector2(-400f, -300f)).Set("Active_offsetMax", new Vector2(400f, 300f))
				.Set("Disabled_offsetMin", new Vector2(-400f, -1300f)).Set("Disabled_offsetMax", new Vector2(400f, -700f)).Set("Disabled_zRotation", 15f)
				.Set("MainNotebookPanel", book.GetComponent<RectTransform>()).Set("ForegroundButtons", foreground.gameObject)
				.Set("BackgroundButtons", background.gameObject).Set("BackgroundImage", dim).Set("NotebookMainImage", book)
				.Set("OpenCloseBookButton", open.gameObject).Set("OpenMenuButton", menuTab).Set("OpenNpcCluesButton", cluesTab)
				.Set("OpenKeyCharactersButton", keysTab).Set("openStatsButton", statsTab).Set("SettingsButtons", settings)
				.Set("MusicSlider", music).Set("SFXSlider", sfx).Set("MenuPanel", menu.gameObject).Set("MenuPanelSprite", Blank("Menu page"))
				.Set("NPCCluesMainPanel", clues.gameObject).Set("NPCCluesPanel", npcPages.gameObject).Set("NPCPanelPrefab", Prefabs.NpcCluePanel(prefabs))
				.Set("NPCPanelSprite", Blank("Clues page")).Set("keyCharactersPanel", keys.gameObject).Set("keyCharactersPanelSprite", Blank("Key characters page"))
				.Set("statPanel", stats.gameObject).Set("statsPanelSprite", Blank("Stats page"))
				.Set("settingsPanel", settings.gameObject).Set("settingsPanelSprite", Blank("Settings page"));
			return notebook.gameObject;
		}

		static GameObject GameOver()
		{
			var over = Canvas<GameOverPanelController>("GameOverPanel", true);
			// Alpha starts at 0. Game.Texts stops at an enabled CanvasGroup with alpha at or below
			// 0, so the whole game over panel reads as empty until the controller raises alpha
			// through fadeInCanvasGroup.
			var group = over.gameObject.Group();
			group.alpha = 0f;
			over.Set("fadeInCanvasGroup", group);
			Loc("Title", over.transform, "gameOver");
			Button("Main menu", over.transform, over, "MainMenu", null, "mainMenu");
			Button("Continue", over.transform, over, "Continue", null, "continue");
			return over.gameObject;
		}

		// Level complete: the level-up rows (points to spend on attributes) and the next level button.
		static GameObject GameWin(Transform prefabs)
		{
			var win = Canvas<GameWinPanelController>("GameWinPanel", true);
			var t = win.transform;
			Loc("Title", t, "levelComplete");
			Loc("Points left", t, "pointsLeft");
			// The LevelUpController shares the win panel's root. It receives the stat row
			// template, the area for rows and the points text.
			win.gameObject.AddComponent<LevelUpController>().Set("statLevelUpPrefab", Prefabs.StatModifier(prefabs))
				.Set("statArea", Ui<RectTransform>("Stats", t).gameObject).Set("pointsLeftText", Label("Points", t));
			win.Set("nextLevelButton", Button("Next level", t, win, "NextLevel", null, "nextLevel"));
			return win.gameObject;
		}

		// Encounter test mode: the player's stats, the NPC's personality and level, and a start button.
		static GameObject EncounterTestCanvas()
		{
			var test = Canvas<EncounterTest>("EncounterTestCanvas", true);
			var t = test.transform;
			// Each stat gets a Text label and an InputField with the same name. Game.Type looks
			// only at InputFields, so "type befriend 12" reaches the field, not the label.
			foreach (var stat in new[] { "befriend", "break", "intimidate", "reason", "trick" })
			{
				Label(stat, t, stat);
				var field = Ui<InputField>(stat, t);
				field.textComponent = Label("Text", field.transform);
				// Each field starts at "10". The controller's ValueText field holds the field's
				// Text component, not the InputField itself.
				field.text = "10";
				test.Set(stat + "ValueText", field.textComponent);
			}
			Loc("Personality", t, "personality");
			// One button per personality value, from 0 up to SuperOmega inclusive. Each is named
			// by its enum name and passes its index as an int argument.
			for (int i = 0; i <= (int)Personality.PersonalityType.SuperOmega; i++)
				Button(((Personality.PersonalityType)i).ToString(), t, test, "SetPersonalityAlpha", i);
			Loc("NPC level", t, "npcLevel");
			Button("-", t, test, "DecreaseLevel");
			// The level label starts at "1", between the buttons that decrease and increase it.
			test.levelText = Label("Level", t, "1");
			Button("+", t, test, "IncreaseLevel");
			Button("Start encounter", t, test, "StartEncounter", null, "startEncounter");
			return test.gameObject;
		}
	}
}
