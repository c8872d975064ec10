/*
 * Fills a reusable list cell from an ItemSets entry: the label shows its code_name, and the cell's
 * button calls CChildCollectionUI.fn_select_filter with that set. UpdateMultiColumn only checks
 * the cell data type and changes nothing.
 */
using UnityEngine;

public class EFilterItem : UIReuseScrollViewCell
{
	public override void UpdateData( IReuseCellData CellData )
	{
		CReuseCellData pCellData = CellData as CReuseCellData;
		if( pCellData == null )
			return;

		CDataControl pControl			= (CDataControl)CSingleton<CClient>.Instance.Control( CControl.EControlID.CI_DATA_CONTROL );
		if( pControl == null || pControl.pUI == null )
			return;

		CUI pUI							= pControl.pUI;
		// The direct cast throws if the cell data is not an ItemSets.
		ItemSets itemSet				= (ItemSets)pCellData.data;
		
		pUI.EditUILabelText( pUI.SbString( "filter_item_name", GetIndex(), "_elm" ), itemSet.code_name );
		
		pUI.EditButtonTrigger( pUI.SbString( "element_filter_item(Clone)", GetIndex(), "_elm" ), CSingletonMono<CChildCollectionUI>.Instance, "fn_select_filter", itemSet );
	}
	
	public override void UpdateMultiColumn( IReuseCellData CellData )
	{
		CReuseCellData pCellData = CellData as CReuseCellData;
		if( pCellData == null )
			return;
	}
}
