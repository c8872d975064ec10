// Stand-in for NGUI's UILabel with the game's own languageCode field (the text code that
// CUI.EditLanguageText looks up): the text is kept and printed when it changes while shown.
using UnityEngine;

public class UILabel : UIWidget
{
	public int languageCode;
	public int fontSize = 20;
	public int spacingY;
	public bool applyGradient;
	public Color gradientTop = Color.white;

	private string m_strText = string.Empty;

	public string text
	{
		get { return m_strText; }
		set
		{
			if (value == null)
				value = string.Empty;
			if (m_strText == value)
				return;

			m_strText = value;
			Show("label", m_strText.Replace("\n", "\\n"));
		}
	}

	/// <summary>
	/// The size the text takes when printed: half the font size for each narrow character, the
	/// whole font size for a wide one (Hangul, CJK), and one font size plus spacing per line.
	/// </summary>
	public Vector2 printedSize
	{
		get
		{
			string[] lines = m_strText.Split('\n');
			float fWidth = 0.0f;
			for (int i = 0; i < lines.Length; ++i)
			{
				float fLine = 0.0f;
				foreach (char c in lines[i])
					fLine += c >= 0x1100 ? fontSize : fontSize * 0.5f;
				if (fWidth < fLine)
					fWidth = fLine;
			}
			float fHeight = lines.Length * fontSize + (lines.Length - 1) * spacingY;
			return new Vector2(fWidth, fHeight);
		}
	}
}
