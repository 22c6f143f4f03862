/*
 * Runs the flow from scene to scene. Start either takes a level pack from a SceneLoader and loads
 * its start scene, or treats the active scene as a game scene, and then seeds the shared static
 * CurrentGameState. LoadLevel removes the old level controller, loads the scene and starts
 * PostLoadLevel. PostLoadLevel waits two frames and then calls Initialize with the old and new
 * states. Initialize rebuilds the Game, spawns a level controller prefab for game scenes and
 * initializes the other singletons in order. NextLevel and PreviousLevel move two counters:
 * LevelIndex into the pack's scenes and currentGameLevelIndex into LevelContainers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : Singleton<GameController> {
	/// <summary>
	/// Measured in real seconds by WaitForSecondsRealtime, so the time scale does not stretch it.
	/// </summary>
	public const float DelayBeforeInstantNextLevel = 2.5f;
	/// <summary>
	/// Written into CurrentGameState by SetupDirtySaving, both at start and on a game-over reset.
	/// </summary>
	public const int NPC_StartLevel = 2;

	public AbilityUnlockOrder PlayerActionsUnlockOrder;
	public PreciseStrongAjustments ActionAdjustments;

    [HideInInspector]
	public List<LevelContainer> LevelContainers;

    [HideInInspector]
    public bool GameOverCredits = false;

    private Game game;
	private LevelPack LevelPack;

	/// <summary>
	/// When a pack is loaded, this indexes LevelPack.ScenePaths and SceneType; without one it is a
	/// build index.
	/// </summary>
	public int LevelIndex;
	/// <summary>
	/// Holds the game scene's index while an in-between scene plays, so that NextLevel can return
	/// to it.
	/// </summary>
	private int lastLevelIndex;
	/// <summary>
	/// Offset from the first InBetween scene. NextLevel increments it each time it leaves a Game
	/// scene, so in-between scenes play in sequence.
	/// </summary>
	public int InbetweenIndex;

	public bool skipInBetweens;

    public bool EncounterInProgress;

    /// <summary>
    /// One shared object, changed in place and passed to every Initialize, so progress outlives
    /// scene loads.
    /// </summary>
    public static GameStateChanged_Args CurrentGameState;

    private GameObject CurrentLevelControllerGameObject;
    public GameObject TestEncounterLevelController;

    public Settings settings = new Settings ();

    protected override void AwakeExtended () {
    }

	public void Start () {
		// Stays -1 only if a SceneLoader exists but returns no pack.
		LevelIndex = -1;
		game = new Game ();
		CurrentGameState = new GameStateChanged_Args ();

        if (PlayerActionsUnlockOrder == null) {
            Debug.LogError ("GameController -- the PlayerActionsUnlockOrder has not been set");
        }

		if (FindObjectOfType (typeof(SceneLoader)) != null)
		{
			LevelPack = SceneLoader.Instance.GetLevelPackAndDie ();

			if (LevelPack != null)
			{
				// StartIndex selects both the scene path and its scene type.
				LevelIndex = LevelPack.StartIndex;
				game.State = LevelPack.SceneType [LevelIndex];

				LoadLevel (LevelPack.ScenePaths [LevelIndex]);
			}
		}
		else
		{
			LevelIndex = SceneManager.GetActiveScene ().buildIndex;
			game.State = GameState.Game;
		}

        // Must follow the creation of CurrentGameState, because it writes into that object.
        SetupDirtySaving();

		// LoadLevel has started the post-load of the level pack's start scene
		if (LevelPack == null)
			StartCoroutine (PostLoadLevel (GameState.None, game.State));
	}

    public void OnGameStateChange (GameStateChanged_Args state_args) {
        Initialize (state_args);
    }

    /// <summary>
    /// The order matters here: LevelController must build its level before game.CurrentLevel is
    /// copied, and the player is reactivated here after DestroyLevelController hid it.
    /// </summary>
    public override void Initialize (GameStateChanged_Args state_args) {
		game = new Game ();
		game.State = state_args.newState;

        Singleton<AudioEventHandler>.Instance.Initialize (state_args);

        if (state_args.newState == GameState.Game) {
            GameObject levelController = null;

            // TestLevel sets -1, which selects TestEncounterLevelController.
            if (state_args.currentGameLevelIndex != -1) {
                // Add levelController -- with encounters
                if (LevelContainers.Count > 0) {
                    // Random.Range with ints excludes its upper bound, so with 3 prefabs this
                    // picks index 0, 1 or 2.
                    int randomContainer = Random.Range (0, LevelContainers[state_args.currentGameLevelIndex].levelControllerPrefabs.Count);
                    levelController = LevelContainers[state_args.currentGameLevelIndex].levelControllerPrefabs[randomContainer];
                }
            } else {
                levelController = TestEncounterLevelController;
            }

            if (levelController != null) {
                CurrentLevelControllerGameObject = Instantiate (levelController, Vector3.zero, Quaternion.identity);
            } else {
                Debug.LogWarning ("There is no LevelController in the GameController at index: " + state_args.currentGameLevelIndex + ". Assuming one is in the scene itself!");
            }

			// LevelController makes the level -- with NPCs
			LevelController.Instance.Initialize (state_args);
			game.CurrentLevel = LevelController.Instance.CurrentLevel;

			SuspicionController.Instance.Initialize (state_args);

            if (!TutorialController.IsNull ()) {
			    TutorialController.Instance.Initialize (state_args);
			}
			
			PlayerController.Instance.gameObject.SetActive (true);

			// The car-stop sound plays only when arriving from an in-between scene.
			if(state_args.oldState == GameState.InBetween)
			    AudioManager.Instance.TriggerEvent(SoundBank.Event.CarStop);
		}

		TimeController.Instance.Initialize (state_args);

		UIController.Instance.Initialize (state_args);
        SpeechCanvas.Instance.Initialize (state_args);

        StartListeners();
    }

    void StartListeners () {
        EventController.Subscribe(GameEvent.LevelWin, OnLevelCompleted);
	}

	public void EncounterEndNextLevelCheck () {
        // If the encounter that ended has the InstantNewLevel outcome
        // Play a flash out, then load the next level
        if (game.CurrentEncounter.Outcomes.Contains (EncounterOutcome.OutcomeType.InstantNewLevel)) {
            // LevelWin is raised after the delay, and OnLevelCompleted answers it with a fade-out.
            StartCoroutine (WaitBeforeInstantNextLevel ());
        }
    }

    IEnumerator WaitBeforeInstantNextLevel () {
        TimeController.Instance.ResetScale ();

        yield return new WaitForSecondsRealtime (DelayBeforeInstantNextLevel);

        EventController.TriggerEvent (GameEvent.LevelWin, null);
        
        yield return new WaitForEndOfFrame ();
    }

    void OnLevelCompleted (GameEventArgs args) {
        FadeEffectController.Instance.FadeOut (FadeEffectController.Instance.StandardFadeColor, true);
    }

    /// <summary>
    /// SceneManager.LoadScene finishes in a later frame, so waiting two frames lets the new scene's
    /// objects exist before Initialize runs.
    /// </summary>
    IEnumerator PostLoadLevel (GameState oldState, GameState newState) {
        FadeEffectController.Instance.FadeIn (false);

        for (int i = 0; i < 2; ++i) {
            yield return new WaitForEndOfFrame ();
        }
	
		// The shared object is reused, so stats and level counters are kept.
		CurrentGameState.oldState = oldState;
		CurrentGameState.newState = newState;

        Initialize (CurrentGameState);
	}

    private void SetupDirtySaving () {
        CurrentGameState.playerStats = new PlayerStats (PlayerActionsUnlockOrder, ActionAdjustments);
        CurrentGameState.currentNPCsLevel = NPC_StartLevel;
        CurrentGameState.currentGameLevelIndex = 0;
    }

    public void GameOverReset () {
        SetupDirtySaving();
	}

	void Update () {
		game.Update (Time.deltaTime);
        EncounterInProgress = game.EncounterIsInProgress;
    }

	public void TestLevel () {
		CurrentGameState.newState = GameState.Game;
		EventController.Reset ();
		CurrentGameState.currentGameLevelIndex = -1;
		// LoadLevel later maps EncounterTest to Game. This call needs a loaded LevelPack.
		LevelIndex = LevelPack.GetLevelIndexFromGameState (GameState.EncounterTest);

		LoadLevelByIndex (LevelIndex);
	}

	public void Continue () {
		SerializationManager sm = new SerializationManager ();
		// The load comes first because NextLevel reads CurrentGameState.newState.
		sm.LoadGame ();

		NextLevel ();

		if (LevelIndex == 1) {
			AudioManager.Instance.SetState (SoundBank.Music.Intro);
		}
	}

	/// <summary>
	/// Worked example: from Game, with InBetween scenes starting at 5 and InbetweenIndex 2,
	/// LevelIndex becomes 7, clamped to the last scene. From InBetween, the game scene resumes with
	/// the next container; with 3 containers, index 2 wraps to 0 and the scene after lastLevelIndex
	/// loads.
	/// </summary>
	public void NextLevel () {
		TimeController.Instance.ResetScale ();

		EventController.Reset ();
		GameState newState = CurrentGameState.newState;

		if (newState == GameState.Game) {
			lastLevelIndex = LevelIndex;
			// The post-increment uses the current offset and then advances it.
			LevelIndex = LevelPack.GetLevelIndexFromGameState (GameState.InBetween) + (InbetweenIndex++);

			if (LevelIndex >= LevelPack.ScenePaths.Count) {
				LevelIndex = LevelPack.ScenePaths.Count - 1;
			}
		}
		
		if (newState == GameState.InBetween) {
			LevelIndex = lastLevelIndex;
			CurrentGameState.currentGameLevelIndex++;

            if (CurrentGameState.currentGameLevelIndex >= LevelContainers.Count) {
                CurrentGameState.currentGameLevelIndex = 0;
                LevelIndex++;
            }
		} else if (newState != GameState.Game && newState != GameState.InBetween) {
			CurrentGameState.currentGameLevelIndex = 0;
			LevelIndex++;
		}

		LoadLevelByIndex (LevelIndex);
	}

	/// <summary>
	/// In Game this steps back one container. Going below 0 clamps it to 0 and steps back one scene
	/// instead.
	/// </summary>
	public void PreviousLevel () {
		TimeController.Instance.ResetScale ();

		EventController.Reset ();

		if (CurrentGameState.newState == GameState.Game) {
			CurrentGameState.currentGameLevelIndex--;

			if (CurrentGameState.currentGameLevelIndex < 0) {
				CurrentGameState.currentGameLevelIndex = 0;
				LevelIndex--;
			}
		} else {
			CurrentGameState.currentGameLevelIndex = 0;
			LevelIndex--;
		}

		LoadLevelByIndex (LevelIndex);
	}

	public void RestartLevel () {
		TimeController.Instance.ResetScale ();

		EventController.Reset ();
		LoadLevelByIndex (LevelIndex);
	}

	public void MainMenu () {
		EventController.Reset ();
		GameOverReset ();

		LevelIndex = 0; 
		LoadLevelByIndex (LevelIndex);
	}

	GameState GetSceneType (int levelIndex) {
		return LevelPack.SceneType [levelIndex];
	}

	/// <summary>
	/// Reads game.State as the old state before overwriting it. The new state comes from the pack
	/// type at LevelIndex, so LevelIndex must be set first.
	/// </summary>
	public void LoadLevel (string name) {
		DestroyLevelController ();
        SceneManager.LoadScene(name);

        GameState oldState = game.State;

		if (LevelPack == null) {
			game.State = GameState.Game;
		} else {
			game.State = LevelPack.SceneType [LevelIndex];
		}

		if (game.State == GameState.EncounterTest) {
			game.State = GameState.Game;
		}

		StartCoroutine (PostLoadLevel (oldState, game.State));
	}

	/// <summary>
	/// Without a pack, the index is a build index with no range check, and no PostLoadLevel
	/// follows. With a pack, an out-of-range index is ignored.
	/// </summary>
	public void LoadLevelByIndex (int index) {
		if (LevelPack == null) {
			LevelIndex = index;
			LoadLevelByBuildIndex (index);
			return;
		}

		if (0 <= index && index < LevelPack.ScenePaths.Count) {
			LevelIndex = index;
			LoadLevel (LevelPack.ScenePaths [index]);
		}
	}
	
    public void LoadLevelByBuildIndex(int index)
    {
		DestroyLevelController ();
        SceneManager.LoadScene(index);
    }

    /// <summary>
    /// Clears the game objects, hides the player until Initialize and destroys the current level
    /// controller.
    /// </summary>
    void DestroyLevelController () {
		game.ClearGameObjects ();

        if (!PlayerController.IsNull()) {
			PlayerController.Instance.gameObject.SetActive(false);
        }

        if (!LevelController.IsNull()) {
            Destroy(LevelController.Instance.gameObject);
        }
    }
}
