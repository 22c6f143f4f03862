/*
 * One node of a key-character conversation. It holds the opening texts, up to four player choices
 * with their answers and follow-up nodes, impatience and trust values, and links to its parent and
 * to the matching node in the other language.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "KeyEncounterDataInstance", menuName = "Localization/KeyEncounterData", order = 1)]
public class KeyEncounterData : ScriptableObject
{
    public List<int> Impatiences = new List<int>();
    public List<int> Trusts = new List<int>();

    public int[] ImpatienceValues = new int[4];
    public int[] TrustValues = new int[4];

    public int CurrentImpatience;
    public int CurrentTrust;

    public string PlayerStartText = string.Empty;
    public string KeyCharacterTalkText = string.Empty;

    /// <summary>
    /// The four-slot choice arrays start with every choice marked as in use and also as disabled.
    /// </summary>
    public string[] PlayerChoices = new string[4] { string.Empty, string.Empty, string.Empty, string.Empty };
    public bool[] IsUsingChoice = new bool[4] { true, true, true, true };

    public string[] PlayerAnswers = new string[4] { string.Empty, string.Empty, string.Empty, string.Empty };
    public bool[] IsChoiceDisabled = new bool[4] { true, true, true, true };

    public KeyEncounterData[] NextNode = new KeyEncounterData[4] { null, null, null, null };
    public bool IsFirstNode;
    public bool IsEndNode;
    public bool IsPlayerFirst;
    public KeyEncounterData Parent;
    public KeyEncounterData OtherLanguageNode;
}
