/*
 * Drives the dress room scene. Awake caps the frame rate and initialises the client and UI. Start
 * wires the buttons, finds the playing track and adds the coordi, sticker and toast children; 0.1s
 * later SettingPlay enters coordi mode. Update pumps the client and, once loading is done, sends
 * Escape to the children first, then back to the main scene. Mode buttons switch which of the two
 * child panels is active. Save and load go through the file control behind a loading popup and end
 * with a toast.
 */
using System;
using UnityEngine;

public class CCoordiUI : CUI
{
    private int sound_index;

    private e_swapmode swapmode;

    private CVisualControl pVisualControl;

    private CUserControl pUserControl;

    private CSoundControl pSoundControl;

    private CDataControl pDataControl;

    private CTrackingControl pTrackControl;

    private void OnDestroy()
    {
        this.baseOnDestroy();
    }

    private void Awake()
    {
        // vSync is turned off because Unity ignores targetFrameRate while vSync is on.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
        this.m_strThisScene = CDefine.strSceneCoordi;
        CSingleton<CClient>.Instance.Init();
        this.InitUI();
        this.Init3DUI();
    }

    private void Start()
    {
        CAssetControl.EditorMaterial();
        this.pVisualControl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
        this.pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
        this.pSoundControl = (CSoundControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_SOUND_CONTROL);
        this.pDataControl = (CDataControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_DATA_CONTROL);
        this.pTrackControl = (CTrackingControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_TRACK_CONTROL);
        this.EditButtonTrigger("btn_mode_prev", this, "fn_swap_mode", new object[] { e_swapmode.coordi });
        this.EditButtonTrigger("btn_mode_next", this, "fn_swap_mode", new object[] { e_swapmode.sticker });
        this.EditButtonTrigger("btn_exit", this, "fn_exit", null);
        this.EditButtonTrigger("btn_load", this, "fn_load", null);
        this.EditButtonTrigger("btn_save", this, "fn_save", null);
        this.EditButtonTrigger("btn_sound_prev", this, "fn_soud_select", new object[] { -1 });
        this.EditButtonTrigger("btn_sound_next", this, "fn_soud_select", new object[] { 1 });
        string key = string.Empty;
        // Picks the last entry in listSound order that is loaded and playing; if none is playing,
        // sound_index stays 0.
        for (int i = 0; i < this.pDataControl.listSound.Count; i++)
        {
            key = this.pDataControl.listSound[i].filename;
            if (this.pSoundControl.m_dicSound.ContainsKey(key))
            {
                if (this.pSoundControl.IsPlaying(key))
                {
                    this.sound_index = i;
                }
            }
        }
        // The scene starts in coordi mode, so only the next-mode button is shown.
        this.ActiveUI("btn_mode_prev", false, true);
        this.ActiveUI("btn_mode_next", true, true);
        this.SettingLoad();
        this.SettingSound();
        this.AddChildUI(CChildUI.EChildID.toast);
        base.Invoke("SettingPlay", 0.1f);
        this.pTrackControl.track_event("Dressroom");
        CTutorialControl tutocontrol = (CTutorialControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_TUTORIAL_CONTROL);
        tutocontrol.ActiveTutorial(this.m_strThisScene);
    }

    /// <summary>
    /// Children are asked in dictionary order, and the first whose Escape returns true ends the
    /// search. For example, an open support panel closes itself, while the sticker panel returns
    /// false and the search goes on. If no child consumes the key, fn_main leaves the scene.
    /// </summary>
    public void EscProcess()
    {
        bool is_active = false;
        foreach (CChildUI child in this.m_dicChildUI.Values)
        {
            is_active = child.Escape();
            if (is_active)
            {
                break;
            }
        }
        if (is_active)
        {
            return;
        }
        this.fn_main();
    }

