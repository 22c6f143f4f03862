/*
 * A searchable or eavesdroppable spot in the level that can hold one clue. The constructor only
 * records whether a clue is wanted and of which type. SetClue later creates the clue, attaches it
 * to an NPC's needed clues and decides whether the spot is interactable. Active and passive
 * interactions reveal the clue through OnClueHasBeenFound, store a message that
 * GetInteractionResult returns, and switch the spot off; searching also broadcasts a Search event
 * carrying that message.
 */
using UnityEngine;

[System.Serializable]
public class Hotspot : IInteractable
{
    /// <summary>
    /// Starts at -1 from the constructor until a distance is written.
    /// </summary>
    public float DistanceToPlayer { get { return currentDistanceToPlayer; } set { currentDistanceToPlayer = value; } }
    private float currentDistanceToPlayer;

    public bool IsInteractable { get; private set; }

    public bool                 ContainsClue   { get; private set; }
    public Clue                 ContainedClue  { get; private set; }

    public string               Name           { get; private set; }
    public float                InteractionRange { get; set; }
    public InteractableType     type           { get; private set; }
    public Clue.ClueTypes       clueTypeToSpawn{ get; private set; }

    public Vector3 hotspotPosition;
    private string interactionResult;
    private bool isGoingToContainClue;

    public HotspotController controller;

    // Public Properties
    public InteractableType Type
    {
        get { return type; }
        set {type = value;}
    }

    public Vector3 Position        
    {
        get {return hotspotPosition;}
        set {hotspotPosition = value;}
    }

    // Interaction
    public bool ActiveInteract()
    {
        bool interaction = false;

        // Only searching has an active form; eavesdropping clears the message, logs an error and
        // returns false.
        switch (type)
        {
            case InteractableType.Hotspot:
                interaction = interactHotspot(interaction);
            break;

            case InteractableType.Eavesdrop:
            {
                interactionResult = string.Empty;
                Debug.LogError("There is no active interaction with eavesdropping");
            }
            break;
        }

        return interaction;
    }

    /// <summary>
    /// Both callers pass in false, so true comes back only when a clue is found. Once the spot is
    /// no longer interactable, it does nothing and returns the input.
    /// </summary>
    private bool interactHotspot(bool result)
    {
        if (IsInteractable)
        {
            if (ContainsClue)
            {
                ContainedClue.OnClueHasBeenFound();
                result = true;
                interactionResult = "\""+ContainedClue.GetClueDescription()+"\"";
                AudioManager.Instance.TriggerEvent(SoundBank.Event.SearchSucces);
            }
            // Searched once: the spot is disabled and the Search event is raised whether or not a
            // clue was inside.
            IsInteractable = false;
            // Broadcast to listeners
            Search_EventArgs args  = new Search_EventArgs();
            args.InteractionResult = interactionResult;
            Debug.Log("Hotspot trigger");
            EventController.TriggerEvent(GameEvent.Search, args);
        }

        return result;
    }

    public bool PassiveInteract()
    {
        bool interaction = false;

        // Passive search behaves exactly like active search. Eavesdropping differs in two ways: a
        // miss leaves the spot interactable so it can be tried again, and it raises no event.
        switch (type)
        {
            case InteractableType.Hotspot:
                interaction = interactHotspot(interaction);
                break;
            case InteractableType.Eavesdrop:
            {
                if (IsInteractable)
                {
                    if (ContainsClue)
                    {
                        ContainedClue.OnClueHasBeenFound();
                        interaction = true;
                        interactionResult = "You found a clue by eavesdropping the " + Name +"!";
                        IsInteractable = false;
                    }
                    else
                    {
                        interactionResult = "You could not find a clue by eavesdropping the " + Name +"...";
                    }
                }
            }
            break;
        }

        return interaction;
    }

    public string GetTitle()
    {
        string title = "UNDEFINED ACTION";

        switch (type)
        {
            case InteractableType.Hotspot:
            {
                title = "Search " + Name;
            }
            break;
            case InteractableType.Eavesdrop:
            {
                title = "Eavesdrop " + Name;
            }
            break;
        }

        return title;
    }

    public bool IsActive()
    {
        return IsInteractable;
    }

    public string GetInteractionResult()
    {
        return interactionResult;
    }

    // Methods
    public void SetClue(NPC npc)
    {
        // If no clue should be set, break out
        if(!isGoingToContainClue)
            return;
        
        // Reached only when a clue was requested at construction. The clue type picks the class,
        // and any clue created is added to npc, so npc must be non-null then.
        Clue newClue = null;

        switch (clueTypeToSpawn)
        {
            case Clue.ClueTypes.Key:
                newClue = new GateKey(null);
                break;

            case Clue.ClueTypes.Name:
                newClue = new NameClue(npc);
            break;

            case Clue.ClueTypes.Lift:
            {
                // A Lift clue is made only for a Gluttony NPC. For any other NPC, as for None,
                // newClue stays null and the else branch below turns the spot off.
                if(npc.MyType == NPCType.Gluttony)
                    newClue = new LiftClue(npc);
            }
            break;

            case Clue.ClueTypes.Strength:
                newClue = new StrengthClue(npc);
            break;

            case Clue.ClueTypes.Weakness: 
                newClue = new WeaknessClue(npc);
            break;

            case Clue.ClueTypes.Pictorial:
                newClue = new PictorialClue(npc);
            break;

            case Clue.ClueTypes.None:
            break;
        }

        // Set clue if a valid type was found
        if (newClue != null)
        {
            // The NPC learns it needs this clue, and the spot becomes interactable even if the
            // constructor said otherwise.
            npc.AddClue(newClue);
            ContainedClue = newClue;
            ContainsClue = true;
            IsInteractable = true;
        }
        else
        {
            ContainsClue = false;
            IsInteractable = false;
        }
    }

    private void printInfo()
    {
        Debug.Log("==================================");
        Debug.Log("Info for hotspot: " + Name);
        Debug.Log("Is Interactable: " + IsInteractable);
        Debug.Log("Contains clue: " + ContainsClue);
        Debug.Log("==================================");
    }
    
      public Vector3 GetInteractablePosition()
        {
            return Position;
        }

        public InteractableType GetInteractableType()
        {
            return InteractableType.Hotspot;
        }

        /// <summary>
        /// An empty name falls back to the type's enum name, e.g. "Hotspot", which GetTitle then
        /// uses. No clue exists yet; containsClue only marks one for SetClue to create.
        /// </summary>
        public Hotspot(string name, float range, Vector3 position, InteractableType type, Clue.ClueTypes clueTypeToSpawn, bool containsClue, bool isInteractable)
        {
            Name = name;
            InteractionRange = range;
            hotspotPosition = position;
            this.type = type;
            currentDistanceToPlayer = -1;

            if (name == string.Empty)
                Name = type.ToString();

            isGoingToContainClue = containsClue;
            this.clueTypeToSpawn = clueTypeToSpawn;

            IsInteractable = isInteractable;
        }

        public void SetController(HotspotController controller)
        {
            this.controller = controller;
        }

        public void SetHighlight(bool state)
        {
            // Without a controller, highlighting is silently skipped.
            if (controller == null)
                return;

            controller.SetHighlight(state);
        }
}
