/*
 * Interactable car that ends the level. It registers itself with its spline's area and takes a
 * random point on the spline as its position. It becomes active when a LiftUnlocked event arrives.
 * Interacting either opens the win and level-up screens through UIController or fires LevelWin,
 * depending on ShowLevelUpScreenAtLift, and always reports success.
 */
using UnityEngine;

[System.Serializable]
public class Car : IInteractable
{
	public NPC Owner { get; private set; }
	public Vector3 Position { get; private set; }
	string interactionResult;
	public float CurrentDistanceToPlayer;
	public BezierSpline spline;
	public float InteractionRange;
	public bool CarIsActive;
	public bool ShowLevelUpScreenAtLift;

	public MeshRenderer HighlightObject;

    public Car(NPC owner, BezierSpline spline, float interactionRange, bool carIsActive, bool showLevelUpScreenAtLift)
	{
		Owner = owner;
		this.spline = spline;
		// Needs spline.area to be set already, which the Area constructor does.
		this.spline.area.RegisterCar(this);
		InteractionRange = interactionRange;
		CarIsActive = carIsActive;
		GeneratePosition();
		ShowLevelUpScreenAtLift = showLevelUpScreenAtLift;
		StartListeners();
	}

	public void SetHighlight(bool state) {
		if (HighlightObject == null) {
			return;
		}
	}

    void StartListeners()
    {
        EventController.Subscribe(GameEvent.LiftUnlocked, OnLiftUnlocked);
    }

    /// <summary>
    /// Once set, the flag is not cleared anywhere in this class.
    /// </summary>
    void OnLiftUnlocked(GameEventArgs args)
    {
        CarIsActive = true;
    }

    void GeneratePosition()
	{
		// The position is chosen once at construction, and SetPosition can later replace it.
		Position = spline.GetPoint(UnityEngine.Random.Range(0f,1f));
	}

	public void SetPosition(Vector3 newPos)
	{
		Position = newPos;
	}

	public bool ActiveInteract()
	{
		interactionResult = "You got a lift to the next motel!";
		if (ShowLevelUpScreenAtLift) {
			Singleton<UIController>.Instance.WinGame();
		} else {
			EventController.TriggerEvent(GameEvent.LevelWin, null);
		}
		return true;
	}

	public Vector3 GetInteractablePosition()
	{
		return this.Position;
	}

	public InteractableType GetInteractableType()
	{
		return InteractableType.Car;
	}

	public string GetInteractionResult()
	{
		return this.interactionResult;
	}

	public string GetTitle()
	{
		return "Go to next motel";
	}

	public bool IsActive()
	{
		return this.CarIsActive;
	}

	public bool PassiveInteract()
	{
		return false;
	}

    public float DistanceToPlayer
    {
        get { return CurrentDistanceToPlayer; }
        set { this.CurrentDistanceToPlayer = value; }
    }
}