    private void Update()
    {
        // Escape is read only after controls, files and the account are all loaded.
        if (CSingleton<CClient>.Instance != null)
        {
            CSingleton<CClient>.Instance.Update();
            this.UpdateUI();
            if (CSingleton<CClient>.Instance.IsControlLoadComplete())
            {
                if (CSingleton<CClient>.Instance.IsFileLoadComplete())
                {
                    if (CSingleton<CFileControl>.Instance.bLoadAccount)
                    {
                        if (Input.GetKeyDown(KeyCode.Escape))
                        {
                            this.EscProcess();
                        }
                    }
                }
            }
        }
    }

    private void SettingSound()
    {
        // An index outside listSound leaves the label unchanged.
        if (this.sound_index >= this.pDataControl.listSound.Count)
        {
            return;
        }
        if (this.sound_index < 0)
        {
            return;
        }
        this.EditUILabelText("txt_sound_track", this.pDataControl.listSound[this.sound_index].name);
    }

    private void SettingLoad()
    {
        this.AddChildUI(CChildUI.EChildID.coordi);
        this.AddChildUI(CChildUI.EChildID.sticker);
    }

    private void SettingPlay()
    {
        this.swapmode = e_swapmode.coordi;
        this.ProcessSwapMode();
        this.ActiveUI("player_basic", true, true);
        this.pVisualControl.ResetCharacter(string.Empty);
    }

    /// <summary>
    /// Exactly one of the two panels receives true, so one shows and the other hides.
    /// </summary>
    private void ProcessSwapMode()
    {
        CSingletonMono<CChildCoordiUI>.Instance.UpdateModeSetting(this.swapmode == e_swapmode.coordi);
        CSingletonMono<CChildStickerUI>.Instance.UpdateModeSetting(this.swapmode == e_swapmode.sticker);
    }

    /// <summary>
    /// The same mode is ignored; otherwise the mode flips, which with two modes reaches the
    /// requested one.
    /// </summary>
    private void fn_swap_mode(e_swapmode mode)
    {
        if (this.swapmode == mode)
        {
            return;
        }
        if (this.swapmode == e_swapmode.coordi)
        {
            this.swapmode = e_swapmode.sticker;
            this.ActiveUI("btn_mode_prev", true, true);
            this.ActiveUI("btn_mode_next", false, true);
        }
        else
        {
            this.swapmode = e_swapmode.coordi;
            this.ActiveUI("btn_mode_prev", false, true);
            this.ActiveUI("btn_mode_next", true, true);
        }
        this.ProcessSwapMode();
    }

