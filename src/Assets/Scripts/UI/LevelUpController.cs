/*
 * Tracks how many stat points the player may spend on level-up and builds one StatModifier prefab
 * per player attribute. Initialize sets the budget and clears the previous UI, and
 * InitializeStatModifiers fills the list from the player's attributes. CanAddPoint, CanRemovePoint
 * and GetRemainingPoints all derive from maxStatPoints and currentStatPointsAllocated. The label
 * is not bound to the allocation, so UpdateLevelUpUI must be called after it changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpController : Singleton<LevelUpController>
{
    [SerializeField] private GameObject statLevelUpPrefab;
    [SerializeField] private GameObject statArea;

    /// <summary>
    /// Points spent so far; this stays between 0 and maxStatPoints as long as callers check
    /// CanAddPoint and CanRemovePoint first.
    /// </summary>
    public int currentStatPointsAllocated;
    public int maxStatPoints;

    /// <summary>
    /// Null until the first reset, which is why ResetStatModifierList checks it.
    /// </summary>
    List<GameObject> statLevelUpGameObjects;

    [SerializeField]
    private Text pointsLeftText;

    public override void Initialize(GameStateChanged_Args state_args)
    {
        if (statLevelUpPrefab == null) { Debug.Log("Stat prefab missing"); }

        // The budget is refreshed from experience only when entering the Game state; otherwise the
        // previous maxStatPoints stays.
        if(state_args.newState.Equals(GameState.Game))
        {
            maxStatPoints = Player.Instance.MyPlayerStats.ExperiencePoints;
        }
            
        ResetStatModifierList();

        ResetStatValues();

        StartListening();
    }

    void StartListening()
    {
    }


    void ResetStatModifierList()
    {
        if (statLevelUpGameObjects != null)
        {
            foreach (GameObject gameObject in statLevelUpGameObjects)
            {
                // Instances from an earlier build are destroyed, so rebuilding does not stack
                // duplicates.
                Destroy(gameObject);
            }
        }
        statLevelUpGameObjects = new List<GameObject>();
    }

    void ResetStatValues()
    {
        currentStatPointsAllocated = 0;
        pointsLeftText.text = (maxStatPoints - currentStatPointsAllocated).ToString();
    }


    void CreateAttributeGameObject(Attribute thisAttribute)
    {
        GameObject newStat = Instantiate(statLevelUpPrefab, statArea.transform);
        // The prefab must carry a StatModifier component.
        newStat.GetComponent<StatModifier>().SetAttribute(thisAttribute);
        statLevelUpGameObjects.Add(newStat);
    }

    public void InitializeStatModifiers(GameEventArgs args)
    {

        // The list is reset before the null checks, so any early return leaves the stat area
        // empty.
        ResetStatModifierList();

        if (Player.Instance == null)
        {
            Debug.Log("InitializeStatModifiers --- the Player Instance is null");
            return;
        }

        if (Player.Instance.MyPlayerStats == null)
        {
            Debug.Log("InitializeStatModifiers --- the Player MyPlayerStats is null");
            return;
        }

        if (Player.Instance.MyPlayerStats.PlayerAttributes == null)
        {
            Debug.Log("InitializeStatModifiers --- the Player MyPlayerStats PlayerAttributes is null");
            return;
        }


        foreach (Attribute attribute in Player.Instance.MyPlayerStats.PlayerAttributes)
        {
            CreateAttributeGameObject(attribute);
        }

    }

    public bool CanAddPoint()
    {
        // This is an equality check: with 3 max and 3 allocated, no more points can be added.
        if (currentStatPointsAllocated == maxStatPoints)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public bool CanRemovePoint()
    {
        if (currentStatPointsAllocated == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void UpdateLevelUpUI()
    {
        pointsLeftText.text = (maxStatPoints - currentStatPointsAllocated).ToString();
    }

    public int GetRemainingPoints()
    {
        // Example: 5 max and 2 allocated gives 3; GameWinPanelController saves this as the
        // player's experience.
        return maxStatPoints - currentStatPointsAllocated; 
    }

}
