/*
 * Gesture picker popup anchored to the bottom of the screen. Start creates or reuses it, binds the
 * backdrop to close it, and fills a recycled grid from the data control's gesture list.
 * fn_SelectItem sends the chosen gesture to chat and closes the popup. OnDestroy restores the
 * gesture button sprite.
 */
using UnityEngine;


public class CChildGestureUI : CChildUI
{
    private CVisualControl pVisualControl;
    private CDataControl pDataControl;

    public override bool Escape()
    { 
        return false;
    }


    void OnDestroy()
    {
        // Puts the chat gesture button's background sprite back when this UI is destroyed.
        m_CUI.EditUISprite("btn_gestures_bg", "chat_button_gestures_01");
    }

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        pVisualControl = CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL) as CVisualControl;
        pDataControl = CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_DATA_CONTROL) as CDataControl;

        //제스쳐UI
        if (m_CUI.GetUI("child_gestures(Clone)") == null)
            pVisualControl.AddPopupUI("prefabs/gesture/", "child_gestures", CChildUI.EChildID.gestures, "Anchor_Bottom");
        else
            m_CUI.SetPopupChildID("child_gestures(Clone)", CChildUI.EChildID.gestures);

        m_CUI.EditButtonTrigger("gestures_bg", this, "fn_close_gestures");

        ResetScrollItem();
    }

    /// <summary>
    /// Every gesture becomes cell data. View objects are made only for indices 0 to 6 that do not
    /// exist yet, and all cells are refreshed at the end.
    /// </summary>
    private void ResetScrollItem()
    {
        m_CUI.UIReuseGridInitData("gesture_icon_grid");
        m_CUI.UIReuseGridClearItem("gesture_icon_grid", false);

        string strElm = "_elm";
        int multiCounter = pDataControl.listGestures.Count;
        for (int i = 0; i < multiCounter; i++)
        {
            m_CUI.UIReuseGridAddItem("gesture_icon_grid", new CReuseCellData(i, pDataControl.listGestures[i]));

            // Index 7 and up get data only, with no view object of their own.
            if (i >= 7) 
                continue;

            if (m_CUI.GetUI(m_CUI.SbString("element_gesture(Clone)", i, strElm)) == null)
            {
                UIReuseScrollViewCell cMultiItem = m_CUI.UIReuseGridGetScrollViewCell("gesture_icon_grid", i);
                m_CUI.AddDynamicUI(cMultiItem, "gesture_icon_grid", m_CUI.SbString(i, strElm));
                cMultiItem.SetIndex(i.ToString());
            }
        }
        m_CUI.UIReuseGridUpdateAllCellData("gesture_icon_grid");
    }

    void fn_close_gestures()
    {
        m_CUI.RemovePopupUI("child_gestures(Clone)", true);
    }

    void fn_SelectItem(int index)
    {
        // index goes straight to the network. The popup closes at once without waiting for a
        // reply.
        CSingletonMono<CNetwork>.Instance.chatGesture(index);
        m_CUI.RemovePopupUI("child_gestures(Clone)", true);
    }
}
