/*
 * Stores discovered clues for the notebook in two sets, one for gate keys and one for everything
 * else. Each add raises a notebook-update event and plays the note sound, and the getters filter
 * the sets by key character or by NPC.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cluebook
{
  private HashSet<Clue> DiscoveredClues;
  private HashSet<GateKey> DiscoveredKeyClues;
  
  public Cluebook()
  {
    DiscoveredClues = new HashSet<Clue>();
    DiscoveredKeyClues = new HashSet<GateKey>();
  }

  // Add Key Clue to be Displayed
  public void AddClue(GateKey gatekey, KeyCharacterType type)
  {
    // The event and sound fire on every call, even when the set already held this key, unlike the
    // general overload.
    DiscoveredKeyClues.Add(gatekey);
    NotebookUpdated_Args args = new NotebookUpdated_Args();
    args.type = type;
    EventController.TriggerEvent(GameEvent.UpdateKeyCharacterNotebook, args);
    Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.TakeNote);
  }

  // Add Clue to be Displayed
  public void AddClue(Clue clue)
  {
    if(!DiscoveredClues.Contains(clue))
    {
      DiscoveredClues.Add(clue);
      NotebookUpdated_Args args = new NotebookUpdated_Args();
      args.NPC_ID = clue.ClueOwner.GetID();
      EventController.TriggerEvent(GameEvent.UpdateNotebook, args);
      Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.TakeNote);
    }
  }  

  public List<GateKey> GetDiscoveredKeyClues(KeyCharacterType type)
  {
    List<GateKey> keys = new List<GateKey>();
    
    foreach (GateKey item in DiscoveredKeyClues)
    {
      if (item.GateKeyOwner.Equals(type))
      {
        keys.Add(item);
      }
    }

    return keys;
  }

  public List<Clue> GetDiscoveredCluesForNPC(NPC npc)
  {
    List<Clue> discoveredClues = new List<Clue>();
    List<Clue.ClueTypes> discoveredClueTypes = new List<Clue.ClueTypes>();
    // Keeps only the first clue of each Type per NPC: two Strength clues for the same NPC yield
    // one entry, and which one is kept depends on the set's iteration order.
    foreach (Clue item in DiscoveredClues)
    {
      NPC clueOwner = item.ClueOwner;
      if(clueOwner == null)
      {
        continue;
      }
      else if(clueOwner == npc && !discoveredClueTypes.Contains(item.Type))
      {
        discoveredClues.Add(item);
        discoveredClueTypes.Add(item.Type);
      }
    }

    return discoveredClues;
  }
}
