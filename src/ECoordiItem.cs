/*
 * Fills one reusable scroll-list cell for an item whose number is stored in the cell data.
 * UpdateData resolves the item from Table.Item, then sets the rarity frame, name label, icon,
 * owned overlay and tint, and binds the cell's button to CChildCoordiUI.fn_SelectItem. Both
 * UpdateData and UpdateMultiColumn end with SelectedItem, which shows the selection marker when
 * the item is the one the user has equipped in its layer. Widgets are addressed by names built
 * from a prefix, GetIndex() and "_elm".
 */
using UnityEngine;
using System;

public class ECoordiItem : UIReuseScrollViewCell
{
	public override void UpdateData( IReuseCellData CellData )
	{
		CReuseCellData pCellData = CellData as CReuseCellData;
		if( pCellData == null )
			return;

		// Any failed lookup below returns early and leaves the cell showing whatever it held from
		// its previous use.
		int iItemNum	= (int)pCellData.data;
		if( !Table.Item.ContainsKey( iItemNum ) )
			return;

		CUserControl pControl	= (CUserControl)CSingleton< CClient >.Instance.Control( CControl.EControlID.CI_START_INIT );
		if( pControl == null || pControl.pUI == null )
			return;

		CUI pUI							= pControl.pUI;
		CDataControl dataMgr			= (CDataControl)CSingleton<CClient>.Instance.Control( CControl.EControlID.CI_DATA_CONTROL );
		CLanguageControl langMgr		= (CLanguageControl)CSingleton< CClient >.Instance.Control( CControl.EControlID.CI_LANG_CONTROL );
		Item itemData					= Table.Item[iItemNum];
		UIAtlas pAtlas					= CAssetControl.LoadAtlas( itemData.icon_atlas );
		if( pAtlas == null )
			return;

		// An item counts as owned when the table marks it have_item or the user's inventory holds
		// it. Unowned items get the overlay and a gray icon.
		bool bHave						= true;
		if( !itemData.have_item && !pControl.CheckInvenItem( itemData.Num ) )
			bHave						= false;

		// bg
		int iData					= dataMgr.GetCollectRare( itemData.rare );
		string strFrame				= langMgr.GetText( iData, E_LANG.LANG_ENG );
		strFrame					= strFrame.Replace( " ", string.Empty );
		pUI.EditUISprite( pUI.SbString( "coordi_item_bg", GetIndex(), "_elm" ), pUI.SbString( "item_frame_", strFrame.ToLower() ) );
		
		pUI.EditUILabelText( pUI.SbString( "coordi_item_text", GetIndex(), "_elm" ), itemData.code_name );
		pUI.EditButtonTrigger( pUI.SbString( "element_coordiitem(Clone)", GetIndex(), "_elm" ), CSingletonMono<CChildCoordiUI>.Instance, "fn_SelectItem", itemData );
		
		pUI.EditUISpriteAtlas( pUI.SbString( "coordi_item_icon", GetIndex(), "_elm" ), pAtlas );
		pUI.EditUISprite( pUI.SbString( "coordi_item_icon", GetIndex(), "_elm" ), itemData.icon );
				
		pUI.ActiveUI( pUI.SbString( "coordi_item_have", GetIndex(), "_elm" ), !bHave );
		if( bHave )
			pUI.SetColor( pUI.SbString( "coordi_item_icon", GetIndex(), "_elm" ), Color.white );
		else
			pUI.SetColor( pUI.SbString( "coordi_item_icon", GetIndex(), "_elm" ), Color.gray );
		
		SelectedItem( itemData );
	}
	
	public override void UpdateMultiColumn( IReuseCellData CellData )
	{
		CReuseCellData pCellData = CellData as CReuseCellData;
		if( pCellData == null )
			return;
		
		int iItemNum	= (int)pCellData.data;
		if( !Table.Item.ContainsKey( iItemNum ) )
			return;

		Item itemData					= Table.Item[iItemNum];
		SelectedItem( itemData );
	}
	
	private void SelectedItem( Item item )
	{
		CUserControl pControl	= (CUserControl)CSingleton< CClient >.Instance.Control( CControl.EControlID.CI_START_INIT );
		CGameControl pGameCtrl	= (CGameControl)CSingleton<CClient>.Instance.Control( CControl.EControlID.CI_GAME_CONTROL );
		if( pGameCtrl == null || pControl == null || pControl.pUI == null )
			return;

		CUI pUI							= pControl.pUI;	
		// The item's classification is cast to an equip layer. The marker shows only when the item
		// number equipped in that layer equals this item's number.
		e_layer layer					= (e_layer)item.classification;
		int iData						= pGameCtrl.GetEquip( pControl.UserID, layer );
		pUI.ActiveUI( pUI.SbString( "coordi_item_select", GetIndex(), "_elm" ), ( iData == item.Num ) );
	}
}
