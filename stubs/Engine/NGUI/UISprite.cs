// Stand-in for NGUI's UISprite: the atlas and sprite name are kept, and the sprite name is printed
// when it changes while shown. A view names the atlas by atlasName (the view atlas/<name>).
using UnityEngine;

public class UISprite : UIWidget
{
	public float fillAmount = 1.0f;

	private UIAtlas m_pAtlas;
	private string m_strAtlasName = string.Empty;
	private string m_strSpriteName = string.Empty;

	public UIAtlas atlas
	{
		get
		{
			if (m_pAtlas == null && m_strAtlasName != string.Empty)
				m_pAtlas = (UIAtlas)Resources.Load("atlas/" + m_strAtlasName, typeof(UIAtlas));
			return m_pAtlas;
		}
		set { m_pAtlas = value; }
	}

	public string atlasName
	{
		get { return m_strAtlasName; }
		set
		{
			m_strAtlasName = value == null ? string.Empty : value;
			m_pAtlas = null;
		}
	}

	public string spriteName
	{
		get { return m_strSpriteName; }
		set
		{
			if (value == null)
				value = string.Empty;
			if (m_strSpriteName == value)
				return;

			m_strSpriteName = value;
			Show("sprite", m_strSpriteName);
		}
	}
}
