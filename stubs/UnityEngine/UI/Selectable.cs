// Stand-in for Unity's UI Selectable, Button, Slider and InputField (not Unity's code): interactable, onClick with persistent
// calls, slider value, input text.
using System;

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;

		public Image image
		{
			get => targetGraphic != null ? targetGraphic as Image : GetComponent<Image>();
			set => targetGraphic = value;
		}

		// Unity's rule: active and enabled, interactable, and no CanvasGroup above forbids interaction or raycasts.
		public bool IsInteractable()
		{
			if (!interactable || !enabled || !gameObject.activeInHierarchy)
				return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group == null || !group.enabled)
					continue;
				if (!group.interactable || !group.blocksRaycasts)
					return false;
				if (group.ignoreParentGroups)
					break;
			}
			return true;
		}
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		// Host side: a player's click; invokes onClick only when the button can be clicked (an exception is logged, as Unity
		// does), and says whether it did.
		public bool Click()
		{
			if (!IsInteractable())
				return false;
			try { onClick.Invoke(); }
			catch (Exception e) { Debug.LogException(e); }
			return true;
		}
	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent { }

		public float minValue = 0f;
		public float maxValue = 1f;
		[SerializeField] float m_Value;
		public SliderEvent onValueChanged = new SliderEvent();

		// Clamped to [minValue, maxValue]; a change invokes onValueChanged.
		public float value
		{
			get => m_Value;
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == m_Value)
					return;
				m_Value = v;
				onValueChanged.Invoke();
			}
		}
	}

	public class InputField : Selectable
	{
		public Text textComponent;
		[SerializeField] string m_Text = "";

		// What the player wrote, shown in the text component.
		public string text
		{
			get => m_Text;
			set
			{
				m_Text = value;
				if (textComponent != null)
					textComponent.text = value;
			}
		}
	}
}
