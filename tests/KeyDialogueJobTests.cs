// Job J9: the level's key character (Fenrir) talked to from the start: its start dialogue walks the tree to an end
// node, reached without trust, which is a loss; the battle part won leads to its end dialogue, and the key character win
// puts its picture in the notebook.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Act = PlayerStats.ActionType;
using Outcome = EncounterOutcome.OutcomeType;
using static Example.Game;

namespace Loke.Tests
{
	public class KeyDialogueJobTests
	{
		/// <summary>
		/// Leaves out the battle action buttons, which are also of this type, so only the dialogue
		/// choices remain.
		/// </summary>
		static KeyEncounterActionController[] KeyButtons => Object.FindObjectsOfType<KeyEncounterActionController>()
			.Where(b => !(b is EncounterActionController)).ToArray();

		// Plays a dialogue from its current node: the lines show in the speech canvas (a tap goes on), the key action buttons
		// are the node's enabled choices, and the first is chosen, until an end node. Returns the outcomes of the end node.
		static Outcome[] Dialogue()
		{
			var encounter = Hands.Current;
			var node = encounter.KeyNode;
			// The first line is Loke's or the character's, as the node says.
			Assert.Contains(node.IsPlayerFirst ? node.PlayerStartText : node.KeyCharacterTalkText, Screen());
			for (int step = 0; step < 6 && !node.IsEndNode; step++)
			{
				// Taps the lines on until the choices appear: eight taps at most, 0.5 s apart.
				for (int tap = 0; tap < 8 && KeyButtons.Length == 0; tap++, Wait(0.5f))
					Tap();
				Assert.Contains(node.KeyCharacterTalkText, Screen());
				Assert.Equal((int)SoundBank.Music.KCDialogue, AudioManager.Instance.GetState(1844459222)); // the Music group: dialogue music
				// A node has four choice slots; disabled ones get no button.
				var enabled = Enumerable.Range(0, 4).Where(i => !node.IsChoiceDisabled[i]).ToArray();
				Assert.Equal(enabled.Select(i => node.PlayerChoices[i]), KeyButtons.Select(b => b.GetComponentInChildren<Text>().text));
				Hands.Press(node.PlayerChoices[enabled[0]]);
				Tap(); // while Loke's line appears: it shows whole, and stays until the next tap
				Assert.Contains(encounter.PlayerSentence, Screen());
				Wait(1f);
				Assert.Contains(encounter.PlayerSentence, Screen());
				// Follows the branch just picked, to check the encounter moved along the same
				// branch.
				node = node.NextNode[enabled[0]];
				Assert.Same(node, encounter.KeyNode);
			}
			bool shown = false;
			// The end line may show at any of the taps, so sightings are gathered over all of
			// them.
			for (int tap = 0; tap < 6; tap++, Wait(0.5f))
			{
				shown |= Screen().Contains(node.KeyCharacterTalkText);
				Tap();
			}
			Assert.True(shown);
			// Copied now, before the later play changes the outcomes.
			return encounter.Outcomes.ToArray();
		}

		[Fact]
		public void AKeyCharacterTalksFightsAndIsWon()
		{
			World.Play(5f);
			Move(1f, 6f);
			Hands.Press("Interact");
			Wait(3f);
			Move(-1f, 1f);
			var fenrir = (KeyCharacter)World.Npc("Room 3");
			Assert.Equal(LevelController.Instance.CurrentKeyCharacter, fenrir.Type);
			Hands.TalkTo(fenrir);
			Wait(1f);

			var outcomes = Dialogue();
			Assert.Contains(Outcome.KeyCharacterLose, outcomes); // an end node without trust 80
			// The start dialogue is used up, so the next talk goes straight to the battle part.
			Assert.False(fenrir.HasStartKey);

			string seen = "";
			// Ten turns at most, fleeing included, so the fight cannot run on forever.
			for (int turn = 0; turn < 10 && !fenrir.HasBeenBeaten; turn++)
			{
				if (Hands.Current.Impatience > 50) // two misses: flee before a third, and talk again
				{
					Hands.Press("Flee");
					Wait(1f);
					Hands.TalkTo(fenrir);
					Wait(1f);
				}
				seen += Hands.Turn(Act.Trick); // a level 2 Delta's weakness
			}
			Assert.Contains(fenrir.Agent.NpcController.EncounterOutroWinText.GetText(), seen); // the win banner
			Wait(1f);
			Assert.True(Hands.Current.KeyNode.IsFirstNode); // the end dialogue, in an encounter of its own
			Dialogue();
			Wait(2f);
			Assert.Null(Hands.Current);
			Assert.True(Hands.Walking);
			Assert.True(Hands.Last.encounterWin && Hands.Last.encounterCompletelyEnded);
			Assert.Contains(Outcome.KeyCharacterWin, Hands.Last.Outcomes);
			var flavor = NotebookController.Instance.keyCharactersList.Single(k => k.GetKeyCharType() == fenrir.Type);
			// The picture is the first image with a sprite; its parent being active means the
			// notebook shows it.
			var picture = flavor.GetComponentsInChildren<Image>(true).First(i => i.sprite != null);
			Assert.True(picture.transform.parent.gameObject.activeSelf);
			Assert.True(fenrir.HasBeenInteractedWith);
		}
	}
}
