/// <summary>
/// Tracks a suspicion total that starts at 0 under a ceiling that defaults to 100. Two methods add
/// to it, and each raises SuspicionChanged with the new total and the amount added.
/// </summary>
public class Suspicion
{
    public float currentSuspicionPoints;

    /// <summary>
    /// Raises an initial SuspicionChanged carrying total 0 and change 0.
    /// </summary>
    public Suspicion(float maxSuspicionPoints = 100)
    {
        this.MaxSuspicionPoints = maxSuspicionPoints;
        currentSuspicionPoints = 0f;
        EventController.TriggerEvent(GameEvent.SuspicionChanged, new SuspicionChanged_Args(currentSuspicionPoints, 0f));
    }

    public float MaxSuspicionPoints { get; private set; }

    private const float suspicionIncrease = 0.1f;

    public const float EnteringRoom = 5f;
    public const float FleeingEncounter = 10f;
    public const float LoosingEncounter = 20f;
    public const float FastSearch = 5f;

    /// <summary>
    /// Adds 0.1 per call, so 50 calls from 0 reach about 5 in float arithmetic.
    /// </summary>
    public void UpdateSuspicionPoints()
    {
            currentSuspicionPoints += suspicionIncrease;
        EventController.TriggerEvent(GameEvent.SuspicionChanged, new SuspicionChanged_Args(currentSuspicionPoints, suspicionIncrease));
    }

    /// <summary>
    /// Used with the penalty constants: LoosingEncounter moves 15 to 35, for example. Nothing
    /// clamps the total to MaxSuspicionPoints.
    /// </summary>
    public void SuspicionPenalty(float penalty)
    {
            currentSuspicionPoints += penalty;
        EventController.TriggerEvent(GameEvent.SuspicionChanged, new SuspicionChanged_Args(currentSuspicionPoints, penalty));
    }

    /// <summary>
    /// The comparison is strict, so a total of exactly 100 under the default ceiling is not maxed.
    /// </summary>
    public bool IsSuspicionMaxed()
    {
        return currentSuspicionPoints > MaxSuspicionPoints;
    }

    public float CurrentSuspicionPoints
    {
        get
        {
            return currentSuspicionPoints;
        }
        private set
        {
            var oldValue = currentSuspicionPoints;
            currentSuspicionPoints = value;
            EventController.TriggerEvent(GameEvent.SuspicionChanged, new SuspicionChanged_Args(currentSuspicionPoints, currentSuspicionPoints - oldValue));
        }
    }
}
