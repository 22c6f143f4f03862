/*
 * Global game state plus the argument types carried by its events. Game keeps a set of
 * IGameStateObject entries and ticks each with the frame time in Update, passing zero while an
 * encounter or tutorial message is in progress. It tracks encounter and level-end flags through
 * EventController subscriptions made in the constructor. CreateEncounter starts an encounter
 * between Player.Instance and an NPC and broadcasts EncounterStart.
 */
using UnityEngine;
using System.Collections.Generic;


 public class GameEventArgs
 {

 }

 public class OpenDoor_EventArgs : GameEventArgs
 {
     public GameObject Door;
     public float OpenAmount;
 }

 public class Interact_EventArgs : GameEventArgs
 {
     public string InteractionResult;
 }

 public class Search_EventArgs : Interact_EventArgs
 {

 }

 public class TalkToNPC_EventArgs : Interact_EventArgs
 {
     public GameObject NPC;
 }

public class EncounterActionStart_Args : GameEventArgs
    {
        public PlayerStats.ActionType actionType;
    }

public class EncounterStart_Args : GameEventArgs
{
    public NPCType currentNPCType;
}

public class EncounterEnd_Args : GameEventArgs
{
    public NPCType npcType;
    public bool escaped;
    public bool won;
}

public class GameStateChanged_Args : GameEventArgs
{
    public GameState oldState;
    public GameState newState;

    public AreaController playerStartAreaController;
    public BezierSpline splineInNetwork;
    public PlayerStats playerStats;
    public int currentNPCsLevel;
    public int currentGameLevelIndex;
    public AnimationCurve currentRavenCurve;
}

public class NearInteractable_Args : GameEventArgs
{
    public string nearInteractableText;
}

public class NotebookUpdated_Args : GameEventArgs
{
    public int NPC_ID;
    public KeyCharacterType type;
}

public class DestroyNPC_Args : GameEventArgs
{
    public NPC NpcData;
}

/// <summary>
/// Carries a suspicion value together with the change applied to it.
/// </summary>
public class SuspicionChanged_Args : GameEventArgs
{
    public float suspicion;
    public float change;
    public SuspicionChanged_Args(float suspicion, float change)
    {
        this.suspicion = suspicion;
        this.change = change;
    }
}

public class SpawnAgent_Args : GameEventArgs
{
    public NPC NpcData;
}

public class ImpatienceChanged_Args : GameEventArgs
{
    public float impatience;
    public ImpatienceChanged_Args(float impatience)
    {
        this.impatience = impatience;
    }
}



public class Game
{

    /// <summary>
    /// Each construction replaces Instance. LocalizationController.Instance must already exist,
    /// since the language is updated here.
    /// </summary>
    public Game()
    {
        Instance             = this;
        TutorialMessageInProgress = false;
        EncounterIsInProgress     = false;
        LevelHasEnded             = false;
        StartListening();
        objects              = new HashSet<IGameStateObject>();
        Settings             = new Settings();
        LocalizationController.Instance.UpdateLanguage();
    }

    public static Game Instance { get; private set; }
    public        GameState State;
    public        Level CurrentLevel;
    public        Encounter CurrentEncounter { get; private set; }
    public        Settings Settings;
    public        float TimeLeft;

    public bool EncounterIsInProgress { get; private set; }
    public bool LevelHasEnded         { get; private set; }
    
    private HashSet<IGameStateObject> objects;

    public bool TutorialMessageInProgress;

    /// <summary>
    /// Player.Instance must exist, because it is passed to the encounter. The in-progress flag is
    /// set before EncounterStart fires, so Update passes zero from the next tick.
    /// </summary>
    public void CreateEncounter(NPC n)
    {
        CurrentEncounter = new Encounter();
        CurrentEncounter.SetEncounterData(Player.Instance, n, 100, 100);
        EncounterIsInProgress = true;
        EncounterStart_Args args = new EncounterStart_Args();
        args.currentNPCType      = n.MyType;
        EventController.TriggerEvent(GameEvent.EncounterStart, args);
    }

    public void ClearGameObjects()
    {
        objects.Clear();
    }

    private void OnEndEncounter(GameEventArgs args)
    {
        EndEncounter();
    }

    private void EndEncounter()
    {
        EncounterIsInProgress = false;
    }

    public Level GetLevel()
    {
        return CurrentLevel;
    }

    public void SetLevel(Level level)
    {
        CurrentLevel = level;
    }

    /// <summary>
    /// Passing zero keeps objects updating while freezing anything that scales with time. The loop
    /// enumerates a HashSet, so Register or Unregister must not be called from inside a
    /// StateUpdate.
    /// </summary>
    public void Update(float deltaTime)
    {
        if (EncounterIsInProgress || TutorialMessageInProgress)
        {
            deltaTime = 0; // not optimal, but I guess it works
        }

        foreach (IGameStateObject o in objects)
        {
            o.StateUpdate(deltaTime);
        }
    }

    /// <summary>
    /// Because objects is a HashSet, a second registration of the same object is ignored.
    /// </summary>
    public void Register(IGameStateObject obj)
    {
        objects.Add(obj);
    }

    public void Unregister(IGameStateObject obj)
    {
        objects.Remove(obj);
    }

    private void OnLevelEnd(GameEventArgs args)
    {
        LevelEnd();
    }

    private void LevelEnd()
    {
        LevelHasEnded = true;
    }

    /// <summary>
    /// These two handlers take turns. On EncounterStart, this one sets the flag and swaps in the
    /// EncounterEnd handler; that handler clears the flag and swaps the start handler back, so only
    /// one of the pair is subscribed at a time.
    /// </summary>
    private void DisableGlobalUpdateDuringEncounter(GameEventArgs args)
    {
        EncounterIsInProgress = true;
        EventController.Unsubscribe(GameEvent.EncounterStart, DisableGlobalUpdateDuringEncounter);
        EventController.Subscribe(GameEvent.EncounterEnd, EnableGlobalUpdateOnEncounterEnd);
    }

    private void EnableGlobalUpdateOnEncounterEnd(GameEventArgs args)
    {
        EncounterIsInProgress = false;
        EventController.Unsubscribe(GameEvent.EncounterEnd, EnableGlobalUpdateOnEncounterEnd);
        EventController.Subscribe(GameEvent.EncounterStart, DisableGlobalUpdateDuringEncounter);
    }

    private void StartListening()
    {
        EventController.Subscribe(GameEvent.EncounterStart, DisableGlobalUpdateDuringEncounter);
        // OnEndEncounter stays subscribed permanently, so the flag is also cleared on every
        // EncounterEnd, independently of the toggling pair.
        EventController.Subscribe(GameEvent.EncounterEnd  , OnEndEncounter);
        EventController.Subscribe(GameEvent.GameOver      , OnLevelEnd);
    }
}
