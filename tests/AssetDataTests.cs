// Asset data tests: every localization key the code and the scenes read is there in English and in Danish, and every
// key character conversation the encounters read is a dialogue tree whose choices all lead on to an end node.
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Dict = LocalizationController.SelectDictionary;

namespace Loke.Tests
{
	public class AssetDataTests
	{
		static readonly string[] Actions = { "befriend", "intimidate", "reason", "trick" };

		// The keys the game's code asks for (LocalizationController.GetDictionaryText callers under src/).
		static IEnumerable<(Dict, string)> CodeKeys()
		{
			foreach (var mood in new[] { "status", "anger", "fear", "happy", "interested", "neutral", "offended", "sadness", "suspicion" })
				yield return (Dict.Mood, mood);
			// The actions and the two attack kinds, then each action with Strong and Precise, e.g.
			// befriendStrong.
			foreach (var action in Actions.Concat(new[] { "precise", "strong" }))
				yield return (Dict.Action, action);
			foreach (var action in Actions)
			{
				yield return (Dict.Action, action + "Strong");
				yield return (Dict.Action, action + "Precise");
			}
			var feedback = new[] { "EncounterStarted", "Mood_You_Made_Them", "Win", "Win_Exp_Gain", "Lose", "LevelUp", "LevelUp_Action_Unlocked", "Save", "strongAgainst", "weakAgainst" }
				.Concat(new[] { "Hit_", "Miss_" }.SelectMany(h => new[] { "0-20", "30-70", "80-100" }.Select(r => h + r)))
				.Concat(Enum.GetNames(typeof(StatusEffect.StatusType)).Select(s => "Mood_" + s));
			foreach (var key in feedback)
				yield return (Dict.EncounterFeedback, key);
			var tutorials = AssetDatabase.Get<TutorialSettings>("TutorialSettings");
			foreach (var key in new[] { tutorials.EncounterTutorialLocalizationKey, tutorials.LevelUpTutorialLocalizationKey, tutorials.LoseKeyEncounterLocalizationKey, tutorials.EinhajerSpawnLocalizationKey })
				yield return (Dict.Tutorial, key);
			yield return (Dict.Tutorial, (string)TutorialController.Instance.Get("clueTutorialLocalizationKey"));
		}

		// The keys the scenes' texts show: every LocalizeText of every scene in the build, prefabs included.
		static IEnumerable<(Dict, string)> SceneKeys()
		{
			foreach (var (path, _) in Example.Game.Scenes.Skip(2))
				if (SceneManager.GetActiveScene().path != path)
					SceneManager.LoadScene(path, LoadSceneMode.Additive);
			// One step lets the additively loaded scenes appear among the roots.
			Host.Step();
			return Host.Roots().SelectMany(root => root.GetComponentsInChildren<LocalizeText>(true))
				.Select(text => (text.LocalizationDictionary, text.LocalizationKey)).Distinct().ToList();
		}

		[Theory]
		[InlineData(Settings.SelectableLanguages.English)]
		[InlineData(Settings.SelectableLanguages.Danish)]
		public void EveryLocalizationKeyReadIsThereInBothLanguages(Settings.SelectableLanguages language)
		{
			World.Boot();
			var keys = CodeKeys().Concat(SceneKeys()).ToList();
			var localization = LocalizationController.Instance;
			localization.SelectLanguage(language);
			localization.UpdateLanguage();
			// A key counts as missing when its text is blank or is the controller's unknown-key
			// text.
			var missing = keys.Where(k => string.IsNullOrWhiteSpace(localization.GetDictionaryText(k.Item2, k.Item1))
				|| localization.GetDictionaryText(k.Item2, k.Item1) == LocalizationController.UnknownKeyText).ToList();
			// Guards against the key lists coming out empty and the check passing on nothing.
			Assert.True(keys.Count > 60, "keys found: " + keys.Count);
			Assert.Empty(missing);
		}

		[Theory]
		[InlineData("English")]
		[InlineData("Danish")]
		public void EveryConversationIsADialogueTreeWhoseChoicesLeadToAnEndNode(string language)
		{
			World.Empty();
			var handler = AssetDatabase.Get<KeyCharacterHandler>("KeyCharacterHandler_" + language);
			Assert.NotNull(handler);
			var problems = new List<string>();
			// Every KeyEncounterData[] field is found by reflection, so a new one is checked
			// without changing the test.
			foreach (var field in typeof(KeyCharacterHandler).GetFields().Where(f => f.FieldType == typeof(KeyEncounterData[])))
			{
				var conversations = (KeyEncounterData[])field.GetValue(handler);
				// The encounter reads meet index 1 (no start key) and 2 (start key found)
				if (conversations == null || conversations.Length < 2)
					problems.Add(field.Name + ": fewer than two conversations");
				else
					foreach (var start in conversations)
						Walk(field.Name, start, new List<KeyEncounterData>(), problems);
			}
			Assert.Empty(problems);
		}

		// Follows every enabled choice (the ones the encounter offers) from node; each path must reach an end node.
		static void Walk(string where, KeyEncounterData node, List<KeyEncounterData> path, List<string> problems)
		{
			if (node == null)
			{
				problems.Add(where + ": a choice leads nowhere");
				return;
			}
			where += " > " + node.name;
			// The path holds only the nodes on the way down, so a node reached by two routes is
			// not a loop; only a return to an ancestor is.
			if (path.Contains(node))
			{
				problems.Add(where + ": a loop");
				return;
			}
			if (node.IsEndNode)
				return;
			// Each of the five arrays is read by choice index 0 to 3.
			if (node.PlayerChoices.Length != 4 || node.IsChoiceDisabled.Length != 4 || node.NextNode.Length != 4 || node.IsUsingChoice.Length != 4 || node.PlayerAnswers.Length != 4)
			{
				problems.Add(where + ": not four choices");
				return;
			}
			// Disabled choices are not offered, so their next nodes are not followed.
			var choices = Enumerable.Range(0, 4).Where(i => !node.IsChoiceDisabled[i]).ToList();
			if (choices.Count == 0)
				problems.Add(where + ": no choice and not an end node");
			path.Add(node);
			foreach (int i in choices)
				Walk(where, node.NextNode[i], path, problems);
			// Removed on the way back up, so sibling paths start without it.
			path.Remove(node);
		}
	}
}
