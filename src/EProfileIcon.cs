/*
 * Fills a reusable cell with one profile Icon: its sprite is shown, and the cell's button passes
 * the whole Icon to CChildProfileUI.fn_select_icon. UpdateMultiColumn does nothing.
 */
using UnityEngine;

public class EProfileIcon : UIReuseScrollViewCell
{
	public override void UpdateData( IReuseCellData CellData )
	{
		CReuseCellData pCellData = CellData as CReuseCellData;
		if( pCellData == null )
			return;
		
		Icon itemData					= (Icon)pCellData.data;
		CUserControl pControl			= (CUserControl)CSingleton< CClient >.Instance.Control( CControl.EControlID.CI_START_INIT );
		if( pControl == null || pControl.pUI == null )
			return;

		CUI pUI							= pControl.pUI;

		pUI.EditUISprite( pUI.SbString( "profile_icon", GetIndex(), "_elm" ), itemData.sprite );
		pUI.EditButtonTrigger( pUI.SbString( "element_profileicon(Clone)", GetIndex(), "_elm" ), CSingletonMono<CChildProfileUI>.Instance, "fn_select_icon", itemData );
	}
	
	public override void UpdateMultiColumn( IReuseCellData CellData )
	{
	}
}
