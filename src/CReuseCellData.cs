/*
 * Implements IReuseCellData with an index exposed through Index, an attached data object of any
 * type, and select and enable flags.
 */
using UnityEngine;

public class CReuseCellData : IReuseCellData
{
	public CReuseCellData(int _iIndex = 0, System.Object _data = null)
	{
		m_Index = _iIndex;
		data = _data;
	}

	public int Index
	{
		get
		{
			return m_Index;
		}
		set
		{
			m_Index = value;
		}
	}

	public int m_Index;
	public System.Object data;
	public bool bSelect;
	public bool bEnable;
}
