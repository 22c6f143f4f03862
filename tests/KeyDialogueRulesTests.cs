// Rule tests of a key character's dialogue tree: the line said for a choice, the choices offered, the end node.
using System.Linq;
using Xunit;
using Outcome = EncounterOutcome.OutcomeType;

namespace Loke.Tests
{
	public class KeyDialogueRulesTests
	{
		// The first level's key character, given Hel's dialogue (its first node has an option answered with other words),
		// is met with its start dialogue; returns the encounter and the first node.
		static (Encounter, KeyEncounterData) MeetHel()
		{
			World.PlayWithNpcs();
			var key = (KeyCharacter)World.Npc("Room 3");
			Assert.True(key.HasStartKey);
			// The type is changed after the start-key check and before the talk, so the encounter
			// uses Hel's dialogue.
			key.Type = KeyCharacterType.Helen;
			var e = World.Talk(key);
			Assert.True(e.KeyNode.IsFirstNode);
			return (e, e.KeyNode);
		}

		/// <summary>
		/// Option i is the key action in choice slot i.
		/// </summary>
		static EncounterAction Option(int index) => Player.Instance.MyPlayerStats.KeyEncounterActions[index];

		// The options offered are the node's enabled choices, under the choices' texts.
		static void AssertOffered(Encounter e, KeyEncounterData node)
		{
			var enabled = Enumerable.Range(0, 4).Where(i => !node.IsChoiceDisabled[i]).ToArray();
			Assert.NotEmpty(enabled);
			// Offered in slot order, with disabled slots skipped.
			Assert.Equal(enabled.Select(i => Option(i).ActionType), e.GetEncounterActions().Select(a => a.ActionType));
			Assert.Equal(enabled.Select(i => node.PlayerChoices[i]), enabled.Select(i => Option(i).getDisplayname()));
		}

		// Picking an option: Loke says the choice's text, or its answer when the option uses one; the character answers
		// with the next node's line, and the next node's enabled choices are offered.
		[Theory]
		[InlineData(0, true)]
		[InlineData(1, false)]
		public void AnOptionSaysItsChoiceOrAnswerAndMovesToTheNextNode(int option, bool usesChoice)
		{
			var (e, first) = MeetHel();
			AssertOffered(e, first);
			Assert.Equal(usesChoice, first.IsUsingChoice[option]);

			e.PerformKeyCharacterAction(Option(option));
			Assert.Equal(usesChoice ? first.PlayerChoices[option] : first.PlayerAnswers[option], e.PlayerSentence);
			// The choice and the answer must differ, or the test could not tell which was said.
			Assert.NotEqual(usesChoice ? first.PlayerAnswers[option] : first.PlayerChoices[option], e.PlayerSentence);
			Assert.Same(first.NextNode[option], e.KeyNode);
			Assert.Equal(e.KeyNode.KeyCharacterTalkText, e.NPCResponse);
			Assert.False(e.KeyNode.IsEndNode);
			Assert.Empty(e.Outcomes);
			AssertOffered(e, e.KeyNode);
		}

		// Reaching the end node wins the character with a trust of 80 or more and loses it below; either way the
		// encounter ends and the options lose their texts.
		[Theory]
		[InlineData(79, Outcome.KeyCharacterLose)]
		[InlineData(80, Outcome.KeyCharacterWin)]
		public void TheEndNodeWinsWithTrust80(int trust, Outcome outcome)
		{
			var (e, _) = MeetHel();
			// 79 and 80 sit on either side of the threshold.
			e.Trust = trust;
			// Always takes the first option, ten steps at most.
			for (int step = 0; step < 10 && !e.KeyNode.IsEndNode; step++)
			{
				Assert.False(e.encounterEnded);
				e.PerformKeyCharacterAction(Option(0));
			}
			Assert.True(e.KeyNode.IsEndNode);
			Assert.True(e.encounterEnded);
			Assert.Equal(new[] { outcome }, e.Outcomes);
			Assert.Equal(e.KeyNode.KeyCharacterTalkText, e.NPCResponse);
			// Once the encounter ends, the options' display names are null.
			Assert.All(Player.Instance.MyPlayerStats.KeyEncounterActions, a => Assert.Null(a.getDisplayname()));
		}
	}
}
