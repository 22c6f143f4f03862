// Stand-in for TextMeshPro's text components (not their code): text and color; rich-text tags stay in the text.
namespace TMPro
{
	public class TMP_Text : UnityEngine.UI.Graphic
	{
		[UnityEngine.SerializeField] string m_text = string.Empty;

		public string text
		{
			get => m_text;
			set => m_text = value ?? string.Empty;
		}

		public void SetText(string sourceText)
		{
			text = sourceText;
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}

	public class TextMeshPro : TMP_Text
	{
	}
}
