// Stand-in for the reuse grid's UIReuseScrollViewCell: one physical cell of a UIReuseGrid. The game's
// cells (E*Item) fill their widgets in UpdateData; the index names the cell's widgets.
using UnityEngine;

public class UIReuseScrollViewCell : MonoBehaviour
{
	private int m_iIndex;

	public virtual void UpdateData(IReuseCellData CellData)
	{
	}

	public virtual void UpdateMultiColumn(IReuseCellData CellData)
	{
	}

	public int GetIndex()
	{
		return m_iIndex;
	}

	public void SetIndex(string strIndex)
	{
		m_iIndex = int.Parse(strIndex);
	}
}
