using System.Collections;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class TutorialController : Singleton<TutorialController>
{
	[Header("Settings")]
	[SerializeField]
	TutorialSettings settings;
	[SerializeField]
	string clueTutorialLocalizationKey = "clueFound";

	[Header("Movement tutorial")]
	[SerializeField]
	GameObject holdToMove;
	[SerializeField]
	CanvasGroup movementButtons;

	// Set when a tutorial has been shown; saved and restored by SaveFile
	[HideInInspector]
	public bool MovementTutorialComplete;
	[HideInInspector]
	public bool EncounterTutorialComplete;
	[HideInInspector]
	public bool ClueTutorialComplete;
	[HideInInspector]
	public bool EinhajerSpawnTutorialComplete;
	[HideInInspector]
	public bool LevelUpTutorialComplete;
	[HideInInspector]
	public bool KeyEncounterLoseTutorialComplete;

	/// <summary>
	/// Runs on every level load. Stopping coroutines first keeps a movement tutorial from the
	/// previous level from running alongside a new one.
	/// </summary>
	public override void Initialize(GameStateChanged_Args state_args)
	{
		StopAllCoroutines();
		holdToMove.SetActive(false);
		movementButtons.alpha = MovementTutorialComplete ? 0 : 1;

		if (!MovementTutorialComplete)
		{
			StartCoroutine(MovementTutorial());
		}
	}

	// Shows hold to move until the player moves, then fades the movement buttons out
	IEnumerator MovementTutorial()
	{
		holdToMove.SetActive(true);

		// Any nonzero horizontal input ends the wait, in either direction.
		while (CrossPlatformInputManager.GetAxis("Horizontal") == 0.0f)
		{
			yield return null;
		}
		// Set before the delay and fade, so a level load during the fade does not show the
		// tutorial again.
		MovementTutorialComplete = true;

		yield return new WaitForSecondsRealtime(settings.HoldToMoveDisappearDelay);
		holdToMove.SetActive(false);

		// Unscaled time keeps the fade running while time is frozen. t passes 1 on the last step,
		// and the alpha is then set to exactly 0.
		float t = 0.0f;
		while (t < 1.0f)
		{
			t += Time.unscaledDeltaTime / settings.MovementButtonsFadeOutDuration;
			movementButtons.alpha = Mathf.Lerp(1, 0, t);
			yield return null;
		}
		movementButtons.alpha = 0;
	}

	public void OnShowEncounterTutorial()
	{
		// Each flag is set before the comment is shown, so every tutorial appears at most once
		// until the flags are reset.
		if (EncounterTutorialComplete)
			return;
		EncounterTutorialComplete = true;
		// Waits for a tap, so the goal is read before the first action
		ShowTutorial(settings.EncounterTutorialLocalizationKey, true);
	}

	public void OnClueFound()
	{
		if (ClueTutorialComplete)
			return;
		ClueTutorialComplete = true;
		ShowTutorial(clueTutorialLocalizationKey, false);
	}

	public void OnLevelUp()
	{
		if (LevelUpTutorialComplete)
			return;
		LevelUpTutorialComplete = true;
		ShowTutorial(settings.LevelUpTutorialLocalizationKey, false);
	}

	public void OnLoseKeyEncounter()
	{
		if (KeyEncounterLoseTutorialComplete)
			return;
		KeyEncounterLoseTutorialComplete = true;
		ShowTutorial(settings.LoseKeyEncounterLocalizationKey, false);
	}

	public void OnEinhajerSpawn()
	{
		if (EinhajerSpawnTutorialComplete)
			return;
		EinhajerSpawnTutorialComplete = true;
		ShowTutorial(settings.EinhajerSpawnLocalizationKey, false);
	}

	// Loke comments the tutorial text; a comment that does not freeze time shows after any encounter, for the set duration
	void ShowTutorial(string localizationKey, bool freezeTime)
	{
		string text = Singleton<LocalizationController>.Instance.GetDictionaryText(localizationKey, LocalizationController.SelectDictionary.Tutorial);
		SpeechCanvas speechCanvas = Singleton<SpeechCanvas>.Instance;
		speechCanvas.OnPlayerComment(text, freezeTime, speechCanvas.CurrentSettings.PlayerCommentAppearanceDuration);
	}
}
