// Stand-in for Unity's UI Graphic, Text and Image (not Unity's code): they hold the color, text, sprite and fill the game sets.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Text : Graphic
	{
		[SerializeField] string m_Text = string.Empty;

		public string text
		{
			get => m_Text;
			set => m_Text = value ?? string.Empty;
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		[SerializeField] float m_FillAmount = 1f;

		public float fillAmount
		{
			get => m_FillAmount;
			set => m_FillAmount = Mathf.Clamp01(value);
		}
	}
}
