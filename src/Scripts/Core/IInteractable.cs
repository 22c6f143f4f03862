using UnityEngine;

// What the player can interact with: hotspots, bridges, cars and NPCs
public interface IInteractable
{
	float DistanceToPlayer { get; set; }

	bool ActiveInteract();
	bool PassiveInteract();
	string GetTitle();
	bool IsActive();
	string GetInteractionResult();
	Vector3 GetInteractablePosition();
	InteractableType GetInteractableType();
	void SetHighlight(bool state);
}
