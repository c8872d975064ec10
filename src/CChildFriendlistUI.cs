/*
 * Shows the current user's friends or pending friend requests in a popup with two tabs and a
 * recycled scroll grid. Start fetches the visual, user and language controls, creates or reuses
 * the popup, binds the close and tab buttons, and opens the friend tab. fn_tab_friend copies the
 * chosen list from the user and passes it to ResetScrollItem. fn_request_process sends an accept
 * or cancel to the network. On success it updates the local user and redraws the tab recorded in
 * select_tab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class CChildFriendlistUI : CChildUI
{
    /// <summary>
    /// The tab choice is passed as the button argument to fn_tab_friend and kept in select_tab.
    /// </summary>
    private enum TAB_FRIEND
    {
        friendlist = 0,
        request
    }
    

    private CVisualControl pVisualControl;
    private CUserControl pUserControl;
    private CLanguageControl pLangControl;

    /// <summary>
    /// This is the last tab shown by fn_tab_friend. The reply handler in fn_request_process redraws
    /// this tab after a successful change.
    /// </summary>
    private TAB_FRIEND select_tab;

    public override bool Escape()
    { 
        return false;
    }


    void OnDestroy()
    {

    }

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        // The controls are fetched once here and used by every handler below. fn_tab_friend,
        // called at the end of Start, already needs pUserControl.
        pVisualControl = CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL) as CVisualControl;
        pUserControl = CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT) as CUserControl;
        pLangControl = CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_LANG_CONTROL) as CLanguageControl;

        //친구목록창 UI
        if (m_CUI.GetUI("child_friendlist(Clone)") == null)
            pVisualControl.AddPopupUI("prefabs/main/", "child_friendlist", CChildUI.EChildID.friendlist, "Anchor");
        else
            m_CUI.SetPopupChildID("child_friendlist(Clone)", CChildUI.EChildID.friendlist);
        m_CUI.EditButtonTrigger("friend_back", this, "fn_close_friend");
        m_CUI.EditButtonTrigger("btn_close_friendlist", this, "fn_close_friend");
        // Both tab buttons go to the same handler. The enum value attached to each button tells it
        // which list to show.
        m_CUI.EditButtonTrigger("btn_tab_friend", this, "fn_tab_friend", TAB_FRIEND.friendlist);
        m_CUI.EditButtonTrigger("btn_tab_request", this, "fn_tab_friend", TAB_FRIEND.request);

        // Opens on the friend tab so the grid is filled as soon as the popup appears.
        fn_tab_friend(TAB_FRIEND.friendlist);
    }

    /// <summary>
    /// Rebuilds the grid for the given list. Every entry becomes cell data, but view objects are
    /// made only for indices 0 to 7. An empty list leaves the grid cleared with no cells.
    /// </summary>
    private void ResetScrollItem(List<CUserInfo> list)
    {
        m_CUI.UIReuseGridInitData("friend_list_grid");
        // Old items are removed first so switching tabs never mixes entries from both lists.
        m_CUI.UIReuseGridClearItem("friend_list_grid", false);

        string strElm = "_elm";
        int multiCounter = list.Count;
        for (int i = 0; i < multiCounter; i++)
        {
            m_CUI.UIReuseGridAddItem("friend_list_grid", new CReuseCellData(i, list[i]));

            // Indices from 8 on get data only and no view object of their own.
            if (i >= 8)
                continue;

            // A cell view is made only if one with this index name is not already present.
            // Rebuilding after a tab switch therefore reuses existing cells instead of duplicating
            // them.
            if (m_CUI.GetUI(m_CUI.SbString("element_frienditem(Clone)", i, strElm)) == null)
            {
                UIReuseScrollViewCell cMultiItem = m_CUI.UIReuseGridGetScrollViewCell("friend_list_grid", i);
                m_CUI.AddDynamicUI(cMultiItem, "friend_list_grid", m_CUI.SbString(i, strElm));
                cMultiItem.SetIndex(i.ToString());
            }
        }
        // Pushes the data into all cells once every item has been added.
        m_CUI.UIReuseGridUpdateAllCellData("friend_list_grid");
    }

    /// <summary>
    /// Opens the shared OK popup with the given text. Both its OK button and its background close
    /// it through fn_close_message.
    /// </summary>
    private void PopupMessage(string message)
    {
        pVisualControl.AddPopupUI("global_prefabs/", "p_ok_base", CChildUI.EChildID.none, "Anchor");
        m_CUI.EditUILabelText("txt_ok_base", message);
        m_CUI.EditButtonTrigger(m_CUI.SbString("btn_ok_base", "_ok"), this, "fn_close_message");
        m_CUI.EditButtonTrigger("ok_base_bg", this, "fn_close_message");
    }

    void fn_close_friend()
    {
        m_CUI.RemovePopupUI("child_friendlist(Clone)", true);
    }

    void fn_close_message()
    {
        m_CUI.RemovePopupUI("p_ok_base(Clone)", true);
    }

    /// <summary>
    /// userid is the other user. request true accepts their request and false cancels it. The reply
    /// handler is assigned, not added, so only the latest one is kept.
    /// </summary>
    void fn_request_process(System.Guid userid, bool request)
    {
        // With no network connection nothing is sent and no loading popup appears.
        if (!CSingletonMono<CNetwork>.Instance.network_status())
            return;

        CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(m_CUI);

        CSingletonMono<CNetwork>.Instance.onResponseFriendProcess = (int result, System.Guid friendid, bool process) =>
        {
            CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(m_CUI);
            // Any result other than 1 is a failure. A bug report with the user id, friend id, flag
            // and result is sent, and text 10151 is shown. The local lists stay unchanged.
            if (result != 1)
            {
                string strErr = m_CUI.SbString("event : request_friend_reqprocess,",
                    "uid : ", pUserControl.UserID,
                    ", fid : ", userid,
                    ", req : ", request,
                    ", result : ", result);
                CSingletonMono<CNetwork>.Instance.RequestBugReport(pUserControl.UserID, 0, strErr);

                PopupMessage(pLangControl.GetText(10151));
                return;
            }

            // The local lists change only after the server confirms, and then the tab is redrawn
            // from them.
            if (request)
                pUserControl.AcceptFriendRequest(userid);
            else
                pUserControl.CancelFriendRequest(userid);
                
            fn_tab_friend(select_tab);

            // The main UI may be absent, and then its profile refresh is skipped.
            if (CSingletonMono<CMainUI>.Instance != null)
                CSingletonMono<CMainUI>.Instance.ProfileUpdate();
        };
        CSingletonMono<CNetwork>.Instance.RequestFriendProcess(userid, request);
    }

    /// <summary>
    /// Swaps the tab sprites and copies the matching user list for ResetScrollItem. If no user is
    /// loaded it returns before select_tab changes.
    /// </summary>
    void fn_tab_friend(TAB_FRIEND tab)
    {
        CUser cUser = pUserControl.GetUser();
        if (cUser == null)
            return;

        select_tab = tab;
        // The grid is given this separate list rather than the user's pFriends or pRequests.
        List<CUserInfo> list = new List<CUserInfo>();
			
		if (tab == TAB_FRIEND.friendlist)
		{
			m_CUI.EditUISprite("bg_tab_friend", "friendlist_friends_on");
			m_CUI.EditUISprite("bg_tab_request", "friendlist_requests_off");
			
            for (int i = 0, count = cUser.pFriends.Count; i < count; i++)
                list.Add(cUser.pFriends[i]);
        }
        else
        {
			m_CUI.EditUISprite("bg_tab_friend", "friendlist_friends_off");
			m_CUI.EditUISprite("bg_tab_request", "friendlist_requests_on");
			
            for (int i = 0, count = cUser.pRequests.Count; i < count; i++)
                list.Add(cUser.pRequests[i]);
        }

        ResetScrollItem(list);
    }
}
