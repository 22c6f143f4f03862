/*
 * Raises suspicion when game events arrive and shows a share of the scene's Crow objects to match
 * it. Initialize collects and hides every Crow, creates the Suspicion data and subscribes the
 * handlers. Each handler applies a penalty, taken from the Suspicion constants or, when
 * ToggleToEnable is set, from the inspector overrides. It then calls EnableRavens, which turns the
 * suspicion into a Crow count through ravenCurve.
 */
using System;
using UnityEngine;

public class SuspicionController : Singleton<SuspicionController>
{
    [SerializeField]
    public AnimationCurve ravenCurve;
    [SerializeField]
    Suspicion suspicionData;
    Crow[] Ravens;

    [Header("Override Suspicion Values")]
    public bool ToggleToEnable = false;
    public float OpenDoorValue;
    public float FleeingEncounterValue;
    public float LoseEncounterValue;

    public override void Initialize(GameStateChanged_Args state_args)
    {
        // A curve carried in the state args replaces the one set in the inspector.
        if (state_args.currentRavenCurve != null)
            ravenCurve = state_args.currentRavenCurve;
        // The Crows are collected before they are hidden because FindObjectsOfType skips inactive
        // objects.
        Ravens = FindObjectsOfType(typeof(Crow)) as Crow[];
        foreach (var raven in Ravens)
            raven.gameObject.SetActive(false);
        suspicionData = new Suspicion(100.0f);
        StartListening();
    }

    private void StartListening()
    {
        EventController.Subscribe(GameEvent.OpenDoor, OpenDoorSuspicion);
        EventController.Subscribe(GameEvent.EscapeEncounter, FleeSuspicion);
        EventController.Subscribe(GameEvent.EncounterLoss, EncounterLossSuspicion);
    }

    void OpenDoorSuspicion(GameEventArgs args)
    {
        if (!ToggleToEnable)
            suspicionData.SuspicionPenalty(Suspicion.EnteringRoom);
        else if (ToggleToEnable)
            suspicionData.SuspicionPenalty(OpenDoorValue);
        
        EnableRavens();
    }

    void SearchSuspicion(GameEventArgs args)
    {
        suspicionData.SuspicionPenalty(Suspicion.FastSearch);
        EnableRavens();
    }

    void FleeSuspicion(GameEventArgs args)
    {
        if (!ToggleToEnable)
            suspicionData.SuspicionPenalty(Suspicion.FleeingEncounter);
        else if (ToggleToEnable)
            suspicionData.SuspicionPenalty(FleeingEncounterValue);
        EnableRavens();
    }

    void EncounterLossSuspicion(GameEventArgs args)
    {
        if (!ToggleToEnable)
            suspicionData.SuspicionPenalty(Suspicion.LoosingEncounter);
        else if (ToggleToEnable)
            suspicionData.SuspicionPenalty(LoseEncounterValue);
        
        EnableRavens();
    }

    void EnableRavens()
    {
        // Points are divided by 100 to give the curve's input. Example: 10 Crows and a curve value
        // of 0.35 give 3.5, so the loop enables indices 0 to 3 and a fraction rounds up. This
        // method only switches Crows on.
        float percentageOfRavensToEnable = ravenCurve.Evaluate(suspicionData.currentSuspicionPoints / 100.0f);
        var numOfRavens = Ravens.Length * percentageOfRavensToEnable;
        for(int i = 0; i < numOfRavens; i++)
            Ravens[i].gameObject.SetActive(true);
    }
}
