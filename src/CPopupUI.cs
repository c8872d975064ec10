/*
 * Plain popup record: name, child UI id and count come from the constructor, plus a depth map that
 * starts empty.
 */
using System.Collections.Generic;

public class CPopupUI
{
	public CChildUI.EChildID	eChildID = new CChildUI.EChildID();
	public string			strName = string.Empty;
	public int				iCount = 0;
	public Dictionary<string, int> dicDepth	= new Dictionary<string, int>();

	public CPopupUI( string name, CChildUI.EChildID id, int _iCount )
	{
		strName = name;
		eChildID = id;
		iCount = _iCount;
	}
}
