/*
 * Runs the support-request popup. Start registers or creates it, wires submit, cancel and the
 * three question-type buttons, selects the bug type and clears the input. Submit sends the
 * non-blank text with the chosen type as a byte, then opens an OK popup whose button and
 * background close both popups. Escape and cancel close the panel.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class CChildSupportUI : CChildUI
{
    /// <summary>
    /// Stays null if group_question is not found, and then submit does nothing.
    /// </summary>
    private UIInput uiinput;

    private CDefine.EREPORT report_type;

    private CVisualControl pVisualControl;

    private CUserControl pUserControl;

    public override bool Escape()
    {
        // Returns true, so CCoordiUI.EscProcess stops after closing this panel.
        m_CUI.RemovePopupUI("child_support(Clone)", true);
        return true;
    }

    private void OnDestroy()
    {
    }

    private void Awake()
    {
    }

    private void Start()
    {
        this.pVisualControl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
        this.pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
        if (this.m_CUI.GetUI("child_support(Clone)") != null)
        {
            this.m_CUI.SetPopupChildID("child_support(Clone)", CChildUI.EChildID.support);
        }
        else
        {
            this.pVisualControl.AddPopupUI("prefabs/ui/", "child_support", CChildUI.EChildID.support, "Anchor");
        }
        this.m_CUI.EditButtonTrigger("btn_submit_support", this, "fn_confirm_support", null);
        this.m_CUI.EditButtonTrigger("btn_cancel_support", this, "fn_cancel_support", null);
        this.m_CUI.EditButtonTrigger("question_type0", this, "fn_question_type", new object[] { CDefine.EREPORT.bug });
        this.m_CUI.EditButtonTrigger("question_type1", this, "fn_question_type", new object[] { CDefine.EREPORT.payment });
        this.m_CUI.EditButtonTrigger("question_type2", this, "fn_question_type", new object[] { CDefine.EREPORT.etc });
        // Selecting bug at start makes check_type0 visible and the other two check marks hidden.
        this.fn_question_type(CDefine.EREPORT.bug);
        Component component = this.m_CUI.GetUI("group_question");
        if (component == null)
        {
            return;
        }
        this.uiinput = component.GetComponent<UIInput>();
        this.uiinput.defaultText = string.Empty;
        this.uiinput.value = string.Empty;
    }

    private void fn_ui_close()
    {
        this.m_CUI.RemovePopupUI("p_ok_base(Clone)", true);
        this.m_CUI.RemovePopupUI("child_support(Clone)", true);
    }

    private void fn_confirm_support()
    {
        if (this.uiinput == null)
        {
            return;
        }
        // Input that is empty or only whitespace is not sent, and no popup opens.
        if (string.IsNullOrEmpty(this.uiinput.value.Trim()))
        {
            return;
        }
        byte btype = (byte)this.report_type;
        // The raw, untrimmed value goes through CDefine.SaveString before it is sent.
        string contents = CDefine.SaveString(this.uiinput.value);
        CSingletonMono<CNetwork>.Instance.RequestBugReport(this.pUserControl.UserID, btype, contents);
        this.pVisualControl.AddPopupUI("global_prefabs/", "p_ok_base", CChildUI.EChildID.none, "Anchor");
        this.m_CUI.EditUILabelText("txt_ok_base", 10278);
        this.m_CUI.EditButtonTrigger("btn_ok_base_ok", this, "fn_ui_close", null);
        this.m_CUI.EditButtonTrigger("ok_base_bg", this, "fn_ui_close", null);
    }

    private void fn_cancel_support()
    {
        this.m_CUI.RemovePopupUI("child_support(Clone)", true);
    }

    /// <summary>
    /// Shows only the check mark that matches the chosen type.
    /// </summary>
    private void fn_question_type(CDefine.EREPORT type)
    {
        this.report_type = type;
        this.m_CUI.ActiveUI("check_type0", this.report_type == CDefine.EREPORT.bug, true);
        this.m_CUI.ActiveUI("check_type1", this.report_type == CDefine.EREPORT.payment, true);
        this.m_CUI.ActiveUI("check_type2", this.report_type == CDefine.EREPORT.etc, true);
    }
}
