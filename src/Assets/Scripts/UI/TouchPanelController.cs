/*
 * Drives the touch panel's interact button and end-game overlay. Initialize hides both. The button
 * is shown or hidden apart from its sprite, which UpdateInteractButtonImage picks by interactable
 * kind. ActivateEndGamePanel fades the end image in over unscaled time, so the fade runs even
 * while time is frozen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TouchPanelController : Singleton<TouchPanelController>
{
	[Header("Interact button")]
	[SerializeField]
	GameObject interactButton;
	[SerializeField]
	Image interactButtonImage;

	[Header("Interact button sprites")]
	[SerializeField]
	Sprite hotspotSprite;
	[SerializeField]
	Sprite eavesdropSprite;
	[SerializeField]
	Sprite npcSprite;
	[SerializeField]
	Sprite bridgeSprite;
	[SerializeField]
	Sprite carSprite;

	[Header("End game")]
	[SerializeField]
	Image endGameImage;

	public override void Initialize(GameStateChanged_Args state_args)
	{
		DisableInteractButtonImage();
		DisableEndGamePanel();
	}

	public void EnableInteractButtonImage()
	{
		interactButton.SetActive(true);
	}

	public void DisableInteractButtonImage()
	{
		interactButton.SetActive(false);
	}

	// Shows the kind of the nearest interactable on the interact button
	public void UpdateInteractButtonImage(InteractableType type)
	{
		// A type with no case here leaves the previous sprite in place.
		switch (type)
		{
			case InteractableType.Hotspot:
				interactButtonImage.sprite = hotspotSprite;
				break;
			case InteractableType.Eavesdrop:
				interactButtonImage.sprite = eavesdropSprite;
				break;
			case InteractableType.NPC:
				interactButtonImage.sprite = npcSprite;
				break;
			case InteractableType.Bridge:
				interactButtonImage.sprite = bridgeSprite;
				break;
			case InteractableType.Car:
				interactButtonImage.sprite = carSprite;
				break;
		}
	}

	public void ActivateEndGamePanel(float fadeInDuration, float endSpriteAlphaValue)
	{
		endGameImage.gameObject.SetActive(true);
		StartCoroutine(FadeInEndGamePanel(fadeInDuration, endSpriteAlphaValue));
	}

	public void DisableEndGamePanel()
	{
		// Stops a running fade first, so it cannot raise the alpha again after this reset; this
		// also stops any other coroutine on this object.
		StopAllCoroutines();
		SetEndGameAlpha(0);
		endGameImage.gameObject.SetActive(false);
	}

	IEnumerator FadeInEndGamePanel(float duration, float targetAlpha)
	{
		float t = 0.0f;

		while (t < 1.0f)
		{
			// Unscaled time moves t toward 1; for example, a 2-second duration with 0.5-second
			// frames reaches full target alpha after four frames.
			t += Time.unscaledDeltaTime / duration;
			SetEndGameAlpha(Mathf.Lerp(0, targetAlpha, t));
			yield return null;
		}
		SetEndGameAlpha(targetAlpha);
	}

	void SetEndGameAlpha(float alpha)
	{
		Color col = endGameImage.color;
		col.a = alpha;
		endGameImage.color = col;
	}
}
