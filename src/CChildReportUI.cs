/*
 * Opens the report popup for one user, wires the send button and the input's submit event to
 * fn_send_report with that user's id, and keeps the input field for later. Sending shows a loading
 * popup, registers a response callback, and requests the report with the trimmed, lowercased text.
 * The callback shows a message popup, and closing that popup closes both popups.
 */
using System;
using UnityEngine;

/// <summary>
/// 신고 툴립 메인
/// </summary>
public class CChildReportUI : CChildUI
{
	/// <summary>
	/// Set in PopupReport. If the input UI is not found it stays null, and an empty text is sent.
	/// </summary>
	private UIInput uiinput;
	private CVisualControl pVisualControl;
	/*---------시작 매서드-------------*/
	public CChildReportUI()
	{
		// DESC: 파벤트 타입 설정(Constructor)
	}

	public override bool Escape()
	{
		return false;
	}

	void OnDestroy()
	{
		// DESC: 파괴 매서드
	}

	void Awake()
	{
		// DESC: 생성 초기화
	}

	void Start()
	{
		// DESC: 시작시 실행 매서드
	}

	public void PopupReport(Guid userid, string nick)
	{
		// PopupReport has to run before fn_send_report, because the response callback uses
		// pVisualControl.
		pVisualControl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);

		if (m_CUI.GetUI("child_report(Clone)") == null)
		{
			pVisualControl.AddPopupUI("prefabs/ui/", "child_report", EChildID.report, "Anchor");
		}
		else
		{
			m_CUI.SetPopupChildID("child_report(Clone)", EChildID.report);
		}

		m_CUI.EditButtonTrigger("btn_report_send", this, "fn_send_report", userid);
		m_CUI.EditButtonTrigger("btn_report_cancel", m_CUI, "fn_ui_close", "child_report(Clone)");
		m_CUI.EditButtonTrigger("report_back", m_CUI, "fn_ui_close", "child_report(Clone)");
		m_CUI.EditUILabelText("report_nick", nick);

		Component old = m_CUI.GetUI("input_report");
		if (old == null)
		{
			return;
		}
		uiinput = old.GetComponent<UIInput>();
		uiinput.onSubmit.Clear();
		EventDelegate pSubmit = new EventDelegate(this, "fn_send_report");
		// Replaces the first parameter with the Guid, so pressing submit passes the same user id
		// as the send button does.
		pSubmit.parameters[0] = new EventDelegate.Parameter(userid);
		uiinput.onSubmit.Add(pSubmit);
	}

	void fn_send_report(Guid userid)
	{
		CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(m_CUI);
		// The callback is assigned before the request, so the response finds it in place. Each
		// send replaces the previous callback.
		CSingletonMono<CNetwork>.Instance.onResponseFriendReport = (result) =>
		{
			CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(m_CUI);
			pVisualControl.AddPopupUI("global_prefabs/", "p_ok_base", EChildID.none, "Anchor");

			m_CUI.EditUILabelText("txt_ok_base", 15042);
			m_CUI.EditButtonTrigger("btn_ok_base_ok", this, "fn_report_close");
			m_CUI.EditButtonTrigger("ok_base_bg", this, "fn_report_close");
		};

		string str = string.Empty;
		if (uiinput != null)
		{
			// For example, "  Spam " becomes "spam". SaveString is applied only to non-empty text.
			str = uiinput.value.Trim().ToLower();

			if (!string.IsNullOrEmpty(str))
			{
				str = CDefine.SaveString(str);
			}
		}

		CSingletonMono<CNetwork>.Instance.RequestFriendReport(userid, str);
	}

	void fn_report_close()
	{
		m_CUI.RemovePopupUI("p_ok_base(Clone)");
		m_CUI.RemovePopupUI("child_report(Clone)");
	}
}
