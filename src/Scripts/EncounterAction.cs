/// <summary>
/// Serves as the base for every encounter action. The constructor copies the shared impatience and
/// status-effect hit and miss values from the tuning object, and each subclass then sets its own
/// type, numbers and display key.
/// </summary>
public abstract class EncounterAction
{
	public PlayerStats.ActionType ActionType;
	public PlayerStats.AbilityType AbilityType;
	public StatusEffect.StatusType PositiveStatus;
	public PlayerStats.EncounterOption EncounterOpt;
	public int HitModifier;
	public int Damage;
	public int AttackDamage;
	public string[] DisplayNames;
	
	public int StatusModifier;
	public int ImpatienceModifier;
	public int StatusEffectMiss;
	public int StatusEffectHit;

	public bool IsSpecialAction;
	public bool KeyCharacterEncounter;

	/// <summary>
	/// Sets only the fields common to all actions; the subclass constructor body runs afterward and
	/// assigns the rest.
	/// </summary>
	public EncounterAction (PreciseStrongAjustments adj)
    {
		IsSpecialAction = false;
		KeyCharacterEncounter = false;

        ImpatienceModifier = adj.ImpatienceModifier;
        StatusEffectMiss = adj.StatusEffectMiss;
        StatusEffectHit = adj.StatusEffectHit;
    }

	public string DisplayName
	{
		private get;
		set;
	}
    
	/// <summary>
	/// A key character who holds the start key or has been beaten gets DisplayName as written, for
	/// example "Option 1". Every other case uses it as a key into the Action dictionary, for
	/// example "befriendPrecise".
	/// </summary>
	public string getDisplayname()
	{
		NPC npc = Game.Instance.CurrentEncounter.TheNPC;
		if (npc is KeyCharacter)
		{
			if(npc.HasStartKey || ((KeyCharacter)npc).HasBeenBeaten)
			{
				return DisplayName;
			}
		}
		return 
			Singleton<LocalizationController>.Instance.GetDictionaryText(DisplayName, LocalizationController.SelectDictionary.Action);

	}
}
