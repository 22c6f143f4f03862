// Rule tests for clues: the clue book keeps one clue per type per NPC and key clues per key character; a hotspot
// makes the clue its type says for its owner, or none (and is then not interactable); an eavesdrop spot keeps its hotspot
// at its place.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Loke.Tests
{
	public class ClueRulesTests
	{
		[Fact]
		public void CluebookKeepsOneClueOfEachTypePerNpc()
		{
			World.InLevel();
			var book = new Cluebook();
			var updates = new List<int>();
			// Records the NPC ID on each UpdateNotebook event, so the list shows how many
			// additions the book actually announced.
			EventController.Subscribe(GameEvent.UpdateNotebook, args => updates.Add(((NotebookUpdated_Args)args).NPC_ID));
			TestNpc a = new TestNpc(NPCType.Procedural), b = new TestNpc(NPCType.Procedural);
			var name = new NameClue(a);
			// Adding the same clue instance twice must announce it only once, giving a single
			// entry for a.
			book.AddClue(name);
			book.AddClue(name);
			Assert.Equal(new[] { a.GetID() }, updates);
			// A second, separate NameClue for a must not add a second name entry, while b's name
			// clue is kept apart under b.
			foreach (var clue in new Clue[] { new NameClue(a), new StrengthClue(a), new NameClue(b) })
				book.AddClue(clue);

			var found = book.GetDiscoveredCluesForNPC(a).ConvertAll(c => c.Type);
			// Sorting makes the check independent of the order the book returns clues; the
			// expected array assumes Name sorts before Strength in ClueTypes.
			found.Sort();
			Assert.Equal(new[] { Clue.ClueTypes.Name, Clue.ClueTypes.Strength }, found);
			Assert.Single(book.GetDiscoveredCluesForNPC(b));
		}

		[Fact]
		public void CluebookKeepsKeyCluesPerKeyCharacter()
		{
			World.InLevel();
			var level = LevelController.Instance;
			var book = new Cluebook();
			var pages = new List<KeyCharacterType>();
			EventController.Subscribe(GameEvent.UpdateKeyCharacterNotebook, args => pages.Add(((NotebookUpdated_Args)args).type));
			// Gunther appears twice on purpose: key clues are not deduplicated, so Gunther ends
			// with two clues and every addition fires a page update.
			foreach (var owner in new[] { KeyCharacterType.Gunther, KeyCharacterType.Helen, KeyCharacterType.Gunther })
			{
				// The level's current key character is set to each owner before adding, so it
				// matches the owner passed to AddClue.
				level.CurrentKeyCharacter = owner;
				book.AddClue(new GateKey(null), owner);
			}

			Assert.Equal(2, book.GetDiscoveredKeyClues(KeyCharacterType.Gunther).Count);
			Assert.Single(book.GetDiscoveredKeyClues(KeyCharacterType.Helen));
			Assert.Empty(book.GetDiscoveredKeyClues(KeyCharacterType.Fenrir));
			Assert.Equal(new[] { KeyCharacterType.Gunther, KeyCharacterType.Helen, KeyCharacterType.Gunther }, pages);
		}

		[Theory]
		[InlineData(Clue.ClueTypes.Name, NPCType.Procedural, true)]
		[InlineData(Clue.ClueTypes.Pictorial, NPCType.Procedural, true)]
		[InlineData(Clue.ClueTypes.Strength, NPCType.Procedural, true)]
		[InlineData(Clue.ClueTypes.Weakness, NPCType.Procedural, true)]
		[InlineData(Clue.ClueTypes.Key, NPCType.Procedural, true)]
		[InlineData(Clue.ClueTypes.Lift, NPCType.Gluttony, true)]
		[InlineData(Clue.ClueTypes.Lift, NPCType.Procedural, false)]
		[InlineData(Clue.ClueTypes.None, NPCType.Procedural, false)]
		public void HotspotMakesTheClueOfItsTypeOrNoneAndIsThenNotInteractable(Clue.ClueTypes type, NPCType owner, bool makes)
		{
			World.InLevel();
			var npc = new TestNpc(owner);
			var hotspot = new Hotspot("drawer", 1f, Vector3.zero, InteractableType.Hotspot, type, true, true);
			hotspot.SetClue(npc);

			// A hotspot that holds no clue must also be non-interactable, so both flags are
			// expected to agree with makes.
			Assert.Equal((makes, makes), (hotspot.ContainsClue, hotspot.IsInteractable));
			// For the false cases (a Lift clue with a Procedural owner, or type None), nothing
			// more is checked.
			if (!makes)
				return;
			Assert.Equal(type, hotspot.ContainedClue.Type);
			// A key clue has no NPC owner; instead its GateKeyOwner is the level's current key
			// character.
			Assert.Same(type == Clue.ClueTypes.Key ? null : npc, hotspot.ContainedClue.ClueOwner);
			if (type == Clue.ClueTypes.Key)
				Assert.Equal(LevelController.Instance.CurrentKeyCharacter, ((GateKey)hotspot.ContainedClue).GateKeyOwner);
		}

		// An eavesdrop spot makes a hotspot of its own, which it keeps at its place and range.
		[Fact]
		public void EavesdropSpotKeepsItsHotspotInPlace()
		{
			World.Empty();
			var spot = new GameObject("Eavesdrop");
			// The From and To children exist before Initialize runs, so the controller sees them
			// when it builds its hotspot.
			new GameObject("From").transform.SetParent(spot.transform);
			new GameObject("To").transform.SetParent(spot.transform);
			var eavesdrop = spot.AddComponent<EavesdropController>();
			eavesdrop.Initialize();
			Assert.Equal(InteractableType.Eavesdrop, eavesdrop.Hotspot.Type);
			// The position and range change after Initialize and are checked only after a
			// Host.Step, so the hotspot must pick them up during a frame rather than keep the
			// values it had at Initialize.
			spot.transform.position = new Vector3(2f, 0f, 1f);
			eavesdrop.InteractionRange = 2f;
			Host.Step();
			Assert.Same(eavesdrop, eavesdrop.Hotspot.controller);
			Assert.Equal((new Vector3(2f, 0f, 1f), 2f), (eavesdrop.Hotspot.Position, eavesdrop.Hotspot.InteractionRange));
		}
	}
}
