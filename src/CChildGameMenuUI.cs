/*
 * Game menu popup with an options entry and a quit entry. Start creates or reuses the popup and
 * binds its buttons. Quitting first asks for confirmation. In multiplayer it then leaves the room
 * and goes through login before loading the main scene; in single play it loads the main scene
 * directly.
 */
using UnityEngine;


public class CChildGameMenuUI : CChildUI
{
    private CVisualControl pVisualControl;
    private CGameControl pGameControl;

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
        pGameControl = CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_GAME_CONTROL) as CGameControl;

        //설정창 UI
        if (m_CUI.GetUI("child_gamemenu(Clone)") == null)
            pVisualControl.AddPopupUI("prefabs/ui/", "child_gamemenu", CChildUI.EChildID.gamemenu, "Anchor");
        else
            m_CUI.SetPopupChildID("child_gamemenu(Clone)", CChildUI.EChildID.gamemenu);

        // The close button and the backdrop both close only this menu popup.
        m_CUI.EditButtonTrigger("btn_options", this, "fn_option");
        m_CUI.EditButtonTrigger("btn_quit", this, "fn_check_quit");
        m_CUI.EditButtonTrigger("btn_gamemenu_close", this, "fn_gamemenu_close");
        m_CUI.EditButtonTrigger("gamemenu_back", this, "fn_gamemenu_close");
    }

    void fn_gamemenu_close()
    {
        m_CUI.RemovePopupUI("child_gamemenu(Clone)", true);
    }

    void fn_option()
    {
        // The option window opens as another child UI while the menu stays open.
        m_CUI.AddChildUI(CChildUI.EChildID.option);
    }

    /// <summary>
    /// "게임을 종료하시겠습니까?"메세지창열기
    /// </summary>
    void fn_check_quit()
    {
        // Confirmation popup. OK leads to fn_submit_quit, while No and the backdrop only close
        // this popup.
        pVisualControl.AddPopupUI("prefabs/ui/", "popup_exit", CChildUI.EChildID.none, "Anchor");

        m_CUI.EditButtonTrigger("btn_no_base_ok", this, "fn_submit_quit");
        m_CUI.EditButtonTrigger("btn_no_base_no", this, "fn_cancel_quit");
        m_CUI.EditButtonTrigger("no_base_bg", this, "fn_cancel_quit");
    }

    /// <summary>
    /// 게임종료를 취소
    /// </summary>
    void fn_cancel_quit()
    {
        // 나가기 창만 제거
        m_CUI.RemovePopupUI("popup_exit(Clone)", true);
    }

    /// <summary>
    /// 게임종료 처리시작
    /// </summary>
    void fn_submit_quit()
    {
        // Multiplayer needs two server round trips: the reply to setRoomOut runs fn_move_main,
        // which then sends goLogin. The loading popup stays up across both trips and is closed
        // only in the second reply.
        if (pGameControl.bMultiplay) {
            CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(m_CUI);
            CSingletonMono<CNetwork>.Instance.onResponseMoveServer = () => {
                fn_move_main();
            };
            CSingletonMono<CNetwork>.Instance.setRoomOut();
        } else {
            StartCoroutine(m_CUI.LoadSceneAsync(CDefine.strSceneMain, 0f));
        }
    }

    void fn_move_main()
    {
        // The handler is replaced before goLogin is sent. The next move-server reply therefore
        // loads the main scene instead of calling fn_move_main again.
        CSingletonMono<CNetwork>.Instance.onResponseMoveServer = () => {
            CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(m_CUI);
            StartCoroutine(m_CUI.LoadSceneAsync(CDefine.strSceneMain, 0f));
        };
        CSingletonMono<CNetwork>.Instance.goLogin();
    }
}
