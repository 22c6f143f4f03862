// Rule tests for clues: the clue book keeps one clue per type per NPC and key clues per key character; a hotspot
// makes the clue its type says for its owner, or none (and is then not interactable).
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ClueRulesTests
	{
		// An NPC built as the game's NPCs are, without the parts that place it in a level.
		class Npc : NPC
		{
			public Npc(NPCType type) : base(type, Personality.PersonalityType.Beta, new Area(), new Area(), 1, null, false, false, true)
			{
				Name = "Tester " + GetID();
			}
		}

		// Boots to the main menu and enters the first game level (its LevelController names the key character).
		static void InLevel()
		{
			World.Boot();
			GameController.Instance.NextLevel();
			Example.Game.Wait(0.3f);
			Assert.False(LevelController.IsNull());
		}

		[Fact]
		public void CluebookKeepsOneClueOfEachTypePerNpc()
		{
			InLevel();
			var book = new Cluebook();
			var updates = new List<int>();
			EventController.Subscribe(GameEvent.UpdateNotebook, args => updates.Add(((NotebookUpdated_Args)args).NPC_ID));
			Npc a = new Npc(NPCType.Procedural), b = new Npc(NPCType.Procedural);
			var name = new NameClue(a);
			book.AddClue(name);
			book.AddClue(name);
			Assert.Equal(new[] { a.GetID() }, updates);
			foreach (var clue in new Clue[] { new NameClue(a), new StrengthClue(a), new NameClue(b) })
				book.AddClue(clue);

			var found = book.GetDiscoveredCluesForNPC(a).ConvertAll(c => c.Type);
			found.Sort();
			Assert.Equal(new[] { Clue.ClueTypes.Name, Clue.ClueTypes.Strength }, found);
			Assert.Single(book.GetDiscoveredCluesForNPC(b));
		}

		[Fact]
		public void CluebookKeepsKeyCluesPerKeyCharacter()
		{
			InLevel();
			var level = LevelController.Instance;
			var book = new Cluebook();
			var pages = new List<KeyCharacterType>();
			EventController.Subscribe(GameEvent.UpdateKeyCharacterNotebook, args => pages.Add(((NotebookUpdated_Args)args).type));
			foreach (var owner in new[] { KeyCharacterType.Gunther, KeyCharacterType.Helen, KeyCharacterType.Gunther })
			{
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
			InLevel();
			var npc = new Npc(owner);
			var hotspot = new Hotspot("drawer", 1f, Vector3.zero, InteractableType.Hotspot, type, true, true);
			hotspot.SetClue(npc);

			Assert.Equal((makes, makes), (hotspot.ContainsClue, hotspot.IsInteractable));
			if (!makes)
				return;
			Assert.Equal(type, hotspot.ContainedClue.Type);
			Assert.Same(type == Clue.ClueTypes.Key ? null : npc, hotspot.ContainedClue.ClueOwner);
			if (type == Clue.ClueTypes.Key)
				Assert.Equal(LevelController.Instance.CurrentKeyCharacter, ((GateKey)hotspot.ContainedClue).GateKeyOwner);
		}
	}
}
