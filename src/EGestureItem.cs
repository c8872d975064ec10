/*
 * Fills a reusable gesture cell with the gesture's image sprite and a voice marker shown only when
 * enable_sound is set. Its button passes the gesture number to CChildGestureUI.fn_SelectItem.
 * UpdateMultiColumn does nothing.
 */
using UnityEngine;

public class EGestureItem : UIReuseScrollViewCell
{
	public override void UpdateData( IReuseCellData CellData )
	{
		CReuseCellData pCellData = CellData as CReuseCellData;
		if( pCellData == null )
			return;
		
		// The direct cast throws if the cell data is not a Gesture.
		Gesture gesture					= (Gesture)pCellData.data;
		CUserControl pControl			= (CUserControl)CSingleton< CClient >.Instance.Control( CControl.EControlID.CI_START_INIT );
		if( pControl == null || pControl.pUI == null )
			return;

		CUI pUI							= pControl.pUI;

		pUI.EditUISprite( pUI.SbString( "img_gesture_item", GetIndex(), "_elm" ), gesture.image );
		pUI.ActiveUI( pUI.SbString( "voice_gesture_item", GetIndex(), "_elm" ), gesture.enable_sound );
		
		pUI.EditButtonTrigger( pUI.SbString( "element_gesture(Clone)", GetIndex(), "_elm" ), CSingletonMono<CChildGestureUI>.Instance, "fn_SelectItem", gesture.Num );
	}

	public override void UpdateMultiColumn( IReuseCellData CellData )
	{
	}
}
