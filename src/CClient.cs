/*
 * Owns the game's eleven controllers in a dictionary keyed by control ID and drives their
 * lifecycle: construction registers them, Init hands each one the scene's CUI and the shared
 * dictionary and initializes them once, and Update ticks them every frame. Load progress is
 * tracked through counters that controllers bump via AddControlLoadComplete. Once every controller
 * has reported, Update fires OnLoadControl on all of them and loads the account exactly once.
 * OnDestroy tears everything down, after which lookups return null.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Resources;

public class CClient
{
    /// <summary>
    /// Guards the one-time controller Init and network Init, so repeated Init calls only refresh
    /// the UI reference.
    /// </summary>
    private bool m_bInitialize = false;         // 초기화 완료
    private int m_iTryControlLoadCount = 0;     // 로딩 시도 카운트
    /// <summary>
    /// Compared for exact equality with the dictionary's count, so eleven AddControlLoadComplete
    /// calls are needed; a twelfth makes IsControlLoadComplete false again.
    /// </summary>
    private int m_iControlLoadCount = 0;        // 컨트롤러 로딩 완료 카운트
    private bool m_bFileLoadComplete = false;
    private bool m_bLoadUI = false;
    /// <summary>
    /// Counts Update frames spent while loading is still incomplete.
    /// </summary>
    private long m_lLongcount = 0;

    // ControlManager map table
    private Dictionary<CControl.EControlID, CControl> m_dicControl = null;

    /*-----------------------------------------------------------------------------------------------
    < public : function >
      o Constructor
    -----------------------------------------------------------------------------------------------*/

    public CClient()
    {
        // Control을 collection에 추가한다.

        m_dicControl = new Dictionary<CControl.EControlID, CControl>();
        // Each control gets its ID and a float; sound, visual and tutorial get 0.0f while the rest
        // get float.MaxValue, and Update passes Time.time to IsNowUpdateTime to decide whether to
        // tick each one.
        m_dicControl.Add(CControl.EControlID.CI_START_INIT, new CUserControl(CControl.EControlID.CI_START_INIT, float.MaxValue));
        m_dicControl.Add(CControl.EControlID.CI_DATA_CONTROL, new CDataControl(CControl.EControlID.CI_DATA_CONTROL, float.MaxValue));
        m_dicControl.Add(CControl.EControlID.CI_LANG_CONTROL, new CLanguageControl(CControl.EControlID.CI_LANG_CONTROL, float.MaxValue));
        m_dicControl.Add(CControl.EControlID.CI_OPTION_CONTROL, new COptionControl(CControl.EControlID.CI_OPTION_CONTROL, float.MaxValue));
        m_dicControl.Add(CControl.EControlID.CI_SOUND_CONTROL, new CSoundControl(CControl.EControlID.CI_SOUND_CONTROL, 0.0f));
        m_dicControl.Add(CControl.EControlID.CI_VISUAL_CONTROL, new CVisualControl(CControl.EControlID.CI_VISUAL_CONTROL, 0.0f));
        m_dicControl.Add(CControl.EControlID.CI_GAME_CONTROL, new CGameControl(CControl.EControlID.CI_GAME_CONTROL, float.MaxValue));
        m_dicControl.Add(CControl.EControlID.CI_TWEEN_CONTROL, new CTweenControl(CControl.EControlID.CI_TWEEN_CONTROL, float.MaxValue));
        m_dicControl.Add(CControl.EControlID.CI_QUEST_CONTROL, new CQuestControl(CControl.EControlID.CI_QUEST_CONTROL, float.MaxValue));
        m_dicControl.Add(CControl.EControlID.CI_TUTORIAL_CONTROL, new CTutorialControl(CControl.EControlID.CI_TUTORIAL_CONTROL, 0.0f));
        m_dicControl.Add(CControl.EControlID.CI_TRACK_CONTROL, new CTrackingControl(CControl.EControlID.CI_TRACK_CONTROL, float.MaxValue));
    }

    // 삭제시 Client를 삭제해준다.
    public void OnDestroy()
    {
        // 컨트롤 해제
        for (CControl.EControlID i = CControl.EControlID.CI_START_INIT; i < CControl.EControlID.CI_MAX; i++)
        {
            // Relies on every ID from CI_START_INIT up to CI_MAX being a key; the indexer throws
            // KeyNotFoundException for any ID in that range that was not registered.
            m_dicControl[i].OnDestroy();
            m_dicControl[i] = null;
        }

        m_dicControl.Clear();
        // After this, Control returns null, and IsControlLoadComplete and GetComponentCUI return
        // false and null.
        m_dicControl = null;

        System.GC.Collect();
    }

    /*-----------------------------------------------------------------------------------------------
    < Client : function >
      x Client 초기화.
    -----------------------------------------------------------------------------------------------*/
    public void Init()
    {
        // FindObjectOfType yields null when no CUI is in the scene, and that null is then handed
        // to every control.
        CUI pUI = (CUI)UnityEngine.Object.FindObjectOfType(typeof(CUI));
        // UI User를 Control에 등록해준다.
        foreach (CControl.EControlID key in m_dicControl.Keys)
        {
            // Runs on every Init call, so re-entering Init after a scene change rebinds all
            // controls to the current CUI.
            m_dicControl[key].pUI = pUI;
        }

        if (!m_bInitialize)
        {
            // User Control 리소스 Load(Resouce Directory에서)
            foreach (CControl.EControlID key in m_dicControl.Keys)
            {
                // Gives each control the shared dictionary, letting controls reach one another
                // during their own Init.
                m_dicControl[key].dicControl = m_dicControl;
                m_dicControl[key].Init();
            }
            m_bInitialize = true;
            // Network start-up follows controller Init and, like it, runs only on the first Init.
            CSingletonMono<CNetwork>.newInstance.Init();
        }
        // Reset so the next Update can set it again once file loading has finished.
        m_bLoadUI = false;
    }
    public void OnLoadControl()
    {
        foreach (CControl.EControlID key in m_dicControl.Keys)
        {
            m_dicControl[key].OnLoadControl();
        }
    }
    public void Update()
    {
       
        // FPS and input are refreshed before any control ticks, so controls see this frame's
        // input.
        CSingleton<CFPS>.Instance.Update();
        CSingleton<CInput>.Instance.Update();
      
        // Control Update
        foreach (CControl.EControlID key in m_dicControl.Keys)
        {
            // Update 시간에 맞춰 Update 해준다.
            if (m_dicControl[key].IsNowUpdateTime(Time.time) == true)
            {
                m_dicControl[key].Update();
            }
        }


        // The flag is set before the calls below, so OnLoadControl and LoadAccount run only on the
        // first frame the counts match.
        if (IsControlLoadComplete() == true && m_bFileLoadComplete == false)
        {
            m_bFileLoadComplete = true;

            OnLoadControl();

            CSingleton<CFileControl>.Instance.LoadAccount();

        }
        else if (IsControlLoadComplete() == false)
        {
           
            m_lLongcount++;
        }

        // Becomes true on the same frame the file load flag is set, and again after Init resets
        // it.
        if (m_bFileLoadComplete == true && m_bLoadUI == false)
        {
            m_bLoadUI = true;
        }
    }

    public void CreateMyUser()
    {
        // Safe only while the dictionary exists, because the constructor registers a CUserControl
        // under CI_START_INIT.
        CUserControl pUserControl = (CUserControl)Control(CControl.EControlID.CI_START_INIT);
        pUserControl.CreateUser();
    }

    /*-----------------------------------------------------------------------------------------------
    < public : property >
      x 컨트롤러 get, set
    -----------------------------------------------------------------------------------------------*/
    public Dictionary<CControl.EControlID, CControl> dicControl
    {
        get { return m_dicControl; }
        // Replacing the dictionary changes what Control, Update and the load-complete check all
        // use; controls keep the reference they were given in Init.
        set { m_dicControl = value; }
    }

 

    /*-----------------------------------------------------------------------------------------------
    < public : function >
      x 컨트롤 가져오기
    -----------------------------------------------------------------------------------------------*/
    public CControl Control(CControl.EControlID eControlID)
    {
        // Returns null both after OnDestroy and for an ID that was never registered.
        if (m_dicControl != null)
            if (m_dicControl.ContainsKey(eControlID) == true)
                return m_dicControl[eControlID];
            else
                return null;
        else
            return null;
    }

    /*-----------------------------------------------------------------------------------------------
    < public : function >
      x 모든 컨트롤러의 로드 완료를 체크한다.
    -----------------------------------------------------------------------------------------------*/
    public bool IsControlLoadComplete()
    {
        if (m_dicControl == null)
            return false;

        // For example, with eleven controls registered, true only after exactly eleven
        // AddControlLoadComplete calls.
        return (m_dicControl.Count == m_iControlLoadCount);
    }

    /*-----------------------------------------------------------------------------------------------
    < public : function >
      x 로딩 시도를 해준다.(* 큰 용량 파일 부분에만 해준다. *)
    -----------------------------------------------------------------------------------------------*/
    public void AddTryControlLoad()
    {
        // Only incremented here; nothing in this class reads it.
        ++m_iTryControlLoadCount;
    }

    /*-----------------------------------------------------------------------------------------------
    < public : function >
      x 로딩이 완료되었을 때 count를 +해준다. 
    -----------------------------------------------------------------------------------------------*/
    public void AddControlLoadComplete()
    {
        ++m_iControlLoadCount;
    }

    public bool IsFileLoadComplete()
    {
        return m_bFileLoadComplete;
    }

    public bool IsSociallocalUserauthenticated()
    {
        // Always reports not authenticated.
        return false;
    }

    public CUI GetComponentCUI()
    {
        if (m_dicControl == null)
            return null;

        if (!m_dicControl.ContainsKey(CControl.EControlID.CI_VISUAL_CONTROL))
            return null;

        // Init assigns the same CUI to every control, so this returns the object found there.
        return m_dicControl[CControl.EControlID.CI_VISUAL_CONTROL].pUI;
    }
}
