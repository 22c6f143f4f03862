/*
 * Decides which UI canvases are visible as the game moves between states. Initialize builds the
 * list of six canvases and then picks a route. Testing mode shows the encounter test canvas. The
 * Game state checks references, subscribes to game events and shows the touch and notebook panels.
 * Menu and InBetween hide everything. Every route initializes the panel singletons. EnableCanvases
 * hides every listed canvas before showing up to two, so each call fully defines what is visible.
 * The game over and restart handlers unsubscribe after one run. The encounter handler is
 * subscribed again by OnEncounterEndUI, so encounters can repeat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIController : Singleton<UIController>
{
    #region Variables

    [Header("UI panels")]
	[SerializeField]
	GameObject encounterTestCanvas;
    [SerializeField]
    GameObject touchPanelGameObject;
    [SerializeField]
    GameObject gameOverPanelGameObject;
    [SerializeField]
    GameObject gameWinPanelGameObject;
	[SerializeField]
	GameObject encounterPanelGameObject;
    [SerializeField]
    GameObject notebookPanelGameObject;

    bool gameStateActivated;
    List<GameObject> gameCanvases;
	public bool TESTING_MODE = false;

	#endregion

	public override void Initialize(GameStateChanged_Args state_args)
	{
        // Every entry must be assigned, because EnableCanvases calls SetActive on each one without
        // a null check.
        gameCanvases = new List<GameObject>() { 
            touchPanelGameObject, 
            encounterPanelGameObject, 
            notebookPanelGameObject, 
            gameOverPanelGameObject, 
            gameWinPanelGameObject,
            encounterTestCanvas
        };
		// Testing mode takes precedence over the requested state and returns before the state is
		// checked.
		if (TESTING_MODE)
		{
			TestEncounterState(state_args);
			return;
		}

		if (state_args.newState == GameState.Game)
		{
			StartGameState(state_args);
		}
		else if (state_args.newState == GameState.Menu || state_args.newState == GameState.InBetween)
		{
			MenuGameState(state_args);
		}

	}

	void StartGameState(GameStateChanged_Args state_args)
	{
		CheckForReferences();
		StartListening();
		InitializePanelSingletons(state_args);
		EnableCanvases(touchPanelGameObject, notebookPanelGameObject);
    }

	void MenuGameState(GameStateChanged_Args state_args)
	{
		InitializePanelSingletons(state_args);
		// Passing null for both hides every canvas.
		EnableCanvases(null, null);
	}

	void TestEncounterState(GameStateChanged_Args state_args)
	{
		// Initialize the panel singletons
        InitializePanelSingletons(state_args);
        // Then start the game protocols
        CheckForReferences();
        StartListening();

        EnableCanvases(encounterTestCanvas, null);
    }

    void StartListening()
    {
        // Both encounter events share one handler, which swaps in the encounter panel.
        EventController.Subscribe(GameEvent.GameOver, OnGameOverUI);
        EventController.Subscribe(GameEvent.LevelRestart, OnRestartLevelUI);
		EventController.Subscribe(GameEvent.EncounterStart, OnEncounterStartUI);
		EventController.Subscribe(GameEvent.SpecialEncounterStart, OnEncounterStartUI);
    }

	#region Singleton Initializer
	/// <summary>
	/// Calls Initialize on each panel controller's singleton with the same state args. It runs on
	/// every state route, so the panels are ready even in menus.
	/// </summary>
	static void InitializePanelSingletons (GameStateChanged_Args state_args) 
	{
		Singleton<EncounterPanelController>.Instance.Initialize(state_args);
		Singleton<GameOverPanelController>.Instance.Initialize(state_args);
		Singleton<GameWinPanelController>.Instance.Initialize(state_args);
		Singleton<NotebookController>.Instance.Initialize(state_args);
		Singleton<NotebookController>.Instance.Initialize(state_args);
		Singleton<TouchPanelController>.Instance.Initialize(state_args);
		Singleton<EncounterTest>.Instance.Initialize(state_args);
	}
	#endregion

    #region Listeners
    void OnRestartLevelUI(GameEventArgs args)
    {
        EnableCanvases(touchPanelGameObject, null);
        EventController.Unsubscribe(GameEvent.LevelRestart, OnRestartLevelUI);
    }

    void OnGameOverUI(GameEventArgs args)
    {
        EnableCanvases(gameOverPanelGameObject, null);
        Singleton<GameOverPanelController>.Instance.TriggerFadeIn();
        EventController.Unsubscribe(GameEvent.GameOver, OnGameOverUI);
    }

    void OnGameWinUI(GameEventArgs args)
    {
        EnableCanvases(gameWinPanelGameObject, null);
    }

	void OnEncounterStartUI(GameEventArgs args) 
	{
		// Change touch panel UI to encounter event panel UI
		EnableCanvases(encounterPanelGameObject, notebookPanelGameObject);

		Singleton<EncounterPanelController>.Instance.StartEncounter();
        // Only the EncounterStart subscription is dropped here. SpecialEncounterStart stays
        // subscribed, and OnEncounterEndUI restores EncounterStart.
        EventController.Unsubscribe(GameEvent.EncounterStart, OnEncounterStartUI);
	}

	public void OnEncounterEndUI()
    {
        EnableCanvases(touchPanelGameObject, notebookPanelGameObject);
		EventController.Subscribe(GameEvent.EncounterStart, OnEncounterStartUI);
    }
    #endregion

	// Hides every canvas, then shows the given ones
	void EnableCanvases(GameObject canvas1 = null, GameObject canvas2 = null)
	{
		foreach (GameObject canvas in gameCanvases)
			canvas.SetActive(false);
		if (canvas1 != null)
			canvas1.SetActive(true);
		if (canvas2 != null)
			canvas2.SetActive(true);
	}

	/// <summary>
	/// Car calls this when the lift should show the level-up screen. The level-up controller is
	/// prepared with the current game state before the win canvas replaces all others.
	/// </summary>
	public void WinGame()
	{
		Singleton<LevelUpController>.Instance.Initialize(GameController.CurrentGameState);
		Singleton<LevelUpController>.Instance.InitializeStatModifiers(null);
		OnGameWinUI(null);
	}

	/// <summary>
	/// Reports each missing panel to the console without stopping initialization.
	/// </summary>
	void CheckForReferences()
	{
        if (notebookPanelGameObject == null)
            Debug.LogError("The notebook panel is null");
        if (touchPanelGameObject == null)
            Debug.LogError("The touch panel is null");
        if (encounterPanelGameObject == null)
            Debug.LogError("The encounter panel is null");
        if (gameOverPanelGameObject == null)
            Debug.LogError("The gameover panel is null");
        if (gameWinPanelGameObject == null)
            Debug.LogError("The game win panel is null");
	}
}
