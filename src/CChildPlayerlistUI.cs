/*
 * Fills the in-game player list popup from the room's synced user list, with up to eight fixed
 * slots. Each other player's slot gets friend-request, mute and profile actions. The local
 * player's own slot has these disabled.
 */
using UnityEngine;

public class CChildPlayerlistUI : CChildUI
{
	private CVisualControl pVisualControl;
	private CGameControl pGameControl;
	private CUserControl pUserControl;
	private CDataControl pDataControl;
	private CLanguageControl pLangControl;

	/// <summary>
	/// Escape never closes this popup. It is closed only through its close button or background.
	/// </summary>
	public override bool Escape()
	{
		// 닫지 않는다.
		return false;
	}

	private void OnDestroy() 
	{
	}

	private void Awake() 
	{
	}

	// Start
	private void Start()
	{
		pVisualControl = (CVisualControl)CSingleton<CClient>.Instance.Control (CControl.EControlID.CI_VISUAL_CONTROL);
		pGameControl = (CGameControl)CSingleton<CClient>.Instance.Control (CControl.EControlID.CI_GAME_CONTROL);
		pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control (CControl.EControlID.CI_START_INIT);
		pDataControl = (CDataControl)CSingleton<CClient>.Instance.Control (CControl.EControlID.CI_DATA_CONTROL);
		pLangControl = (CLanguageControl)CSingleton<CClient>.Instance.Control (CControl.EControlID.CI_LANG_CONTROL);

		if (m_CUI.GetUI ("child_playerlist(Clone)") == null) {
			pVisualControl.AddPopupUI ("prefabs/ui/", "child_playerlist", EChildID.playerlist, "Anchor");
		} else {
			m_CUI.SetPopupChildID ("child_playerlist(Clone)", EChildID.playerlist);
		}
		m_CUI.EditButtonTrigger ("btn_playerlist_close", this, "fn_close_playerlist");
		m_CUI.EditButtonTrigger ("player_back", this, "fn_close_playerlist");

		InitScroll ();
	}

	/// <summary>
	/// Slot widgets are named from 1, so i = 0 fills player_info1. Users beyond the eighth are not
	/// shown, and unused slots are hidden.
	/// </summary>
	private void InitScroll () {
	
		int index = 0;
		for (byte i = 0; i < 8; ++i) {

			index = i + 1;

			if (pGameControl.pNetRoomInfo.users.Count > i) {

				m_CUI.ActiveUI (m_CUI.SbString ("player_info", index), true);

				RemoteClass.UserDataSync data = pGameControl.pNetRoomInfo.users [i];

				m_CUI.EditUILabelText (m_CUI.SbString ("txt_player_head", index), data.userNick);

				// An icon id missing from the table leaves the slot's previous sprite in place.
				if (Table.Icon.ContainsKey (data.userIcon)) {
					m_CUI.EditUISprite (m_CUI.SbString ("img_player_icon", index), Table.Icon [data.userIcon].sprite);
				}

				m_CUI.SetColor (m_CUI.SbString ("bg_player_icon", index), pDataControl.GetColor (data.userColor));
				m_CUI.EditUILabelText (m_CUI.SbString ("txt_player_body", index), data.userAbout);

				RemoteClass.UserDataSync user = pGameControl.pNetRoomInfo.users [i];
				// The slot's index and the user's id and nick are stored in the triggers, so the
				// handlers need no lookup. Only other players get a profile trigger.
				if (user.userID != pUserControl.UserID) {
					m_CUI.SetUIButtonEnabled (m_CUI.SbString ("player_btn_add", index), true);
					m_CUI.SetUIButtonEnabled (m_CUI.SbString ("player_btn_cut", index), true);
					m_CUI.EditButtonTrigger (m_CUI.SbString ("player_btn_add", index), this, "fn_friend", index, user.userID, user.userNick);
					m_CUI.EditButtonTrigger (m_CUI.SbString ("player_btn_cut", index), this, "fn_mute", index, user.userID);
					m_CUI.EditButtonTrigger (m_CUI.SbString ("player_info_group", index), this, "fn_player_info", data);
				} else {
					m_CUI.SetUIButtonEnabled (m_CUI.SbString ("player_btn_add", index), false);
					m_CUI.SetUIButtonEnabled (m_CUI.SbString ("player_btn_cut", index), false);
				}

			} else {
				m_CUI.ActiveUI (m_CUI.SbString ("player_info", index), false);
			}
		}

	}

	// 플레이어 리스트 닫기
	private void fn_close_playerlist () {
		m_CUI.RemovePopupUI ("child_playerlist(Clone)");
	}

	/// <summary>
	/// The info is marked accessible before the friend-info child is opened. The profile coroutine
	/// then runs on this component only if that child's instance exists.
	/// </summary>
	private void fn_player_info (RemoteClass.UserDataSync data) {
		CUserInfo info = new CUserInfo (data.userID);
		info.SetDataSync (data);
		info.m_bAccess = true;

		m_CUI.AddChildUI (EChildID.friendinfo);

		if (CSingletonMono<CChildFriendInfoUI>.Instance != null) {
			StartCoroutine (CSingletonMono<CChildFriendInfoUI>.Instance.InfoPlayer (info));
		}
	}

	private void fn_friend (int index, System.Guid friend_id, string frined_nick) {
		// Disables only this slot's add button so the same request cannot be sent twice from it.
		// The toast pairs the nick with text 15039.
		m_CUI.SetUIButtonEnabled (m_CUI.SbString ("player_btn_add", index), false);
		CSingletonMono<CNetwork>.Instance.RequestFriendRequest (friend_id);

		StartCoroutine (CSingletonMono<CChildToastUI>.Instance.Toast (1.0f, 
			m_CUI.SbString(frined_nick, pLangControl.GetText (15039))));
	}

	private void fn_mute (int index, System.Guid friend_id) {
		m_CUI.SetUIButtonEnabled (m_CUI.SbString ("player_btn_cut", index), false);
		// The mute is saved to the account file right away.
		pUserControl.ProcessMute (friend_id);
		CSingleton<CFileControl>.Instance.SaveAccount ();
	}
}
