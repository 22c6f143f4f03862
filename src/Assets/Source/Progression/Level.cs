using System.Collections.Generic;

public class Level
{
    public List<Area> Areas;  // A specific jungle level will have some areas
    public List<NPC>  NPCs;   // The NPCs in these jungle levels are done solely via JSONs.
    public List<Area> RoomAreas; // This will hold information about what rooms are in the level

    public Level()
    {
        Areas     = new List<Area>();
        RoomAreas = new List<Area>();
        NPCs      = new List<NPC>();
    }

    public void AddRoom(Area room)
    {
        RoomAreas.Add(room);
    }

    /// <summary>
    /// Reverses in place, so any index into RoomAreas taken earlier now points to a different room.
    /// </summary>
    public void ReverseRoomList()
    {
        RoomAreas.Reverse();
    }
}
