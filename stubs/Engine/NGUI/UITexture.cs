// Stand-in for NGUI's UITexture: the texture is kept, and its name is printed when it changes while
// shown.
using UnityEngine;

public class UITexture : UIWidget
{
	private Texture m_pTexture;

	public Texture mainTexture
	{
		get { return m_pTexture; }
		set
		{
			if (m_pTexture == value)
				return;

			m_pTexture = value;
			Show("texture", value == null ? "none" : value.name);
		}
	}
}
