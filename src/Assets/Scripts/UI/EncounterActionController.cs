using UnityEngine;
using UnityEngine.UI;

// A normal encounter action inside an action type panel: the name (and click) come from KeyEncounterActionController
public class EncounterActionController : KeyEncounterActionController, IPanel
{
	[SerializeField] Text abilityTypeText;
	[SerializeField] Text trustGainText;
	[SerializeField] Text moodText;

	[HideInInspector] public PanelElementController parentPanel;

	/// <summary>
	/// The new keyword hides the base method, so calls through a KeyEncounterActionController
	/// reference skip these texts. At least three entries are expected: ability type, trust gain,
	/// mood.
	/// </summary>
	public new void SetAction(EncounterAction encounterAction)
	{
		base.SetAction(encounterAction);

		string[] actionText = Game.Instance.CurrentEncounter.GetEncounterActionText(encounterAction);
		abilityTypeText.text = actionText[0];
		trustGainText.text = actionText[1];
		moodText.text = actionText[2];
	}

	public void EnablePanel()
	{
		gameObject.SetActive(true);
	}

	public void DisablePanel()
	{
		gameObject.SetActive(false);
	}

	// Actions stay in their place in the parent panel's container
	public void ToTopPosition()
	{
	}

	public void ToOriginalPosition()
	{
	}
}
