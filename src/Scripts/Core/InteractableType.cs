// What an IInteractable is
public enum InteractableType
{
	Hotspot,
	Eavesdrop,
	NPC,
	Bridge,
	Car
}