    private void fn_main()
    {
        // In local mode the main scene loads at once; otherwise it loads after the server answers
        // goLogin.
        if (this.pUserControl.ModeLocal)
        {
            base.StartCoroutine(this.LoadSceneAsync(CDefine.strSceneMain, 0f));
        }
        else
        {
            CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(this);
            // The callback closes the loading popup and then loads the main scene.
            CSingletonMono<CNetwork>.Instance.onResponseMoveServer = delegate()
            {
                CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);
                base.StartCoroutine(this.LoadSceneAsync(CDefine.strSceneMain, 0f));
            };
            CSingletonMono<CNetwork>.Instance.goLogin();
        }
    }

    private void fn_option()
    {
        this.AddChildUI(CChildUI.EChildID.gamemenu);
    }

    /// <summary>
    /// Loads the main scene directly, with no server step even outside local mode.
    /// </summary>
    private void fn_exit()
    {
        base.StartCoroutine(this.LoadSceneAsync(CDefine.strSceneMain, 0f));
    }

    private void fn_capture()
    {
    }

    private void fn_save()
    {
        CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(this);
        // The callback closes the loading popup and shows the toast after 1s.
        CSingleton<CFileControl>.Instance.SaveDress(delegate()
        {
            CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);
            base.StartCoroutine(CSingletonMono<CChildToastUI>.Instance.Toast(1f, "Saved Style"));
        });
    }

    private void fn_load()
    {
        CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(this);
        // Equipment is applied first, then stickers, and the loading popup closes after both.
        CSingleton<CFileControl>.Instance.LoadDress(delegate(System.Collections.Generic.List<int> equip, System.Collections.Generic.List<int_vector2> sticker)
        {
            CSingletonMono<CChildCoordiUI>.Instance.fn_coordi_dressroom(equip);
            CSingletonMono<CChildStickerUI>.Instance.fn_coordi_dressroom(sticker);
            CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);
            base.StartCoroutine(CSingletonMono<CChildToastUI>.Instance.Toast(1f, "Loaded Style"));
        });
    }

    private void fn_soud_select(int index)
    {
        // Wraps around: with 5 tracks, index 0 and -1 give 4, and index 4 and +1 give 0.
        this.sound_index += index;
        if (this.sound_index < 0)
        {
            this.sound_index = this.pDataControl.listSound.Count - 1;
        }
        if (this.sound_index >= this.pDataControl.listSound.Count)
        {
            this.sound_index = 0;
        }
        this.StopAndPlay(this.pDataControl.listSound[this.sound_index].filename);
    }

    public void fn_ui_close(string ui)
    {
        this.RemovePopupUI(ui, true);
    }

    private void StopAndPlay(string strKey)
    {
        // Stops the first playing key it finds, then ends the search.
        foreach (string key in this.pSoundControl.m_dicSound.Keys)
        {
            if (this.pSoundControl.IsPlaying(key))
            {
                this.pSoundControl.Stop(key);
                break;
            }
        }
        // The choice is saved to the account before the new track plays and the label updates.
        this.pSoundControl.strGameBGM = strKey;
        // The account file keeps the choice as the option's strBgmSelect.
        ((COptionControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_OPTION_CONTROL)).strBgmSelect = strKey;
        CSingleton<CFileControl>.Instance.SaveAccount();
        this.pSoundControl.PlayBGM(strKey);
        this.SettingSound();
    }

    private void fn_process_tutorial()
    {
        CTutorialControl tutocontrol = (CTutorialControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_TUTORIAL_CONTROL);
        tutocontrol.NextTutorial();
    }

    private void ActionTutorial_2()
    {
        if (CSingletonMono<CChildCoordiUI>.Instance == null)
        {
            return;
        }
        CSingletonMono<CChildCoordiUI>.Instance.fn_move_menu(e_menu.menu_base, 4);
    }

    private void ActionTutorial_4()
    {
        // Sets a one-time handler that clears itself before advancing the tutorial.
        CSingletonMono<CChildCoordiUI>.Instance.event_tutorial = delegate()
        {
            CSingletonMono<CChildCoordiUI>.Instance.event_tutorial = null;
            this.fn_process_tutorial();
        };
    }

    private void fn_process_tutorial15()
    {
        if (CSingletonMono<CChildCoordiUI>.Instance == null)
        {
            return;
        }
        // Moves the coordi menu to the outers tab, then advances the tutorial.
        CSingletonMono<CChildCoordiUI>.Instance.fn_move_menu(e_menu.menu_outers, 4);
        this.fn_process_tutorial();
    }

    private void ActionTutorial_13()
    {
        // Adds the tutorial overlay under t_quick_menu; t_white advances the tutorial.
        this.pVisualControl.AddDynamicUI("prefabs/game/", "tutorial_q_category", string.Empty, "t_quick_menu");
        this.EditButtonTrigger("t_white", this, "fn_process_tutorial", null);
    }

    private void ActionTutorial_16()
    {
        this.pVisualControl.AddDynamicUI("prefabs/game/", "tutorial_q_category", string.Empty, "t_quick_menu");
        // Here t_white goes through fn_process_tutorial15, which moves the menu before advancing.
        this.EditButtonTrigger("t_white", this, "fn_process_tutorial15", null);
    }

    private void WhiteTrigger()
    {
        this.EditButtonTrigger("t_white", this, "fn_process_tutorial", null);
    }
}
