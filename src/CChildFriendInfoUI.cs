/*
 * Shows another player's profile popup with poke, mute, add-friend and report actions. Start
 * creates or re-tags the popup, binds the close button, adds the toast child and sets m_bLoad.
 * InfoPlayer runs as a coroutine, fills the labels and binds each action button to the given user.
 * Poke and mute state is kept by the user control and saved with SaveAccount, while pokes and
 * friend requests go out through CNetwork.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CChildFriendInfoUI : CChildUI
{
    /// <summary>
    /// Set at the end of Start and checked by InfoPlayer.
    /// </summary>
    public bool m_bLoad = false;

	private CVisualControl pVisualControl;
	private CDataControl pDataControl;
	private CUserControl pUserControl;
	private CLanguageControl pLangControl;

	public CChildFriendInfoUI()
	{
	}

	// Init
	public override bool Escape() { return false; }
	void OnDestroy() { }
    void Awake() { }

    void Start()
    {
        pVisualControl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
		pDataControl = (CDataControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_DATA_CONTROL);
		pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
		pLangControl = (CLanguageControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_LANG_CONTROL);

        // UI Create
        if (m_CUI.GetUI("child_friendinfo(Clone)") == null)
            pVisualControl.AddPopupUI("prefabs/ui/", "child_friendinfo", CChildUI.EChildID.friendinfo);
        else
            m_CUI.SetPopupChildID("child_friendinfo(Clone)", CChildUI.EChildID.friendinfo);
        m_CUI.EditButtonTrigger("btn_profile_close", this, "fn_profile_close");
        // Poke and add friend toast through the toast child, which only Lobby and Coordi add.
        m_CUI.AddChildUI(CChildUI.EChildID.toast);

        m_bLoad = true;    // Load완료 - Yield에 의한 공백문제 해결.
    }

    #region UI Info
    public IEnumerator InfoPlayer(CUserInfo pUserinfo)
    {
        // Waits a single 0.01s if Start has not finished; it does not loop until m_bLoad turns
        // true.
        if (!m_bLoad) yield return new WaitForSeconds(0.01f);

        m_CUI.ActiveUI("group_color", false, true);
        m_CUI.EditUILabelText("profile_name_txt", pUserinfo.Nick);
        m_CUI.EditUILabelText("profile_rank_txt", pUserinfo.GetRank());

        string strAge = string.Empty;
        // An age of 0 or below shows an empty label.
        if (pUserinfo.Age > 0) strAge = pUserinfo.Age.ToString();
        m_CUI.EditUILabelText("profile_age_txt", strAge);
        m_CUI.EditUILabelText("profile_gender_txt", pUserinfo.Gender);
        // Six interest labels, numbered 1 to 6.
        for (byte x = 1; x < 7; x++)
            m_CUI.EditUILabelText(m_CUI.SbString(new object[] { "profile_insterest", x, "_txt" }), pUserinfo.GetInsterests(x));
        m_CUI.EditUILabelText("profile_about_txt", pUserinfo.About);

        if (pUserinfo.m_bAccess)
            m_CUI.EditUISprite("profile_icon_online", "online_check_01");
        else
            m_CUI.EditUISprite("profile_icon_online", "online_check_02");

        if (Table.Icon.ContainsKey(pUserinfo.IconIndex))
            m_CUI.EditUISprite("profile_icon_img", Table.Icon[pUserinfo.IconIndex].sprite);

        Color color = Color.white;
        // A RoundColor outside listColorSet leaves the icon ring white.
        if (pDataControl.listColorSet.Count > pUserinfo.RoundColor) color = pDataControl.listColorSet[pUserinfo.RoundColor];
        m_CUI.SetColor("bg_profile_icon", color, false);
        m_CUI.EditButtonTrigger("btn_poke", this, "fn_poke", pUserinfo);
        m_CUI.EditButtonTrigger("btn_mute", this, "fn_mute", pUserinfo);
        m_CUI.EditButtonTrigger("btn_add", this, "fn_friend", pUserinfo);
        m_CUI.EditButtonTrigger("btn_report", this, "fn_report", pUserinfo);

        // Poke stays disabled once this user has been poked.
        m_CUI.SetUIButtonEnabled("btn_poke", !pUserControl.CheckPoke(pUserinfo.UserID));
        SetMuteText(pUserinfo.UserID);
    }

    private void SetMuteText(System.Guid userid) {
        if (pUserControl.CheckMute(userid))
        {
            m_CUI.EditUILabelText("txt_btn_mute", "UnMute");
        }
        else
        {
            m_CUI.EditUILabelText("txt_btn_mute", "Mute");
        }
    }

    private void fn_poke(CUserInfo pFriendInfo)
    {
        // The button is disabled before the check, so it also stays off for a user who was already
        // poked.
        m_CUI.SetUIButtonEnabled("btn_poke", false, true);
        if (pUserControl.CheckPoke(pFriendInfo.UserID)) return;

        pUserControl.AddPoke(pFriendInfo.UserID);
        StartCoroutine(CSingletonMono<CChildToastUI>.Instance.Toast(1f, m_CUI.SbString(new object[] { pFriendInfo.Nick, pLangControl.GetText(15038) })));
        CSingletonMono<CNetwork>.Instance.friendPoke(pFriendInfo.UserID);
        CSingleton<CFileControl>.Instance.SaveAccount();
    }

    private void fn_mute(CUserInfo pFriendInfo)
    {
        // The label is rebuilt from CheckMute after the change, so it reads UnMute while the user
        // is muted and Mute otherwise.
        pUserControl.ProcessMute(pFriendInfo.UserID);
        CSingleton<CFileControl>.Instance.SaveAccount();
        SetMuteText(pFriendInfo.UserID);
    }

    private void fn_friend(CUserInfo pFriendInfo)
    {
        // The add button is disabled at once, and the toast shows without waiting for a reply.
        m_CUI.SetUIButtonEnabled("btn_add", false, true);
        CSingletonMono<CNetwork>.Instance.RequestFriendRequest(pFriendInfo.UserID);
        StartCoroutine(CSingletonMono<CChildToastUI>.Instance.Toast(1f, m_CUI.SbString(new object[] { pFriendInfo.Nick, pLangControl.GetText(15039) })));
    }

    private void fn_report(CUserInfo pFriendInfo)
    {
        // The report child is added first and then filled through its singleton.
        m_CUI.AddChildUI(CChildUI.EChildID.report);
        CSingletonMono<CChildReportUI>.Instance.PopupReport(pFriendInfo.UserID, pFriendInfo.Nick);
    }

    private void fn_profile_close()
    {
        m_CUI.RemovePopupUI("child_friendinfo(Clone)");
    }
    #endregion
}
