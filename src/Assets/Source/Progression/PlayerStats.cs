/*
 * Holds the player's progression: experience, level, four attribute values and the unlocked
 * encounter actions. Abilities unlock in the sequence given by an AbilityUnlockOrder. The
 * constructor builds the first NumberInitial of them, and LoadVariables can replace that list from
 * saved option numbers. AddNextEncounterOption then continues down the same sequence, using
 * initialUnlock as the position of the next one. Every action is built by instantiateAbility from
 * the shared PreciseStrongAjustments.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerStats
{
    public int ExperiencePoints;
    public int Level;

    public PreciseStrongAjustments Adjustments;

    
    public Attribute BefriendAttribute;
    public Attribute IntimidateAttribute;
    public Attribute ReasonAttribute;
    public Attribute TrickAttribute;

    public List<Attribute> PlayerAttributes;

    public EncounterOption[] OrderAbilities;
    public int initialUnlock;

    public List<EncounterAction> EncounterActions;
    public List<EncounterAction> KeyEncounterActions;
    public List<EncounterAction> SpecialEncounterActions { get; private set; }

    /// <summary>
    /// Besides returning the first NumberInitial actions, this stores the full order and the count
    /// in fields that AddNextEncounterOption later depends on. NumberInitial must not exceed the
    /// number of options.
    /// </summary>
    List<EncounterAction> GetInitialAbilities(AbilityUnlockOrder unlockOrder)
    {

        initialUnlock = unlockOrder.NumberInitial;
        List<EncounterAction> actions = new List<EncounterAction>();

        OrderAbilities = unlockOrder.Options;
        for(int i = 0; i < initialUnlock; i++)
        {
            actions.Add(instantiateAbility(OrderAbilities[i]));
        }

        return actions;
    }

    /// <summary>
    /// Maps each option to its action class; None, or any value without a case, yields null.
    /// </summary>
    EncounterAction instantiateAbility(EncounterOption opt)
    {
        EncounterAction a = null;
        switch (opt)
        {
            case EncounterOption.BefriendPrecise:
                a = new BefriendPrecise(Adjustments);
                break;
            case EncounterOption.BefriendStrong:
                a = new BefriendStrong(Adjustments);
                break;

            case EncounterOption.IntimidatePrecise:
                a = new IntimidatePrecise(Adjustments);
                break;
            case EncounterOption.IntimidateStrong:
                a = new IntimidateStrong(Adjustments);
                break;
            
            case EncounterOption.ReasonPrecise:
                a = new ReasonPrecise(Adjustments);
                break;
            case EncounterOption.ReasonStrong:
                a = new ReasonStrong(Adjustments);
                break;
            
            case EncounterOption.TrickPrecise:
                a = new TrickPrecise(Adjustments);
                break;
            case EncounterOption.TrickStrong:
                a = new TrickStrong(Adjustments);
                break;
        }
        return a;
    }

    /// <summary>
    /// Level is integer division plus one: 0 to 99 experience gives level 1, and 250 gives level 3.
    /// Each entry of unlocked is cast straight to EncounterOption, so 5 becomes ReasonPrecise.
    /// </summary>
    public void LoadVariables(int experience, int[] unlocked)
    {
        ExperiencePoints = experience;
        
        Level = experience / 100 + 1;

        EncounterActions = new List<EncounterAction>();
        foreach (var abilityOption in unlocked)
        {
            EncounterActions.Add(instantiateAbility((EncounterOption)abilityOption));
        }

        // The loaded count becomes the position in OrderAbilities from which
        // AddNextEncounterOption continues, e.g. three loaded actions make the next unlock
        // OrderAbilities[3].
        initialUnlock = EncounterActions.Count;
    }

    /// <summary>
    /// Does nothing once every option in the order is unlocked. Otherwise it adds the next one,
    /// shows its display name in a level-up banner and advances the position.
    /// </summary>
    public void AddNextEncounterOption()
    {
        if (initialUnlock < OrderAbilities.Length)
        {
            var newAction = instantiateAbility(OrderAbilities[initialUnlock]);
            EncounterActions.Add(newAction);

            EncounterFeedbackController.Instance.LevelUpBanner(newAction.getDisplayname());
            initialUnlock++;
        }
    }

    /// <summary>
    /// These four properties read and write straight through to the Attribute objects, which
    /// PlayerAttributes also holds.
    /// </summary>
    public int Befriend
    {
        get {return BefriendAttribute.attributeValue;}
        set {BefriendAttribute.attributeValue = value;}
    }
    
    public int Intimidate
    {
        get {return IntimidateAttribute.attributeValue;}
        set {IntimidateAttribute.attributeValue = value;}
    }

    public int Reason
    {
        get {return ReasonAttribute.attributeValue;}
        set {ReasonAttribute.attributeValue = value;}
    }

    public int Trick
    {
        get {return TrickAttribute.attributeValue;}
        set {TrickAttribute.attributeValue = value;}
    }
    
    public void PrintStats()
    {
        Debug.Log("Befriend: " + Befriend);
        Debug.Log("Intimidate: " + Intimidate);
        Debug.Log("Reason: " + Reason);
        Debug.Log("Trick: " + Trick);
    }

    public enum ActionType
    {
        Befriend = 0,
        Intimidate = 1,
        Reason = 2,
        Trick = 3,
        Escape = 4,
        Option1Key = 5, 
        Option2Key = 6,
        Option3Key = 7,
        Option4Key = 8,
        None = 9,
    }

    public enum AbilityType
    {
        Strong  = 0,
        Precise = 1,
    }
    public enum BasicActionType
    {
        Befriend,
        Intimidate,
        Reason,
        Trick
    }

    /// <summary>
    /// LoadVariables casts saved integers to these values, so renumbering would change what saved
    /// unlocks load as.
    /// </summary>
    public enum EncounterOption
    {
        BefriendStrong = 0,
        BefriendPrecise = 1,
        IntimidateStrong = 2,
        IntimidatePrecise = 3,
        ReasonStrong = 4,
        ReasonPrecise = 5,
        TrickStrong = 6,
        TrickPrecise = 7,
        None = 8
    }

    public PlayerStats(AbilityUnlockOrder unlockOrder, PreciseStrongAjustments adj)
    {
        
        ExperiencePoints = 0;
        Level = 1;

        Adjustments = adj;

        // Every attribute starts at 3. PlayerAttributes below lists these same four objects in
        // Befriend, Intimidate, Reason, Trick order.
        BefriendAttribute = new Attribute(3, ActionType.Befriend);
        IntimidateAttribute = new Attribute(3, ActionType.Intimidate);
        ReasonAttribute = new Attribute(3, ActionType.Reason);
        TrickAttribute = new Attribute(3, ActionType.Trick);


        PlayerAttributes = new List<Attribute>()
        {
            BefriendAttribute,
            IntimidateAttribute,
            ReasonAttribute,
            TrickAttribute
        };

        EncounterActions = GetInitialAbilities(unlockOrder);

        // One action per key option, built from the same adjustments and kept apart from the
        // unlockable list.
        KeyEncounterActions = new List<EncounterAction>()
        {
            new Option1KeyChar(adj),
            new Option2KeyChar(adj),
            new Option3KeyChar(adj),
            new Option4KeyChar(adj),
        };

        SpecialEncounterActions = new List<EncounterAction>()
        {
        };

    }
}
