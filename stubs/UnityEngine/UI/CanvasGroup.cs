// Stand-in for Unity's CanvasGroup and Canvas (not Unity's code): group alpha and interaction flags; a canvas marker.
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;
	}

	/// <summary>
	/// Empty here, unlike Unity's Canvas.
	/// </summary>
	public class Canvas : Behaviour
	{
	}
}
