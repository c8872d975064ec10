// Stand-in for NGUI's UIAtlas: a named list of sprites. The art is not here, so an atlas view
// (atlas/<name>.prefab) is a blank placeholder and its list may stay empty.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string strName)
	{
		for (int i = 0; i < spriteList.Count; ++i)
		{
			if (spriteList[i].name == strName)
				return spriteList[i];
		}
		return null;
	}
}
