/// <summary>
/// Holds a player attribute's integer value, a separate temporary increase, and the action type it
/// is tied to, which is fixed at construction.
/// </summary>
public class Attribute
{
	public int attributeValue;
	public int temporaryAttributeValueIncrease;
	private PlayerStats.ActionType linkedActionType;

	public Attribute (int startingValue, PlayerStats.ActionType linkedType)
	{
		attributeValue = startingValue;
		linkedActionType = linkedType;
	}

	public PlayerStats.ActionType LinkedActionType
	{
		get{ return linkedActionType; }
	}
}
