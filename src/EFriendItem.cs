/*
 * Fills one reusable friend-list cell from a CUserInfo: nickname, profile icon, background colour,
 * online state, and a button set that depends on whether the user is already a friend. Friends get
 * info and chat buttons, with chat enabled only while they are online. Other users get ok and
 * cancel buttons that call CChildFriendlistUI.fn_request_process with the user ID and true or
 * false respectively.
 */
using UnityEngine;

public class EFriendItem : UIReuseScrollViewCell
{
	public override void UpdateData( IReuseCellData CellData )
	{
		CReuseCellData pCellData = CellData as CReuseCellData;
		if( pCellData == null )
			return;

		CUserControl pControl			= (CUserControl)CSingleton< CClient >.Instance.Control( CControl.EControlID.CI_START_INIT );
		if( pControl == null || pControl.pUI == null )
			return;

		CUI pUI							= pControl.pUI;
		CDataControl pDataCtrl			= (CDataControl)CSingleton< CClient >.Instance.Control( CControl.EControlID.CI_DATA_CONTROL );
		CUserInfo pUserInfo				= (CUserInfo)pCellData.data;
		
		pUI.EditUILabelText( pUI.SbString( "friend_item_name", GetIndex(), "_elm" )	, pUserInfo.Nick );

		// icon bg
		if( Table.Icon.ContainsKey( pUserInfo.IconIndex ) )
			pUI.EditUISprite( pUI.SbString( "friend_profile_icon", GetIndex(), "_elm" ), Table.Icon[pUserInfo.IconIndex].sprite );

		// Falls back to white when RoundColor is past the end of the colour list.
		var color			= Color.white;
		if( pDataCtrl.listColorSet.Count > pUserInfo.RoundColor )
			color			= (Color)pDataCtrl.listColorSet[pUserInfo.RoundColor];

		pUI.SetColor( pUI.SbString( "friend_profile_bg", GetIndex(), "_elm" ), color );

		if( pUserInfo.m_bAccess )
		{
			pUI.EditUILabelText( pUI.SbString( "friend_item_online", GetIndex(), "_elm" ), "ONLINE" );
			pUI.SetColor( pUI.SbString( "friend_item_online", GetIndex(), "_elm" ), Color.green );
		}
		else
		{
			pUI.EditUILabelText( pUI.SbString( "friend_item_online", GetIndex(), "_elm" ), "OFFLINE" );
			pUI.SetColor( pUI.SbString( "friend_item_online", GetIndex(), "_elm" ), Color.red );
		}

		bool isFriend							= pControl.CheckFriend( pUserInfo.UserID );
		pUI.ActiveUI( pUI.SbString( "btn_friend_info", GetIndex(), "_elm" )		, isFriend );
		pUI.ActiveUI( pUI.SbString( "btn_friend_chat", GetIndex(), "_elm" )		, isFriend );

		pUI.ActiveUI( pUI.SbString( "btn_request_ok", GetIndex(), "_elm" )		, !isFriend );
		pUI.ActiveUI( pUI.SbString( "btn_request_cancel", GetIndex(), "_elm" )	, !isFriend );

		if( isFriend )
		{
			pUI.SetUIButtonEnabled( pUI.SbString( "btn_friend_chat", GetIndex(), "_elm" ), pUserInfo.m_bAccess );
			
			// The trigger names PopupFriendInfo as a string, so renaming that private method
			// breaks the button without a compile error.
			pUI.EditButtonTrigger( pUI.SbString( "btn_friend_info", GetIndex(), "_elm" ), this, "PopupFriendInfo", pUserInfo, pUI );
		}
		else
		{
			pUI.EditButtonTrigger( pUI.SbString( "btn_request_ok", GetIndex(), "_elm" ), CSingletonMono<CChildFriendlistUI>.Instance, "fn_request_process", pUserInfo.UserID, true );
			pUI.EditButtonTrigger( pUI.SbString( "btn_request_cancel", GetIndex(), "_elm" ), CSingletonMono<CChildFriendlistUI>.Instance, "fn_request_process", pUserInfo.UserID, false );
		}
	}
	
	public override void UpdateMultiColumn( IReuseCellData CellData )
	{
		CReuseCellData pCellData = CellData as CReuseCellData;
		if( pCellData == null )
			return;
	}

	private void SelectedItem( Item item )
	{
	}

	/// <summary>
	/// Adds the friend info child UI first, then runs InfoPlayer only if
	/// CChildFriendInfoUI.Instance is non-null. The coroutine runs on this cell, so Unity stops it
	/// if this cell's GameObject is deactivated or destroyed.
	/// </summary>
	private void PopupFriendInfo( CUserInfo pUserInfo, CUI pUI )
	{
		pUI.AddChildUI( CChildUI.EChildID.friendinfo );
		if( CSingletonMono<CChildFriendInfoUI>.Instance != null )
			StartCoroutine( CSingletonMono<CChildFriendInfoUI>.Instance.InfoPlayer( pUserInfo ) );
	}
}
