/*
 * Base for clues tied to an NPC: a subclass sets Type and text, and OnClueHasBeenFound marks the
 * clue found, runs the subclass hook, then files it in the player's cluebook, sending Key clues
 * through the GateKey overload with the level's current key character.
 */
using UnityEngine;

public abstract class Clue
{
  protected abstract void ApplyClue();
  public abstract string GetClueDescription();
    /// <summary>
    /// The base body runs before any subclass constructor, so npc.AddClue receives this clue while
    /// Type is still None and Name still null.
    /// </summary>
    public Clue(NPC npc)
    {
        HasBeenFound = false;
        ClueOwner = npc;
        npc.AddClue(this);
    }

    public Clue()
    {
        HasBeenFound = false;
    }

    public string Name { get; protected set; }
    public bool HasBeenFound { get; protected set; }
    public enum ClueTypes { None, Key, Name, Lift, Pictorial, Strength, Weakness, ClueTypesCount }
    public ClueTypes Type { get; protected set; }

    public NPC ClueOwner { get; private set; }

  public void OnClueHasBeenFound()
  {
    HasBeenFound = true;
    ApplyClue();
    if (Player.Instance != null)
    {
      if (Player.Instance.MyClueBook != null && Type != ClueTypes.Key)
      {
        Player.Instance.MyClueBook.AddClue(this);
      }
      else if (Player.Instance.MyClueBook != null && Type == ClueTypes.Key)
      {
        Player.Instance.MyClueBook.AddClue((GateKey)this, Singleton<LevelController>.Instance.CurrentKeyCharacter);
      }
      else
      {
        Debug.LogError("Clue::OnClueHasBeenFound -- The Player's cluebook has not been initialized");
      }
    }
    else
    {
      Debug.LogError("Clue::OnClueHasBeenFound -- Player.Instance has not been set");
    }
  }
}
