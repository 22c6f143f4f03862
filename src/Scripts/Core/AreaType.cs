// The kind of an area (its footsteps, and where the AI's Pathfinder goes)
public enum AreaType
{
	Room,
	Boards,
	Windows,
	Bridge
}
