// Stand-in for NGUI's UILabel with the game's own languageCode field (the text code that
// CUI.EditLanguageText looks up): the text is kept, and printed once it has stayed the same for a
// moment while shown (text set while hidden, once the label is shown), so that text typed out a
// letter at a time prints once.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : UIWidget
{
	private const float PRINT_DELAY = 0.1f;

	public int languageCode;
	public int fontSize = 20;
	public int spacingY;
	public bool applyGradient;
	public Color gradientTop = Color.white;

	private string m_strText = string.Empty;
	private string m_strPrinted = string.Empty;
	[System.NonSerialized]
	private float m_fChangedTime;

	// Labels whose new text is not printed yet; the game is not idle while there are any.
	private static HashSet<UILabel> s_setPending;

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
			// Text set in a view is not a change; text set while hidden in the scene prints when
			// the label is shown.
			if (!gameObject.m_bInScene)
				m_strPrinted = m_strText;
			if (m_bShown)
				Pending();
		}
	}

	private void Pending()
	{
		if (s_setPending == null)
		{
			s_setPending = new HashSet<UILabel>();
			EngineLoop.AddBusyCheck(() => s_setPending.Count > 0);
		}
		s_setPending.Add(this);
		m_fChangedTime = Time.unscaledTime;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		if (m_strText != m_strPrinted)
			Pending();
	}

	void Update()
	{
		if (s_setPending == null || !s_setPending.Contains(this) || Time.unscaledTime - m_fChangedTime < PRINT_DELAY)
			return;

		s_setPending.Remove(this);
		if (m_strText == m_strPrinted)
			return;

		m_strPrinted = m_strText;
		Show("label", m_strText.Replace("\n", "\\n"));
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		// Text that was hidden again before it was printed was not seen.
		if (s_setPending != null)
			s_setPending.Remove(this);
		m_strPrinted = m_strText;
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
