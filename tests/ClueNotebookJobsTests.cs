// Job tests J7 (searching hotspots finds clues that reach the notebook) and J11 (the notebook's pages), played with a
// player's commands from the main menu.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Example;
using G = Example.Game;

namespace Loke.Tests
{
	public class ClueNotebookJobsTests
	{
		static NotebookController Book => NotebookController.Instance;

		// Enters Room 1 (its NPC placed) and walks deeper for the given seconds.
		static void IntoRoom1(float seconds)
		{
			World.PlayWithNpcs();
			// Two seconds right reaches Room 1's door; the three-second wait covers the change of
			// area.
			G.Move(1f, 2f);
			Assert.True(G.Click("Interact"));
			G.Wait(3f);
			G.Move(-1f, seconds);
		}

		[Fact]
		public void SearchingFindsEachClueOnceAndTheNotebookShowsIt()
		{
			IntoRoom1(0.5f);
			var results = new List<string>();
			EventController.Subscribe(GameEvent.Search, a => results.Add(((Search_EventArgs)a).InteractionResult));
			var keys = new List<KeyCharacterType>();
			EventController.Subscribe(GameEvent.UpdateKeyCharacterNotebook, a => keys.Add(((NotebookUpdated_Args)a).type));
			var room = LevelController.Instance.CurrentLevel.Areas[1];
			var clues = room.Hotspots.Select(h => h.ContainedClue).ToArray(); // name, picture, strength, weakness
			int posted = AkSoundEngine.PostedEvents.Count;
			Assert.True(G.Click("Interact")); // the desk: a name clue
			// The result is the clue's description in double quotes.
			Assert.Equal(new[] { "\"" + clues[0].GetClueDescription() + "\"" }, results);
			var sounds = AkSoundEngine.PostedEvents.Skip(posted).Select(e => e.eventId).ToList();
			Assert.Contains(World.SoundId(SoundBank.Event.SearchSucces), sounds);
			Assert.Contains(World.SoundId(SoundBank.Event.TakeNote), sounds);
			G.Wait(0.1f);
			Assert.False(G.Click("Interact")); // searched: nothing more to find there
			Assert.Single(results);
			var page = Book.GetComponentsInChildren<NPCCluePanel>().Single();
			// \r is removed, so the name and room match whichever line break the screen text uses.
			Assert.Contains(room.Owner.Name + "\n" + "Room 1", G.Screen().Replace("\r", ""));

			// Three more hotspots, each half a second further left.
			foreach (var _ in new[] { "wardrobe", "suitcase", "wall (eavesdrop)" })
			{
				G.Move(-1f, 0.5f);
				Assert.True(G.Click("Interact"));
			}
			G.Wait(0.1f);
			// One result per hotspot, four in all.
			Assert.Equal(4, results.Count);
			Assert.True(page.Get("BackgroundPictureObject") is GameObject frame && frame.activeSelf);
			Assert.NotNull(((Image)page.Get("PictureImage")).sprite);
			var lines = page.GetComponentsInChildren<NPC_ClueTextElement>().Select(e => e.TextComponent.text).ToArray();
			// Only the strength and weakness clues become text lines; the name and picture clues
			// show as the header and the picture.
			Assert.Equal(clues.Skip(2).Select(c => "- " + c.GetClueDescription()), lines);
			Assert.All(lines, l => Assert.Contains(l, G.Screen()));

			G.Move(1f, 2f); // out, and into Room 2 where the desk holds the key clue
			Assert.True(G.Click("Interact"));
			G.Wait(3f);
			G.Move(1f, 2f);
			Assert.True(G.Click("Interact"));
			G.Wait(3f);
			G.Move(-1f, 0.5f);
			Assert.True(G.Click("Interact"));
			// Only the key clue updates a key character page, and it is Fenrir's.
			Assert.Equal(new[] { KeyCharacterType.Fenrir }, keys);
			Assert.Single(Player.Instance.MyClueBook.GetDiscoveredKeyClues(KeyCharacterType.Fenrir));
			Assert.Single(Book.GetComponentsInChildren<NPCCluePanel>()); // no NPC page for a key clue
		}

		[Fact]
		public void NotebookOpensItsPagesStopsTimeAndExitsToTheMenu()
		{
			IntoRoom1(2.5f);
			Assert.True(G.Click("Notebook"));
			G.Wait(0.5f);
			// The open notebook stops time.
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Book.keyCharactersPanel.activeInHierarchy);
			Color Name(string key) => ((Text)Book.keyCharactersList.Single(k => k.name == key).Get("nameText")).color;
			Assert.Equal(Color.red, Name("fenris")); // the level's key character is marked
			Assert.NotEqual(Color.red, Name("hel"));
			Assert.False(G.Click("Key characters")); // the open page's tab is not clickable

			Assert.True(G.Click("Stats"));
			G.Wait(0.1f);
			Assert.False(G.Click("Stats"));
			// A new game starts at 0 of 100 XP.
			Assert.Contains("XP.: 0 / 100", G.Screen());
			Assert.All(Book.statPanel.GetComponentsInChildren<SetActionType>(), t => Assert.Equal(Color.red, t.GetComponent<Text>().color)); // each has an action
			var befriend = Book.statPanel.GetComponentsInChildren<AbilityNotebookUI>()[0];
			Assert.Equal((Color.red, Color.red), (((Text)befriend.Get("strongAttack")).color, ((Text)befriend.Get("name")).color));
			Assert.NotEqual(Color.red, ((Text)befriend.Get("preciseAttack")).color); // unlocked at level 2

			Assert.True(G.Click("Clues"));
			Assert.False(G.Click("Clues"));
			Assert.True(G.Click("Menu"));
			Assert.False(G.Click("Menu"));
			Assert.True(G.Click("Settings"));
			Assert.True(G.Click("English"));
			G.Wait(0.5f);
			// Choosing English shows the settings text in English.
			Assert.Contains("Sound effects", G.Screen());
			Assert.True(G.Click("Notebook"));
			G.Wait(0.5f);
			// Closing the notebook lets time run again.
			Assert.Equal(1f, Time.timeScale);

			var clueBook = Book.GetComponent<NotebookPanelController>(); // the older clue book switches its own panel
			int posted = AkSoundEngine.PostedEvents.Count;
			Assert.True(G.Click("Clue book"));
			Assert.True(((GameObject)clueBook.Get("notebookGameObject")).activeSelf);
			Assert.True(G.Click("Clue book"));
			Assert.False(((GameObject)clueBook.Get("notebookGameObject")).activeSelf);
			// One open and one close sound, in that order, and nothing else.
			Assert.Equal(new uint[] { World.SoundId(SoundBank.Event.OpenNoteBook), World.SoundId(SoundBank.Event.CloseNoteBook) },
				AkSoundEngine.PostedEvents.Skip(posted).Select(p => p.eventId));

			Assert.True(G.Click("Interact")); // an encounter: the notebook is put away, then back for the battle
			Assert.False(Book.gameObject.activeSelf);
			G.Wait(0.2f);
			Assert.True(Book.gameObject.activeSelf);

			Assert.True(G.Click("Notebook"));
			Assert.True(G.Click("Menu"));
			Assert.True(G.Click("Exit to main menu"));
			G.Wait(1f);
			// The state line begins with the menu scene and the menu state.
			Assert.StartsWith("scene=Menu state=Menu", G.State());
		}
	}
}
