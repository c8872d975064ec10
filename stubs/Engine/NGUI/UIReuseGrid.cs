// Stand-in for the reuse grid UIReuseGrid: it holds the rows' data and makes its physical cells
// from its cell template, the child that carries a UIReuseScrollViewCell (kept hidden in the view).
// Nothing scrolls: cell i shows row i, and a row past the last cell is not shown.
using System.Collections.Generic;
using UnityEngine;

public class UIReuseGrid : MonoBehaviour
{
	/// <summary>
	/// The cells that fit in the view, which CountCell reports; a view may set it.
	/// </summary>
	public int cellCount = 10;

	private List<IReuseCellData> m_listData = new List<IReuseCellData>();
	private List<UIReuseScrollViewCell> m_listCell = new List<UIReuseScrollViewCell>();
	private GameObject m_goTemplate;

	public void InitData(List<IReuseCellData> listData)
	{
		m_listData = listData != null ? listData : new List<IReuseCellData>();
	}

	public void ClearItem(bool bUpdate)
	{
		m_listData.Clear();
		if (bUpdate)
			UpdateAllCellData();
	}

	public void AddItem(IReuseCellData pData, bool bUpdate)
	{
		m_listData.Add(pData);
		if (bUpdate)
			UpdateAllCellData();
	}

	public int CountCell()
	{
		return cellCount;
	}

	/// <summary>
	/// The cell at iIndex, made from the template (as "<template>(Clone)", hidden, under the grid)
	/// with any cell before it that is not made yet.
	/// </summary>
	public UIReuseScrollViewCell GetScrollViewCell(int iIndex)
	{
		if (iIndex < 0 || FindTemplate() == null)
			return null;

		while (m_listCell.Count <= iIndex)
		{
			GameObject goCell = Instantiate(m_goTemplate);
			goCell.transform.parent = transform;
			m_listCell.Add(goCell.GetComponent<UIReuseScrollViewCell>());
		}
		return m_listCell[iIndex];
	}

	public void RemoveCellAll()
	{
		for (int i = 0; i < m_listCell.Count; ++i)
		{
			if (m_listCell[i] != null)
				Destroy(m_listCell[i].gameObject);
		}
		m_listCell.Clear();
	}

	/// <summary>
	/// Each made cell with a row is shown and fills itself from that row; a cell without one is
	/// hidden.
	/// </summary>
	public void UpdateAllCellData()
	{
		for (int i = 0; i < m_listCell.Count; ++i)
		{
			if (m_listCell[i] == null)
				continue;

			bool bRow = i < m_listData.Count;
			m_listCell[i].gameObject.SetActive(bRow);
			if (bRow)
				m_listCell[i].UpdateData(m_listData[i]);
		}
	}

	public void UpdateMultiColumnCellData()
	{
		for (int i = 0; i < m_listCell.Count && i < m_listData.Count; ++i)
		{
			if (m_listCell[i] != null)
				m_listCell[i].UpdateMultiColumn(m_listData[i]);
		}
	}

	private GameObject FindTemplate()
	{
		if (m_goTemplate != null)
			return m_goTemplate;

		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform pChild = transform.GetChild(i);
			if (pChild.GetComponent<UIReuseScrollViewCell>() != null)
			{
				m_goTemplate = pChild.gameObject;
				return m_goTemplate;
			}
		}

		Debug.LogError("UIReuseGrid " + name + ": no cell template (a child with a UIReuseScrollViewCell)");
		return null;
	}
}
