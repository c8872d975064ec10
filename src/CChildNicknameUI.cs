/*
 * Nickname entry popup. Start binds both the save button and the input field's submit to
 * fn_savenick. A blank entry shows an OK message, and any other entry shows a confirm popup with
 * the name. Confirming saves the trimmed name through the user control and closes both popups.
 */
using System;
using UnityEngine;


public class CChildNicknameUI : CChildUI
{
    private CUserControl pUserControl;
    private CVisualControl pVisualControl;
    private CLanguageControl pLangControl;

    private UIInput uiinput;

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
        pVisualControl = CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL) as CVisualControl;
        pUserControl = CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT) as CUserControl;
        pLangControl = CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_LANG_CONTROL) as CLanguageControl;

        if (m_CUI.GetUI("child_nickname(Clone)") == null)
            pVisualControl.AddPopupUI("prefabs/ui/", "child_nickname", CChildUI.EChildID.nickname, "Anchor");
        else
            m_CUI.SetPopupChildID("child_nickname(Clone)", CChildUI.EChildID.nickname);

        m_CUI.EditButtonTrigger("btn_save_nick", this, "fn_savenick");


        // If the input field is missing, uiinput stays null and saving only closes the popup.
        UnityEngine.Component gObject = m_CUI.GetUI("input_nick");
        if (gObject == null)
            return;

        uiinput = gObject.GetComponent<UIInput>();
        // Existing submit handlers are cleared first, so a submit calls fn_savenick once even when
        // the popup is reused.
        uiinput.onSubmit.Clear();
        uiinput.onSubmit.Add(new EventDelegate(this, "fn_savenick"));
    }

    void fn_savenick()
    {
        if (uiinput != null)
        {
            // Trim makes whitespace-only input count as blank, and text 10152 is then shown.
            if (string.IsNullOrEmpty(uiinput.value.Trim()))
            {
                pVisualControl.AddPopupUI("global_prefabs/", "p_ok_base", CChildUI.EChildID.none, "Anchor");
                m_CUI.EditUILabelText("txt_ok_base", 10152);

                m_CUI.EditButtonTrigger(m_CUI.SbString("btn_ok_base", "_ok"), this, "fn_close_message");
                m_CUI.EditButtonTrigger("ok_base_bg", this, "fn_close_message");
            }
            else
            {
                pVisualControl.AddPopupUI("global_prefabs/", "p_no_base", CChildUI.EChildID.none, "Anchor");
                string strMessagetemp = pLangControl.GetText(10137);
                // The trimmed value replaces the placeholder in text 10137. For example, "  Bob "
                // becomes "Bob".
                strMessagetemp = strMessagetemp.Replace("#[nickname]", uiinput.value.Trim());
                m_CUI.EditUILabelText("txt_no_base", strMessagetemp);

                m_CUI.EditButtonTrigger("btn_no_base_ok", this, "fn_submit_nick");
                m_CUI.EditButtonTrigger("btn_no_base_no", this, "fn_cancel_nick");
                m_CUI.EditButtonTrigger("no_base_bg", this, "fn_cancel_nick");
            }
        }
        else
            m_CUI.RemovePopupUI("child_nickname(Clone)", true);
    }

    /// <summary>
    /// 닉네임 변경시작
    /// </summary>
    void fn_submit_nick()
    {
        m_CUI.RemovePopupUI("p_no_base(Clone)", true);

        // The field is read and trimmed again here, so the name saved is whatever the field holds
        // when OK is pressed.
        pUserControl.SaveNickName(uiinput.value.Trim());

        m_CUI.RemovePopupUI("child_nickname(Clone)", true);
    }

    /// <summary>
    /// 닉네임 변경 취소
    /// </summary>
    void fn_cancel_nick()
    {
        m_CUI.RemovePopupUI("p_no_base(Clone)", true);
    }

    /// <summary>
    /// "변경되었습니다."메세지 닫기
    /// </summary>
    void fn_close_message()
    {
        m_CUI.RemovePopupUI("p_ok_base(Clone)", true);
    }
}
