/// <summary>
/// Base data for NPC personalities: per-action defenses, keywords, a Weakness and Strength action,
/// and the mood each action provokes. The constructor ignores level, so subclass constructors set
/// every value, storing integer level products in the float defenses.
/// </summary>
public class Personality
{
	public enum PersonalityType
	{
		Alpha,
		Beta,
		Delta,
		Lambda,
		Omega,
		SuperAlpha,
		SuperBeta,
		SuperOmega
	};

	public string DisplayName;
	public string[] Keywords;
	public float BefriendDefense;
	public float IntimidateDefense;
	public float ReasonDefense;
	public float TrickDefense;
	public PlayerStats.ActionType Weakness;
	public PlayerStats.ActionType Strength;
	public StatusEffect.StatusType BefriendResponse;
	public StatusEffect.StatusType DominateResponse;
	public StatusEffect.StatusType IntimidateResponse;
	public StatusEffect.StatusType ReasonResponse;
	public StatusEffect.StatusType TrickResponse;
	public PersonalityType MyPersonality;

	public Personality (int level) { }
}
