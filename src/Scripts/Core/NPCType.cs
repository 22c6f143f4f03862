// The kinds of NPC
public enum NPCType
{
	None,
	Normal,
	Procedural,
	Key,
	Undercover,
	Gluttony
}
