/*
 * Base MonoBehaviour for scene UI controllers. It scans a UI root once and indexes NGUI components
 * by GameObject name into per-type dictionaries, then offers name-based helpers that show, hide,
 * recolor, relabel, resize and reparent those components. Almost every helper resolves its name
 * through SetUI, which caches the match in m_pComponent, so that cached value is only meaningful
 * until the next lookup. Timed effects live in small per-name records that UpdateUI advances and
 * prunes each frame. A popup stack assigns panel depths on push and recomputes them on removal,
 * and coroutines handle delayed actions and scene loads. Subclasses call InitUI and Init3DUI
 * first, UpdateUI every frame and baseOnDestroy at teardown.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Every registry is keyed by GameObject name, so components on different objects that share a name
/// collide; the rules for which one wins are in InitUI and the Add helpers.
/// </summary>
public class CUI : MonoBehaviour
{
    /// <summary>
    /// Record for a timed fill animation: between fStartTime and fEndTime, UpdateUISpriteFillAmount
    /// moves the sprite's fillAmount linearly from fStartValue to fEndValue, then snaps it to
    /// fEndValue once fEndTime has passed.
    /// </summary>
    private class CUISpriteFillAmount
    {
        public Component pComponent;
        public float fStartTime;
        public float fEndTime;
        public float fStartValue;
        public float fEndValue;
    }

    /// <summary>
    /// Record for a label that counts from dStartValue to dEndValue over time;
    /// UpdateEditUILabelTextNumber rounds each value with dPointDigits, inserts commas and wraps
    /// the result in strAddHead and strAddTail.
    /// </summary>
    private class CEditUILabelTextNumber
    {
        public Component pComponent;
        public float fStartTime;
        public float fEndTime;
        public double dStartValue;
        public double dEndValue;
        public double dPointDigits;
        public string strAddHead = string.Empty;
        public string strAddTail = string.Empty;
    }

    /// <summary>
    /// Record for a delayed show or hide: once Time.time reaches fStartTime, UpdateActiveUI calls
    /// ActiveUI with bActive and bChild and drops the record.
    /// </summary>
    private class CActiveUI
    {
        public float fStartTime;
        public bool bChild;
        public bool bActive;
    }

    /// <summary>
    /// Record for a timed spin. The byte counts give whole turns per axis (0 to 255) and the
    /// clockwise flags give each axis its sign. bFlip switches to a half-turn mode, and
    /// bStartWithActive sets visibility before the start time. v3Rotation is the pose applied when
    /// the spin ends.
    /// </summary>
    private class CRotatingUI
    {
        public Component pComponent;
        public float fStartTime;
        public float fEndTime;
        public Vector3 v3Rotation = Vector3.zero;
        public byte btRotatingCount_X;
        public byte btRotatingCount_Y;
        public byte btRotatingCount_Z;
        public bool bRotatingClockwise_X;
        public bool bRotatingClockwise_Y;
        public bool bRotatingClockwise_Z;
        public bool bFlip;
        public bool bStartWithActive;
    }

    /// <summary>
    /// Record for a scale pulse around v3Scale; btImpactMode picks one of four curves in
    /// UpdateImpactUI and fScaleDifference is the extra fraction of scale at the curve's extreme.
    /// </summary>
    private class CImpactUI
    {
        public Component pComponent;
        public float fStartTime;
        public float fEndTime;
        public Vector3 v3Scale = Vector3.zero;
        public byte btImpactMode;
        public bool bStartWithActive;
        public bool bStart;
        /// <summary>
        /// For example, with fScaleDifference 0.2, mode 0 starts at 1.2 times v3Scale and settles
        /// at 1.0 times; mode 3 dips to 0.8 times at the midpoint.
        /// </summary>
        public float fScaleDifference;
    }

    /// <summary>
    /// Record for a timed fade. bFadeIn chooses the direction, bStart marks that the first-frame
    /// setup in UpdateFadeUI has run, and color holds the target alpha captured during that setup.
    /// </summary>
    private class CFadeUI
    {
        public Component pComponent;
        public float fStartTime;
        public float fEndTime;
        public bool bFadeIn;
        public bool bStart;
        public Color color = new Color();
    }

    /// <summary>
    /// Snapshot taken when a component is registered, so ActiveUI and RevertOriginalColor can
    /// restore its authored color or panel alpha later.
    /// </summary>
    private class COriginalUIInfo
    {
        public Vector3 v3Position;
        public Vector3 v3Scale;
        public Color color;

        public COriginalUIInfo(Vector3 position, Vector3 scale, Color col)
        {
            v3Position = position;
            v3Scale = scale;
            color = col;
        }
    }

    /// <summary>
    /// Time of this controller's last press; AllButtonPressed reports a press as still active for
    /// 0.2 seconds after it.
    /// </summary>
    private float m_fPressedTime;
    /// <summary>
    /// Name of the scene this controller belongs to; LoadScene ignores requests for it and records
    /// it as the previous scene when a load starts.
    /// </summary>
    protected string m_strThisScene = string.Empty;
    /// <summary>
    /// Scene most recently requested through LoadScene or LoadSceneAsync; a second request for the
    /// same name is ignored.
    /// </summary>
    protected string m_strInputScene = string.Empty;

    public float fPressedTime
    {
        get { return m_fPressedTime; }
        set { m_fPressedTime = value; }
    }

    public string strThisScene
    {
        get { return m_strThisScene; }
        set { m_strThisScene = value; }
    }

    /// <summary>
    /// Read-only outside the class; only the two scene-loading coroutines write the backing field.
    /// </summary>
    public string strInputScene
    {
        get { return m_strInputScene; }
    }

    /// <summary>
    /// Root scanned by InitUI; if left null, InitUI registers nothing and EditLanguageText() cannot
    /// run.
    /// </summary>
    public GameObject m_goUIRoot = null;
    /// <summary>
    /// Root scanned by Init3DUI, which skips the language, audio, button and scroll-view
    /// registration that InitUI does.
    /// </summary>
    public GameObject m_go3DUIRoot = null;

    /// <summary>
    /// Last scene-load operation; a new load starts only when this is null or already done, so
    /// overlapping requests are dropped.
    /// </summary>
    protected AsyncOperation async = null;



    /// <summary>
    /// Name-to-component map behind SetUI. When a name repeats, a widget or other UI type replaces
    /// a Transform registered under that name, but otherwise the first entry wins.
    /// </summary>
    protected Dictionary<string, Component> m_dicUI = new Dictionary<string, Component>();

    /// <summary>
    /// Cache filled by SetUI; most public helpers read it right after a successful SetUI, and some
    /// helpers reset it to null.
    /// </summary>
    protected Component m_pComponent = null;

    /// <summary>
    /// At most one child UI instance per EChildID, created by AddChildUI and destroyed by
    /// DestroyChildUI.
    /// </summary>
    protected Dictionary<CChildUI.EChildID, CChildUI> m_dicChildUI = new Dictionary<CChildUI.EChildID, CChildUI>();

    /// <summary>
    /// Audio sources found while scanning, keyed by name with the first one found winning;
    /// SetAudioSource caches the last match in m_pAudioSource.
    /// </summary>
    private Dictionary<string, AudioSource> m_dicAudioSource = new Dictionary<string, AudioSource>();

    protected AudioSource m_pAudioSource = null;

    /// <summary>
    /// Buttons found while scanning, with the first one found winning for a name; SetUIButton
    /// caches the last match in m_pUIButton, and AllButtonPressed reads every entry.
    /// </summary>
    private Dictionary<string, UIButton> m_dicUIButton = new Dictionary<string, UIButton>();

    protected UIButton m_pUIButton = null;

    /// <summary>
    /// Scroll views found while scanning, with the first one found winning for a name.
    /// </summary>
    private Dictionary<string, UIScrollView> m_dicUIScrollView = new Dictionary<string, UIScrollView>();

    protected UIScrollView m_pUIScrollView = null;

    private Dictionary<string, UIReuseScrollView> m_dicUIReuseScrollView = new Dictionary<string, UIReuseScrollView>();
    protected UIReuseScrollView m_pUIReuseScrollView = null;

    /// <summary>
    /// Animations found while scanning, with the first one found winning for a name.
    /// </summary>
    private Dictionary<string, Animation> m_dicAnimation = new Dictionary<string, Animation>();

    protected Animation m_pAnimation = null;

    /// <summary>
    /// Found by the GameObject name "Camera2D" in InitUI; it stays null if no such object exists,
    /// and CalcScreenHeight then returns 0.
    /// </summary>
    protected Camera m_CameraUI = null;
    public Camera CameraUI { get { return m_CameraUI; } }

    /// <summary>
    /// Found by the GameObject name "Camera3D" in InitUI and given the same negative near clip
    /// plane as the 2D camera.
    /// </summary>
    protected Camera m_Camera3D = null;
    public Camera Camera3D { get { return m_Camera3D; } }

    /// <summary>
    /// The effect dictionaries below hold at most one record of each kind per UI name, and UpdateUI
    /// advances all of them.
    /// </summary>
    private Dictionary<string, CUISpriteFillAmount> m_dicUISpriteFillAmount = new Dictionary<string, CUISpriteFillAmount>();

    private Dictionary<string, CEditUILabelTextNumber> m_dicEditUILabelTextNumber = new Dictionary<string, CEditUILabelTextNumber>();

    private Dictionary<string, CActiveUI> m_dicActiveUI = new Dictionary<string, CActiveUI>();

    private Dictionary<string, CRotatingUI> m_dicRotatingUI = new Dictionary<string, CRotatingUI>();

    private Dictionary<string, CImpactUI> m_dicImpactUI = new Dictionary<string, CImpactUI>();

    private Dictionary<string, CFadeUI> m_dicFadeUI = new Dictionary<string, CFadeUI>();

    /// <summary>
    /// Textures keyed by name; ClearTexture2D drops the references but does not destroy the
    /// textures.
    /// </summary>
    private Dictionary<string, Texture2D> m_dicTexture2D = new Dictionary<string, Texture2D>();

    private Dictionary<string, COriginalUIInfo> m_dicOriginalUIInfo = new Dictionary<string, COriginalUIInfo>();

    /// <summary>
    /// Arrays of the UISprite components on one GameObject, cached per UI name on the first
    /// multi-sprite EditUISprite call and dropped by RemoveDynamicUI.
    /// </summary>
    private Dictionary<string, UISprite[]> m_dicSprites = new Dictionary<string, UISprite[]>();

    /// <summary>
    /// Keys of finished effects are collected in these lists during each update's foreach and
    /// removed afterwards, because removing from a Dictionary while enumerating its Keys throws
    /// InvalidOperationException.
    /// </summary>
    private List<string> m_lstDeleteUISpriteFillAmount = new List<string>();
    private List<string> m_lstDeleteEditUILabelTextNumber = new List<string>();
    private List<string> m_lstDeleteActiveUI = new List<string>();
    private List<string> m_lstDeleteRotatingUI = new List<string>();
    private List<string> m_lstDeleteImpactUI = new List<string>();
    private List<string> m_lstDeleteFadeUI = new List<string>();

    /// <summary>
    /// Popup stack in which the last element is the topmost. Each entry's iCount matches its list
    /// index and sets its panel depth offset of (index + 1) * 10.
    /// </summary>
    private List<CPopupUI> m_lstPopupUI = new List<CPopupUI>();

    /// <summary>
    /// Shared builder for SbString, cleared at the start of every call instead of being allocated
    /// anew.
    /// </summary>
    private StringBuilder sb = new StringBuilder();

    /// <summary>
    /// Creates a new root-level GameObject carrying the requested child component and passes this
    /// controller to it through SetUI. A repeated ID returns early, so each ID has one instance. An
    /// ID not listed in the switch adds no entry, so the lookup before SetUI throws
    /// KeyNotFoundException.
    /// </summary>
    public void AddChildUI(CChildUI.EChildID eChildID)
    {
        if (m_dicChildUI.ContainsKey(eChildID) == true)
            return;

        switch (eChildID)
        {
            case CChildUI.EChildID.profile: m_dicChildUI[eChildID] = AttachComponentInst<CChildProfileUI>(); break;
            case CChildUI.EChildID.coordi: m_dicChildUI[eChildID] = AttachComponentInst<CChildCoordiUI>(); break;
            case CChildUI.EChildID.option: m_dicChildUI[eChildID] = AttachComponentInst<CChildOptionUI>(); break;
            case CChildUI.EChildID.nickname: m_dicChildUI[eChildID] = AttachComponentInst<CChildNicknameUI>(); break;
            case CChildUI.EChildID.chatting: m_dicChildUI[eChildID] = AttachComponentInst<CChildChatUI>(); break;
            case CChildUI.EChildID.sticker: m_dicChildUI[eChildID] = AttachComponentInst<CChildStickerUI>(); break;
            case CChildUI.EChildID.friendlist: m_dicChildUI[eChildID] = AttachComponentInst<CChildFriendlistUI>(); break;
            case CChildUI.EChildID.playerlist: m_dicChildUI[eChildID] = AttachComponentInst<CChildPlayerlistUI>(); break;
            case CChildUI.EChildID.gestures: m_dicChildUI[eChildID] = AttachComponentInst<CChildGestureUI>(); break;
            case CChildUI.EChildID.friendinfo: m_dicChildUI[eChildID] = AttachComponentInst<CChildFriendInfoUI>(); break;
            case CChildUI.EChildID.gamemenu: m_dicChildUI[eChildID] = AttachComponentInst<CChildGameMenuUI>(); break;
            case CChildUI.EChildID.quest: m_dicChildUI[eChildID] = AttachComponentInst<CChildQuestUI>(); break;
            case CChildUI.EChildID.cashshop: m_dicChildUI[eChildID] = AttachComponentInst<CChildCashShopUI>(); break;
            case CChildUI.EChildID.scratch: m_dicChildUI[eChildID] = AttachComponentInst<CChildScratchUI>(); break;
            case CChildUI.EChildID.collection: m_dicChildUI[eChildID] = AttachComponentInst<CChildCollectionUI>(); break;
            case CChildUI.EChildID.news: m_dicChildUI[eChildID] = AttachComponentInst<CChildNewsUI>(); break;
            case CChildUI.EChildID.marquee: m_dicChildUI[eChildID] = AttachComponentInst<CChildMarqueeUI>(); break;
            case CChildUI.EChildID.toast: m_dicChildUI[eChildID] = AttachComponentInst<CChildToastUI>(); break;
            case CChildUI.EChildID.report: m_dicChildUI[eChildID] = AttachComponentInst<CChildReportUI>(); break;
            case CChildUI.EChildID.support: m_dicChildUI[eChildID] = AttachComponentInst<CChildSupportUI>(); break;
        }
        m_dicChildUI[eChildID].SetUI(this);
    }

    /// <summary>
    /// The GameObject constructor that takes component types adds T to a new object named after T;
    /// GetComponent then returns that instance. The object is not parented under this controller.
    /// </summary>
    private static T AttachComponentInst<T>()
    {
        return new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// Empties every registry and effect table, then nulls the fields. After this, SetUI returns
    /// false because m_dicUI is null, so name-based helpers do nothing. The order matters: each
    /// Clear call needs its dictionary to still exist.
    /// </summary>
    protected void baseOnDestroy()
    {
        ClearUI();
        m_dicUI = null;
        m_pComponent = null;

        ClearAudioSource();
        m_dicAudioSource = null;
        m_pAudioSource = null;

        ClearUIButton();
        m_dicUIButton = null;
        m_pUIButton = null;

        ClearUIScrollView();
        m_dicUIScrollView = null;
        m_pUIScrollView = null;

        ClearUIReuseScrollView();
        m_dicUIReuseScrollView = null;
        m_pUIReuseScrollView = null;

        ClearAnimation();
        m_dicAnimation = null;
        m_pAnimation = null;

        ClearUISpriteFillAmount();
        m_dicUISpriteFillAmount = null;
        m_lstDeleteUISpriteFillAmount = null;

        ClearEditUILabelTextNumber();
        m_dicEditUILabelTextNumber = null;
        m_lstDeleteEditUILabelTextNumber = null;

        ClearActiveUI();
        m_dicActiveUI = null;
        m_lstDeleteActiveUI = null;

        ClearUIEffect();
        m_dicRotatingUI = null;
        m_lstDeleteRotatingUI = null;
        m_dicImpactUI = null;
        m_lstDeleteImpactUI = null;
        m_dicFadeUI = null;
        m_lstDeleteFadeUI = null;

        ClearTexture2D();
        m_dicTexture2D = null;

        ClearOriginalUIInfo();
        m_dicOriginalUIInfo = null;

        // Unloading unused assets and forcing a collection after all references are dropped lets
        // the released UI textures and objects be freed right away.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// Finds the cameras, resets the time scale and then indexes every component under m_goUIRoot,
    /// so it has to run before any name-based helper can find anything.
    /// </summary>
    protected void InitUI()
    {
        GameObject goCam = GameObject.Find("Camera2D");
        if (goCam != null)
        {
            Camera cam = (Camera)goCam.GetComponent(typeof(Camera));
            m_CameraUI = cam;
            // A negative near clip plane lets the orthographic UI camera draw objects slightly
            // behind its own z position.
            m_CameraUI.nearClipPlane = -10.0f;
        }

        goCam = GameObject.Find("Camera3D");
        if (goCam != null)
        {
            Camera cam = (Camera)goCam.GetComponent(typeof(Camera));
            m_Camera3D = cam;
            m_Camera3D.nearClipPlane = -10.0f;
        }

        // Restores normal time flow; the WaitForSeconds coroutines and every Time.time-based
        // effect here depend on it.
        Time.timeScale = 1.0f;

        if (m_goUIRoot == null)
            return;

        m_goUIRoot.transform.localPosition = Vector3.zero;

        // Passing true includes inactive objects, so hidden panels and popups are registered too;
        // Transforms are returned as well, so every GameObject is visited.
        Component[] pComponents = m_goUIRoot.GetComponentsInChildren<Component>(true);
        if (pComponents == null || pComponents.Length <= 0)
            return;

        // Each component first gets its language text, audio, button and scroll-view registration,
        // and only then its general UI entry.
        for (System.Int32 i = 0; i < pComponents.Length; ++i)
        {
            EditLanguageText(pComponents[i]);
            AddAudioSource(pComponents[i]);
            AddUIButton(pComponents[i]);
            AddUIScrollView(pComponents[i]);

            if (IsUIType(pComponents[i]) == true)
            {
                if (!m_dicUI.ContainsKey(pComponents[i].name))
                {
                    m_dicUI.Add(pComponents[i].name, pComponents[i]);
                    AddOriginalUIInfo(pComponents[i]);
                }
                else if (m_dicUI[pComponents[i].name].GetType() == typeof(Transform))
                {
                    m_dicUI.Remove(pComponents[i].name);
                    m_dicUI.Add(pComponents[i].name, pComponents[i]);

                    m_dicOriginalUIInfo.Remove(pComponents[i].name);
                    AddOriginalUIInfo(pComponents[i]);
                }
            }

            // Animations are registered separately from m_dicUI because IsUIType does not accept
            // them.
            if (IsAnimation(pComponents[i]) == true && !m_dicAnimation.ContainsKey(pComponents[i].name))
                m_dicAnimation.Add(pComponents[i].name, (Animation)pComponents[i]);
        }
    }

    /// <summary>
    /// Repeats InitUI's naming and replacement rules for the 3D root, but leaves cameras, text,
    /// audio, buttons and scroll views alone. Entries go into the same m_dicUI, so a name shared
    /// with the 2D tree keeps whichever was registered first.
    /// </summary>
    protected void Init3DUI()
    {
        if (m_go3DUIRoot == null)
            return;

        Component[] pComponents = m_go3DUIRoot.GetComponentsInChildren<Component>(true);
        if (pComponents != null && 0 < pComponents.Length)
        {
            for (System.Int32 i = 0; i < pComponents.Length; ++i)
            {
                if (IsUIType(pComponents[i]) == true)
                {
                    if (!m_dicUI.ContainsKey(pComponents[i].name))
                    {
                        m_dicUI.Add(pComponents[i].name, pComponents[i]);
                        AddOriginalUIInfo(pComponents[i]);
                    }
                    else if (m_dicUI[pComponents[i].name].GetType() == typeof(Transform))
                    {
                        m_dicUI.Remove(pComponents[i].name);
                        m_dicUI.Add(pComponents[i].name, pComponents[i]);

                        m_dicOriginalUIInfo.Remove(pComponents[i].name);
                        AddOriginalUIInfo(pComponents[i]);
                    }
                }

                if (IsAnimation(pComponents[i]) == true && !m_dicAnimation.ContainsKey(pComponents[i].name))
                    m_dicAnimation.Add(pComponents[i].name, (Animation)pComponents[i]);
            }
        }
    }

    #region Clear
    /// <summary>
    /// The Clear methods copy the keys first because the dictionary cannot change while its Keys
    /// are being enumerated. They only drop references and never destroy the GameObjects.
    /// </summary>
    public void ClearUI()
    {
        List<string> lstKeys = new List<string>();
        foreach (string strKey in m_dicUI.Keys)
            lstKeys.Add(strKey);

        for (System.Int32 i = 0; i < lstKeys.Count; ++i)
        {
            m_dicUI[lstKeys[i]] = null;
            m_dicUI.Remove(lstKeys[i]);
        }

        m_dicUI.Clear();
        lstKeys.Clear();
        lstKeys = null;
    }

    /// <summary>
    /// Same pattern for audio sources; the cached m_pAudioSource is not reset here.
    /// </summary>
    public void ClearAudioSource()
    {
        List<string> lstKeys = new List<string>();
        foreach (string strKey in m_dicAudioSource.Keys)
            lstKeys.Add(strKey);

        for (System.Int32 i = 0; i < lstKeys.Count; ++i)
        {
            m_dicAudioSource[lstKeys[i]] = null;
            m_dicAudioSource.Remove(lstKeys[i]);
        }

        m_dicAudioSource.Clear();
        lstKeys.Clear();
        lstKeys = null;
    }

    /// <summary>
    /// Same pattern for buttons; the cached m_pUIButton is not reset here.
    /// </summary>
    public void ClearUIButton()
    {
        List<string> lstKeys = new List<string>();
        foreach (string strKey in m_dicUIButton.Keys)
            lstKeys.Add(strKey);

        for (System.Int32 i = 0; i < lstKeys.Count; ++i)
        {
            m_dicUIButton[lstKeys[i]] = null;
            m_dicUIButton.Remove(lstKeys[i]);
        }

        m_dicUIButton.Clear();
        lstKeys.Clear();
        lstKeys = null;
    }
    /// <summary>
    /// Same pattern for scroll views.
    /// </summary>
    public void ClearUIScrollView()
    {
        List<string> lstKeys = new List<string>();
        foreach (string strKey in m_dicUIScrollView.Keys)
            lstKeys.Add(strKey);

        for (System.Int32 i = 0; i < lstKeys.Count; ++i)
        {
            m_dicUIScrollView[lstKeys[i]] = null;
            m_dicUIScrollView.Remove(lstKeys[i]);
        }

        m_dicUIScrollView.Clear();
        lstKeys.Clear();
        lstKeys = null;
    }

    /// <summary>
    /// Same pattern for reusable scroll views.
    /// </summary>
    public void ClearUIReuseScrollView()
    {
        List<string> lstKeys = new List<string>();
        foreach (string strKey in m_dicUIReuseScrollView.Keys)
            lstKeys.Add(strKey);

        for (System.Int32 i = 0; i < lstKeys.Count; ++i)
        {
            m_dicUIReuseScrollView[lstKeys[i]] = null;
            m_dicUIReuseScrollView.Remove(lstKeys[i]);
        }

        m_dicUIReuseScrollView.Clear();
        lstKeys.Clear();
        lstKeys = null;
    }

    /// <summary>
    /// ScrollView Cell Func Start
    /// </summary>
    /// <param name="strUIName"></param>
    public System.Int32 UIReuseCountCell(string strUIName)
    {
        // Every UIReuseGrid helper resolves the name through SetUI and casts the cached component
        // to UIReuseGrid. An unknown name gives 0, null or no action, and a name registered as
        // another type throws InvalidCastException.
        if (!SetUI(strUIName))
            return 0;

        return ((UIReuseGrid)m_pComponent).CountCell();
    }

    /// <summary>
    /// Forwards to the grid's RemoveCellAll for the named grid.
    /// </summary>
    public void UIReuseRemoveCellAll(string strUIName)
    {
        if (!SetUI(strUIName))
            return;

        ((UIReuseGrid)m_pComponent).RemoveCellAll();
    }

    /// <summary>
    /// Forwards to the grid's InitData with a null argument.
    /// </summary>
    public void UIReuseGridInitData(string strUIName)
    {
        if (!SetUI(strUIName))
            return;

        ((UIReuseGrid)m_pComponent).InitData(null);
    }

    /// <summary>
    /// Update is passed straight through to the grid's ClearItem.
    /// </summary>
    public void UIReuseGridClearItem(string strUIName, System.Boolean Update = false)
    {
        if (!SetUI(strUIName))
            return;

        ((UIReuseGrid)m_pComponent).ClearItem(Update);
    }

    /// <summary>
    /// Adds one data item to the named grid; Update is passed straight through.
    /// </summary>
    public void UIReuseGridAddItem(string strUIName, IReuseCellData ListData, System.Boolean Update = false)
    {
        if (!SetUI(strUIName))
            return;

        ((UIReuseGrid)m_pComponent).AddItem(ListData, Update);
    }

    /// <summary>
    /// Returns null for an unknown name; otherwise the grid decides what an out-of-range index
    /// gives.
    /// </summary>
    public UIReuseScrollViewCell UIReuseGridGetScrollViewCell(string strUIName, System.Int32 iIndex)
    {
        if (!SetUI(strUIName))
            return null;

        return ((UIReuseGrid)m_pComponent).GetScrollViewCell(iIndex);
    }

    /// <summary>
    /// Asks the named grid to refresh the data of all its cells.
    /// </summary>
    public void UIReuseGridUpdateAllCellData(string strUIName)
    {
        if (!SetUI(strUIName))
            return;

        ((UIReuseGrid)m_pComponent).UpdateAllCellData();
    }

    /// <summary>
    /// Asks the named grid to refresh its multi-column cell data.
    /// </summary>
    public void UIReuseGridUpdateMultiColumn(string strUIName)
    {
        if (!SetUI(strUIName))
            return;

        ((UIReuseGrid)m_pComponent).UpdateMultiColumnCellData();
    }

    /// <summary>
    /// Same pattern for animations; the cached m_pAnimation is not reset here.
    /// </summary>
    public void ClearAnimation()
    {
        List<string> lstKeys = new List<string>();
        foreach (string strKey in m_dicAnimation.Keys)
            lstKeys.Add(strKey);

        for (System.Int32 i = 0; i < lstKeys.Count; ++i)
        {
            m_dicAnimation[lstKeys[i]] = null;
            m_dicAnimation.Remove(lstKeys[i]);
        }

        m_dicAnimation.Clear();
        lstKeys.Clear();
        lstKeys = null;
    }

    /// <summary>
    /// Besides emptying the records, this also empties the pending delete list, so no stale key
    /// gets removed on the next update.
    /// </summary>
    public void ClearUISpriteFillAmount()
    {
        List<string> lstKeys = new List<string>();
        foreach (string strKey in m_dicUISpriteFillAmount.Keys)
            lstKeys.Add(strKey);

        for (System.Int32 i = 0; i < lstKeys.Count; ++i)
        {
            m_dicUISpriteFillAmount[lstKeys[i]] = null;
            m_dicUISpriteFillAmount.Remove(lstKeys[i]);
        }

        m_dicUISpriteFillAmount.Clear();
        lstKeys.Clear();
        lstKeys = null;

        for (System.Int32 i = 0; i < m_lstDeleteUISpriteFillAmount.Count; ++i)
            m_lstDeleteUISpriteFillAmount[i] = null;

        m_lstDeleteUISpriteFillAmount.Clear();
    }

    /// <summary>
    /// Same as the fill-amount clear, for counting labels.
    /// </summary>
    public void ClearEditUILabelTextNumber()
    {
        List<string> lstKeys = new List<string>();
        foreach (string strKey in m_dicEditUILabelTextNumber.Keys)
            lstKeys.Add(strKey);

        for (System.Int32 i = 0; i < lstKeys.Count; ++i)
        {
            m_dicEditUILabelTextNumber[lstKeys[i]] = null;
            m_dicEditUILabelTextNumber.Remove(lstKeys[i]);
        }

        m_dicEditUILabelTextNumber.Clear();
        lstKeys.Clear();
        lstKeys = null;

        for (System.Int32 i = 0; i < m_lstDeleteEditUILabelTextNumber.Count; ++i)
            m_lstDeleteEditUILabelTextNumber[i] = null;

        m_lstDeleteEditUILabelTextNumber.Clear();
    }

    /// <summary>
    /// Same as the fill-amount clear, for delayed activations; pending shows and hides are
    /// cancelled.
    /// </summary>
    public void ClearActiveUI()
    {
        List<string> lstKeys = new List<string>();
        foreach (string strKey in m_dicActiveUI.Keys)
            lstKeys.Add(strKey);

        for (System.Int32 i = 0; i < lstKeys.Count; ++i)
        {
            m_dicActiveUI[lstKeys[i]] = null;
            m_dicActiveUI.Remove(lstKeys[i]);
        }

        m_dicActiveUI.Clear();
        lstKeys.Clear();
        lstKeys = null;

        for (System.Int32 i = 0; i < m_lstDeleteActiveUI.Count; ++i)
            m_lstDeleteActiveUI[i] = null;

        m_lstDeleteActiveUI.Clear();
    }

    /// <summary>
    /// Cancels pending spins without restoring their final pose.
    /// </summary>
    public void ClearRotatingUI()
    {
        List<string> lstKeys = new List<string>();
        foreach (string strKey in m_dicRotatingUI.Keys)
            lstKeys.Add(strKey);

        for (System.Int32 i = 0; i < lstKeys.Count; ++i)
        {
            m_dicRotatingUI[lstKeys[i]] = null;
            m_dicRotatingUI.Remove(lstKeys[i]);
        }

        m_dicRotatingUI.Clear();
        lstKeys.Clear();
        lstKeys = null;

        for (System.Int32 i = 0; i < m_lstDeleteRotatingUI.Count; ++i)
            m_lstDeleteRotatingUI[i] = null;

        m_lstDeleteRotatingUI.Clear();
    }

    /// <summary>
    /// Cancels pending pulses without restoring v3Scale.
    /// </summary>
    public void ClearImpactUI()
    {
        List<string> lstKeys = new List<string>();
        foreach (string strKey in m_dicImpactUI.Keys)
            lstKeys.Add(strKey);

        for (System.Int32 i = 0; i < lstKeys.Count; ++i)
        {
            m_dicImpactUI[lstKeys[i]] = null;
            m_dicImpactUI.Remove(lstKeys[i]);
        }

        m_dicImpactUI.Clear();
        lstKeys.Clear();
        lstKeys = null;

        for (System.Int32 i = 0; i < m_lstDeleteImpactUI.Count; ++i)
            m_lstDeleteImpactUI[i] = null;

        m_lstDeleteImpactUI.Clear();
    }

    /// <summary>
    /// Cancels pending fades, leaving each object at whatever alpha it has at that moment.
    /// </summary>
    public void ClearFadeUI()
    {
        List<string> lstKeys = new List<string>();
        foreach (string strKey in m_dicFadeUI.Keys)
            lstKeys.Add(strKey);

        for (System.Int32 i = 0; i < lstKeys.Count; ++i)
        {
            m_dicFadeUI[lstKeys[i]] = null;
            m_dicFadeUI.Remove(lstKeys[i]);
        }

        m_dicFadeUI.Clear();
        lstKeys.Clear();
        lstKeys = null;

        for (System.Int32 i = 0; i < m_lstDeleteFadeUI.Count; ++i)
            m_lstDeleteFadeUI[i] = null;

        m_lstDeleteFadeUI.Clear();
    }

    /// <summary>
    /// Drops the texture references only.
    /// </summary>
    public void ClearTexture2D()
    {
        List<string> lstKeys = new List<string>();
        foreach (string strKey in m_dicTexture2D.Keys)
            lstKeys.Add(strKey);

        for (System.Int32 i = 0; i < lstKeys.Count; ++i)
        {
            m_dicTexture2D[lstKeys[i]] = null;
            m_dicTexture2D.Remove(lstKeys[i]);
        }

        m_dicTexture2D.Clear();
        lstKeys.Clear();
        lstKeys = null;
    }

    /// <summary>
    /// After this, GetOriginalUIColor returns white for every name.
    /// </summary>
    public void ClearOriginalUIInfo()
    {
        List<string> lstKeys = new List<string>();
        foreach (string strKey in m_dicOriginalUIInfo.Keys)
            lstKeys.Add(strKey);

        for (System.Int32 i = 0; i < lstKeys.Count; ++i)
        {
            m_dicOriginalUIInfo[lstKeys[i]] = null;
            m_dicOriginalUIInfo.Remove(lstKeys[i]);
        }

        m_dicOriginalUIInfo.Clear();
        lstKeys.Clear();
        lstKeys = null;
    }
    #endregion

    /// <summary>
    /// Clears the rotation, impact and fade tables together; baseOnDestroy depends on this before
    /// nulling those fields.
    /// </summary>
    public void ClearUIEffect()
    {
        ClearRotatingUI();
        ClearImpactUI();
        ClearFadeUI();
    }

    /// <summary>
    /// Only components whose exact type is UILabel are changed. The label's languageCode is looked
    /// up through the client's language control, and a null or empty result leaves the authored
    /// text in place. The text is assigned only when it differs.
    /// </summary>
    public void EditLanguageText(Component component)
    {
        if (component.GetType() != typeof(UILabel))
            return;

        UILabel pUILabel = (UILabel)component;
        CLanguageControl pLanguageControl = (CLanguageControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_LANG_CONTROL);
        string str = pLanguageControl.GetText(pUILabel.languageCode);
        if (!string.IsNullOrEmpty(str))
        {
            if (pUILabel.text != str)
                pUILabel.text = str;
        }
    }

    /// <summary>
    /// Re-applies translations to every label under m_goUIRoot, inactive ones included; m_goUIRoot
    /// must not be null.
    /// </summary>
    public void EditLanguageText()
    {
        CLanguageControl pLanguageControl = (CLanguageControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_LANG_CONTROL);
        UILabel[] pUILabels = m_goUIRoot.GetComponentsInChildren<UILabel>(true);
        System.Int32 iCount = pUILabels.Length;
        for (System.Int32 i = 0; i < iCount; ++i)
        {
            string str = pLanguageControl.GetText(pUILabels[i].languageCode);
            if (!string.IsNullOrEmpty(str))
            {
                if (pUILabels[i].text != str)
                    pUILabels[i].text = str;
            }
        }
    }

    /// <summary>
    /// The first source found for a name is kept. The mute step then looks the name up again, so
    /// for a duplicate name it re-mutes that first source rather than this one. Mute is the inverse
    /// of the FX sound option.
    /// </summary>
    private void AddAudioSource(Component pComponent)
    {
        if (pComponent.GetType() == typeof(AudioSource))
        {
            if (!m_dicAudioSource.ContainsKey(pComponent.name))
                m_dicAudioSource.Add(pComponent.name, (AudioSource)pComponent);

            COptionControl pOptionControl = (COptionControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_OPTION_CONTROL);
            SetAudioSourceMute(pComponent.name, !pOptionControl.GetFXSoundOn());
        }
    }

    /// <summary>
    /// Only the exact UIButton type is registered, and the first one found for a name wins.
    /// </summary>
    private void AddUIButton(Component pComponent)
    {
        if (pComponent.GetType() == typeof(UIButton))
        {
            if (!m_dicUIButton.ContainsKey(pComponent.name))
                m_dicUIButton.Add(pComponent.name, (UIButton)pComponent);
        }
    }

    /// <summary>
    /// Only the exact UIScrollView type is registered, and the first one found for a name wins.
    /// </summary>
    private void AddUIScrollView(Component pComponent)
    {
        if (pComponent.GetType() == typeof(UIScrollView))
        {
            if (!m_dicUIScrollView.ContainsKey(pComponent.name))
                m_dicUIScrollView.Add(pComponent.name, (UIScrollView)pComponent);
        }
    }

    /// <summary>
    /// Panels store white with their panel alpha, widgets store their color, and gradient labels
    /// store gradientTop. Any other type stores white. The method uses Add, so callers must remove
    /// an existing snapshot for the name first or get ArgumentException.
    /// </summary>
    public void AddOriginalUIInfo(Component component)
    {
        if (IsNGUIPanel(component) == true)
            m_dicOriginalUIInfo.Add(component.name, new COriginalUIInfo(component.transform.localPosition, component.transform.localScale, new Color(1.0f, 1.0f, 1.0f, ((UIPanel)component).alpha)));
        else if (IsNGUIWidget(component) == true)
        {
            Color col = ((UIWidget)component).color;
            if (component.GetType() == typeof(UILabel))
            {
                if (((UILabel)component).applyGradient == true)
                    col = ((UILabel)component).gradientTop;
            }

            m_dicOriginalUIInfo.Add(component.name, new COriginalUIInfo(component.transform.localPosition, component.transform.localScale, col));
        }
        else
            m_dicOriginalUIInfo.Add(component.name, new COriginalUIInfo(component.transform.localPosition, component.transform.localScale, Color.white));
    }

    /// <summary>
    /// GetAudioSource fills m_pAudioSource on success, which is what gets muted here.
    /// </summary>
    public void SetAudioSourceMute(System.String strKey, System.Boolean bMute)
    {
        if (GetAudioSource(strKey) == null)
            return;

        m_pAudioSource.mute = bMute;
    }

    /// <summary>
    /// Returns null for unknown names or after baseOnDestroy.
    /// </summary>
    public Component GetAudioSource(System.String strKey)
    {
        if (SetAudioSource(strKey))
            return m_dicAudioSource[strKey];

        return null;
    }

    /// <summary>
    /// Works the same way as SetUI: a cache hit is decided by name alone, and a miss clears the
    /// cache before the dictionary lookup.
    /// </summary>
    private System.Boolean SetAudioSource(System.String strKey)
    {
        if (m_dicAudioSource == null)
            return false;

        if (m_pAudioSource != null && m_pAudioSource.name == strKey)
            return true;

        m_pAudioSource = null;
        if (m_dicAudioSource.ContainsKey(strKey))
        {
            m_pAudioSource = m_dicAudioSource[strKey];
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true within 0.2 seconds of this controller's press or of any registered button's
    /// fPressedTime. For a button pressed at 10.0, a check at 10.15 returns true and one at 10.25
    /// returns false unless another press is more recent.
    /// </summary>
    public System.Boolean AllButtonPressed()
    {
        if (Time.time < m_fPressedTime + 0.2f)
            return true;

        foreach (string key in m_dicUIButton.Keys)
        {
            if (Time.time < m_dicUIButton[key].fPressedTime + 0.2f)
                return true;
        }

        return false;
    }

    /// <summary>
    /// White, with alpha 1, is the fallback for names that were never snapshotted.
    /// </summary>
    public Color GetOriginalUIColor(System.String strName)
    {
        if (m_dicOriginalUIInfo.ContainsKey(strName) == true)
            return m_dicOriginalUIInfo[strName].color;

        return Color.white;
    }

    /// <summary>
    /// The name must belong to a UIPanel, or the cast throws InvalidCastException.
    /// </summary>
    public void EditUIPanelAlpha(System.String strUIName, float fValue)
    {
        if (!SetUI(strUIName))
            return;

        ((UIPanel)m_pComponent).alpha = fValue;
    }

    #region UI
    /// <summary>
    /// Types are matched exactly, so subclasses of these NGUI types are not registered. Transform
    /// is included so that every GameObject gets a name entry that a real widget can later replace.
    /// </summary>
    protected System.Boolean IsUIType(Component component)
    {
        if (component == null)
            return false;

        System.Type type = component.GetType();
        if (type == typeof(UITexture) ||
            type == typeof(UILabel) ||
            type == typeof(UISprite) ||
            type == typeof(UIToggle) ||
            type == typeof(UISlider) ||
            type == typeof(UIPanel) ||
            type == typeof(UIGrid) ||
            type == typeof(UIReuseGrid) ||
            type == typeof(Transform))
            return true;

        return false;
    }

    /// <summary>
    /// Exact-type check; ActiveUI, RevertOriginalColor and the fade use it to choose panel alpha
    /// over widget color.
    /// </summary>
    protected System.Boolean IsNGUIPanel(Component component)
    {
        if (component == null)
            return false;

        System.Type type = component.GetType();
        if (type == typeof(UIPanel))
            return true;

        return false;
    }

    /// <summary>
    /// Only UITexture, UILabel and UISprite count as widgets here, so other UIWidget subclasses are
    /// left out of color and alpha handling.
    /// </summary>
    protected System.Boolean IsNGUIWidget(Component component)
    {
        if (component == null)
            return false;

        System.Type type = component.GetType();
        if (type == typeof(UITexture) || type == typeof(UILabel) || type == typeof(UISprite))
            return true;

        return false;
    }

    /// <summary>
    /// Exact-type check that decides whether a component goes into m_dicAnimation.
    /// </summary>
    protected System.Boolean IsAnimation(Component component)
    {
        if (component == null)
            return false;

        System.Type type = component.GetType();
        if (type == typeof(Animation))
            return true;

        return false;
    }

    /// <summary>
    /// Both names must already be registered, or nothing happens. The child is moved under the
    /// parent and reset to the parent's origin with no rotation and unit scale.
    /// </summary>
    public void Attach(System.String strParent, System.String strChild)
    {
        if (!m_dicUI.ContainsKey(strParent))
            return;
        Component tp = m_dicUI[strParent];

        if (!m_dicUI.ContainsKey(strChild))
            return;
        Component tc = m_dicUI[strChild];

        tc.gameObject.transform.parent = tp.gameObject.transform;
        tc.gameObject.transform.localPosition = Vector3.zero;
        tc.gameObject.transform.localRotation = Quaternion.identity;
        tc.gameObject.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Central lookup used by most helpers. It returns true without touching the dictionary when
    /// the cached component already has this name; otherwise it clears the cache, and a failed
    /// lookup leaves m_pComponent null.
    /// </summary>
    private System.Boolean SetUI(System.String strKey)
    {
        if (m_dicUI == null)
            return false;

        if (m_pComponent != null && m_pComponent.name == strKey)
            return true;

        m_pComponent = null;
        if (m_dicUI.ContainsKey(strKey))
        {
            m_pComponent = m_dicUI[strKey];
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns null for unknown names; on success m_pComponent also points at the result.
    /// </summary>
    public Component GetUI(System.String strKey)
    {
        if (SetUI(strKey))
            return m_dicUI[strKey];

        return null;
    }

    /// <summary>
    /// Returns the registered component's Transform, or null when the name is unknown.
    /// </summary>
    public Transform GetTransform(System.String strKey)
    {
        if (SetUI(strKey) == true)
            return m_dicUI[strKey].transform;

        return null;
    }

    /// <summary>
    /// Uses activeInHierarchy, so the result is false whenever any ancestor is inactive, even if
    /// the object itself is active.
    /// </summary>
    public System.Boolean GetActiveUI(System.String strUIName)
    {
        if (!SetUI(strUIName))
            return false;

        return m_pComponent.gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Sets the named object's active state. When showing, it also activates every ancestor and,
    /// unless a TweenColor or TweenAlpha is present, restores the snapshot color or alpha. With
    /// bChild, every descendant gets the same treatment.
    /// </summary>
    public void ActiveUI(System.String strUIName, System.Boolean bValue, System.Boolean bChild = true)
    {
        if (!SetUI(strUIName))
            return;

        if (m_pComponent == null || m_pComponent.gameObject == null)
            return;

        m_pComponent.gameObject.SetActive(bValue);
        if (bValue)
        {
            // Showing works only if the whole parent chain is active, so every ancestor up to the
            // scene root is switched on. Hiding leaves the parents alone.
            Transform parent = m_pComponent.transform.parent;
            while (parent != null)
            {
                parent.gameObject.SetActive(bValue);
                parent = parent.transform.parent;
            }
        }

        // Objects that carry a color or alpha tween are skipped, so this restore does not fight
        // the tween.
        if (bValue && m_pComponent.GetComponent(typeof(TweenColor)) == null && m_pComponent.GetComponent(typeof(TweenAlpha)) == null)
        {
            Color color = GetOriginalUIColor(m_pComponent.name);
            if (IsNGUIPanel(m_pComponent))
                EditUIPanelAlpha(m_pComponent.name, color.a);
            else if (IsNGUIWidget(m_pComponent))
            {
                if (m_pComponent.GetType() == typeof(UILabel) && ((UILabel)m_pComponent).applyGradient == true)
                {
                    ((UILabel)m_pComponent).gradientTop = color;
                    ((UILabel)m_pComponent).color = color;
                }
                else
                    ((UIWidget)m_pComponent).color = color;
            }
        }

        if (bChild)
        {
            // The array includes the named component itself and every component on each
            // descendant, so SetActive runs several times per GameObject.
            Component[] pChilds = m_pComponent.GetComponentsInChildren<Component>(true);
            if (pChilds != null && 0 < pChilds.Length)
            {
                for (System.Int32 i = 0; i < pChilds.Length; ++i)
                {
                    pChilds[i].gameObject.SetActive(bValue);
                    if (pChilds[i].GetComponent(typeof(TweenColor)) == null && pChilds[i].GetComponent(typeof(TweenAlpha)) == null && bValue)
                    {
                        // EditUIPanelAlpha goes through SetUI, so after this loop m_pComponent may
                        // point at a child panel. A child panel whose name is not registered keeps
                        // its current alpha.
                        Color color = GetOriginalUIColor(pChilds[i].name);
                        if (IsNGUIPanel(pChilds[i]))
                            EditUIPanelAlpha(pChilds[i].name, color.a);
                        else if (IsNGUIWidget(pChilds[i]))
                        {
                            if (pChilds[i].GetType() == typeof(UILabel) && ((UILabel)pChilds[i]).applyGradient == true)
                            {
                                ((UILabel)pChilds[i]).gradientTop = color;
                                ((UILabel)pChilds[i]).color = color;
                            }
                            else
                                ((UIWidget)pChilds[i]).color = color;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Delayed overload that must be run with StartCoroutine; the wait uses scaled time.
    /// </summary>
    public IEnumerator ActiveUI(float fDelay, System.String strUIName, System.Boolean bValue, System.Boolean bChild = true)
    {
        yield return new WaitForSeconds(fDelay);

        ActiveUI(strUIName, bValue, bChild);
    }

    /// <summary>
    /// Registers a subtree created at runtime, adding strIndex to every registered name so several
    /// copies of one prefab can coexist. With strIndex "3", an object "slot" is renamed to "slot3"
    /// and its components are stored under "slot3". It returns false only for a null registry or
    /// null component.
    /// </summary>
    public System.Boolean AddDynamicUI(Component pComponent, System.String strParent, System.String strIndex = "")
    {
        if (m_dicUI == null)
            return false;

        if (pComponent == null)
            return false;

        // All keys are computed before any object is renamed. Otherwise a second component on an
        // already renamed object would get the suffix twice, as in "slot33".
        List<string> lstStr = new List<string>();
        Component[] pComponents = pComponent.GetComponentsInChildren<Component>(true);

        System.Int32 iCount = pComponents.Length;
        for (System.Int32 i = 0; i < iCount; ++i)
        {
            lstStr.Add(pComponents[i].name + strIndex);
        }

        for (System.Int32 i = 0; i < iCount; ++i)
        {
            // Language text, audio, button and scroll-view registration use the unsuffixed names,
            // because objects are renamed only inside the UI-type branch below.
            EditLanguageText(pComponents[i]);
            AddAudioSource(pComponents[i]);
            AddUIButton(pComponents[i]);
            AddUIScrollView(pComponents[i]);

            if (IsUIType(pComponents[i]) == true)
            {
                if (!m_dicUI.ContainsKey(lstStr[i]))
                {
                    pComponents[i].name = lstStr[i];
                    m_dicUI.Add(lstStr[i], pComponents[i]);
                    AddOriginalUIInfo(pComponents[i]);
                    // Attach runs only for the passed component itself, and only in the branch
                    // that adds a new key; passing the root's Transform makes that happen on the
                    // first pass.
                    if (pComponent == pComponents[i])
                        Attach(strParent, lstStr[i]);
                }
                else if (m_dicUI[lstStr[i]].GetType() == typeof(Transform))
                {
                    m_dicUI.Remove(lstStr[i]);
                    m_dicUI.Add(lstStr[i], pComponents[i]);

                    m_dicOriginalUIInfo.Remove(pComponents[i].name);
                    AddOriginalUIInfo(pComponents[i]);
                }
            }
        }
        lstStr.Clear();
        lstStr = null;
        return true;
    }

    /// <summary>
    /// Returns an empty string for an unknown name; a name registered as a non-label throws
    /// InvalidCastException.
    /// </summary>
    public System.String GetUILabelText(System.String strUIName)
    {
        if (!SetUI(strUIName))
            return string.Empty;

        return ((UILabel)m_pComponent).text;
    }

    /// <summary>
    /// Stores the code on the label so that later EditLanguageText refreshes keep it. If the lookup
    /// returns nothing, the previous text stays.
    /// </summary>
    public void EditUILabelText(System.String strUIName, int iCodeString)
    {
        if (!SetUI(strUIName))
            return;

        UILabel uilabel = (UILabel)m_pComponent;
        uilabel.languageCode = iCodeString;
        CLanguageControl pLanguageControl = (CLanguageControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_LANG_CONTROL);
        string str = pLanguageControl.GetText(iCodeString);
        if (!string.IsNullOrEmpty(str))
            uilabel.text = str;
    }

    /// <summary>
    /// Sets raw text, bypassing the language table; the label's languageCode is left as it was.
    /// </summary>
    public void EditUILabelText(System.String strUIName, System.String strValue)
    {
        if (!SetUI(strUIName))
            return;

        ((UILabel)m_pComponent).text = strValue;
    }

    /// <summary>
    /// Sets raw text and font size together on the named label.
    /// </summary>
    public void EditUILabelText(System.String strUIName, System.String strValue, int size)
    {
        if (!SetUI(strUIName))
            return;

        ((UILabel)m_pComponent).text = strValue;
        ((UILabel)m_pComponent).fontSize = size;
    }

    /// <summary>
    /// Delayed overload for StartCoroutine.
    /// </summary>
    public IEnumerator EditUILabelText(float fDelay, System.String strUIName, System.String strValue)
    {
        yield return new WaitForSeconds(fDelay);

        EditUILabelText(strUIName, strValue);
    }

    /// <summary>
    /// Matches by substring, returning the first popup from the bottom of the stack whose name
    /// contains the argument. A search for "p_shop" therefore also matches "p_shop_detail(Clone)".
    /// </summary>
    public CPopupUI GetPopupUI(System.String strName)
    {
        for (System.Int32 i = 0; i < m_lstPopupUI.Count; ++i)
        {
            if (m_lstPopupUI[i].strName.Contains(strName) == true)
                return m_lstPopupUI[i];
        }

        return null;
    }

    /// <summary>
    /// Returns the first popup, from the bottom of the stack, that carries this child ID, or null
    /// if none does.
    /// </summary>
    public CPopupUI GetPopupUI(CChildUI.EChildID eChildID)
    {
        for (System.Int32 i = 0; i < m_lstPopupUI.Count; ++i)
        {
            if (m_lstPopupUI[i].eChildID == eChildID)
                return m_lstPopupUI[i];
        }

        return null;
    }

    /// <summary>
    /// Uses the same substring rule as GetPopupUI.
    /// </summary>
    public bool IsExistPopUIName(string strName)
    {
        for (System.Int32 i = 0; i < m_lstPopupUI.Count; ++i)
        {
            if (m_lstPopupUI[i].strName.Contains(strName) == true)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Pops the top popup: destroys its child UI, hides it, then unregisters and destroys it. The
    /// remaining popups keep their indices, so no depths need to change.
    /// </summary>
    public void RemovePopupUI()
    {
        if (0 < m_lstPopupUI.Count)
        {
            CChildUI.EChildID eChildID = m_lstPopupUI[m_lstPopupUI.Count - 1].eChildID;
            DestroyChildUI(eChildID);
            // Hiding has to come before RemoveDynamicUI, because that call unregisters the name
            // that ActiveUI looks up.
            ActiveUI(m_lstPopupUI[m_lstPopupUI.Count - 1].strName, false);
            RemoveDynamicUI(m_lstPopupUI[m_lstPopupUI.Count - 1].strName);
            m_lstPopupUI.RemoveAt(m_lstPopupUI.Count - 1);
        }
    }

    /// <summary>
    /// 특정 팝업 UI 제거
    /// </summary>
    public void RemovePopupUI(System.String strUI, System.Boolean bDestroyChildUI = true)
    {
        // Removes the first popup whose name contains strUI. Passing false for bDestroyChildUI
        // keeps that popup's child UI alive.
        if (0 < m_lstPopupUI.Count)
        {
            CPopupUI popupUI = GetPopupUI(strUI);
            if (popupUI != null)
            {
                if (bDestroyChildUI == true)
                    DestroyChildUI(popupUI.eChildID);

                ActiveUI(popupUI.strName, false);
                RemoveDynamicUI(popupUI.strName);
                m_lstPopupUI.Remove(popupUI);

                // This renumbers only the popups that sat above the removed one. The removed
                // entry's iCount is the index where those popups now start after the list shifted
                // down. Each renumbered popup stores its new index, so iCount keeps matching the
                // list index.
                for (System.Int32 i = popupUI.iCount; i < m_lstPopupUI.Count; ++i)
                {
                    CPopupUI p = m_lstPopupUI[i];
                    p.iCount = i;
                    Component component = GetUI(p.strName);
                    if (component != null)
                    {
                        UIPanel[] panels = component.GetComponentsInChildren<UIPanel>(true);
                        if (panels != null && 0 < panels.Length)
                        {
                            for (System.Int32 j = 0; j < panels.Length; ++j)
                            {
                                // Each panel first goes back to the depth saved when its popup was
                                // pushed, then receives its new offset. A panel saved at depth 5
                                // in the popup now at index 1 becomes 5 + j + 20.
                                if (p.dicDepth.ContainsKey(panels[j].name) == true)
                                {
                                    panels[j].depth = p.dicDepth[panels[j].name];
                                }
                                panels[j].depth += j + ((i + 1) * 10);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The name must belong to a UIPanel.
    /// </summary>
    public void EditUIDepth(System.String strUIName, System.Int32 iDepth)
    {
        if (!SetUI(strUIName))
            return;

        ((UIPanel)m_pComponent).depth = iDepth;
    }

    /// <summary>
    /// Returns null after teardown or when no child exists for the ID.
    /// </summary>
    public CChildUI GetChildUI(CChildUI.EChildID eChildID)
    {
        if (m_dicChildUI == null)
            return null;

        if (m_dicChildUI.ContainsKey(eChildID) == true)
            return m_dicChildUI[eChildID];

        return null;
    }

    /// <summary>
    /// The none ID is ignored. Destroy takes effect at the end of the frame, while the dictionary
    /// entry is removed at once; removing an absent key does nothing.
    /// </summary>
    public void DestroyChildUI(CChildUI.EChildID eChildID)
    {
        if (eChildID == CChildUI.EChildID.none)
            return;

        if (m_dicChildUI.ContainsKey(eChildID) == true)
            Destroy(m_dicChildUI[eChildID].gameObject);

        m_dicChildUI.Remove(eChildID);
    }

    /// <summary>
    /// Unlike AddPopupUI, this only relabels the popup's child ID and does not destroy the previous
    /// child UI.
    /// </summary>
    public void SetPopupChildID(System.String strUI, CChildUI.EChildID eChildID = CChildUI.EChildID.none)
    {
        Component component = GetUI(strUI);
        if (component == null)
            return;

        CPopupUI popupUI = GetPopupUI(strUI);
        if (popupUI != null)
            popupUI.eChildID = eChildID;
    }

    /// <summary>
    /// Pushes a registered UI onto the popup stack. If a matching popup already exists, only its
    /// child UI is replaced. Otherwise each panel's depth is saved and offset by its index plus
    /// (stack size + 1) * 10. On an empty stack, panels at depths 1 and 2 become 11 and 13.
    /// </summary>
    public void AddPopupUI(System.String strUI, CChildUI.EChildID eChildID = CChildUI.EChildID.none)
    {
        Component component = GetUI(strUI);
        if (component == null)
            return;

        CPopupUI popupUI = GetPopupUI(strUI);
        if (popupUI != null)
        {
            DestroyChildUI(popupUI.eChildID);
            popupUI.eChildID = eChildID;
        }
        else
        {
            popupUI = new CPopupUI(strUI, eChildID, m_lstPopupUI.Count);

            CDefine.v3Temp = component.transform.localPosition;
            component.transform.localPosition = CDefine.v3Temp;

            UIPanel[] panels = component.GetComponentsInChildren<UIPanel>(true);
            if (panels != null && 0 < panels.Length)
            {
                for (System.Int32 i = 0; i < panels.Length; ++i)
                {
                    // Only the first panel with a given name saves its base depth; later panels
                    // with that name are offset from their current depth.
                    if (!popupUI.dicDepth.ContainsKey(panels[i].name))
                        popupUI.dicDepth.Add(panels[i].name, panels[i].depth);

                    panels[i].depth += i + ((m_lstPopupUI.Count + 1) * 10);
                }
            }

            m_lstPopupUI.Add(popupUI);
        }
    }

    /// <summary>
    /// Removes the name from every registry, destroys its GameObject when bDestroy is true, then
    /// removes the entries of every descendant. Finally it resets the caches so the next lookups
    /// start fresh. It returns false when the name is unknown.
    /// </summary>
    public System.Boolean RemoveDynamicUI(System.String strUIName, bool bDestroy = true)
    {
        if (!SetUI(strUIName) || m_pComponent == null)
            return false;

        if (m_dicUI.ContainsKey(strUIName))
        {
            m_dicUI.Remove(strUIName);

            if (bDestroy)
                Destroy(m_pComponent.gameObject);
        }

        if (m_dicOriginalUIInfo.ContainsKey(strUIName))
        {
            m_dicOriginalUIInfo.Remove(strUIName);
        }

        if (m_dicAudioSource.ContainsKey(strUIName))
        {
            if (bDestroy)
                Destroy(m_dicAudioSource[strUIName].gameObject);

            m_dicAudioSource.Remove(strUIName);
        }

        if (m_dicUIButton.ContainsKey(strUIName))
        {
            if (bDestroy)
                Destroy(m_dicUIButton[strUIName].gameObject);

            m_dicUIButton.Remove(strUIName);
        }

        if (m_dicUIScrollView.ContainsKey(strUIName))
        {
            if (bDestroy)
                Destroy(m_dicUIScrollView[strUIName].gameObject);

            m_dicUIScrollView.Remove(strUIName);
        }

        if (m_dicUIReuseScrollView.ContainsKey(strUIName))
        {
            if (bDestroy)
                Destroy(m_dicUIReuseScrollView[strUIName].gameObject);

            m_dicUIReuseScrollView.Remove(strUIName);
        }

        // Destroy takes effect only at the end of the frame, so the hierarchy can still be walked
        // here to collect descendant names.
        Component[] childs = m_pComponent.GetComponentsInChildren<Component>(true);
        if (childs != null && 0 < childs.Length)
        {
            for (System.Int32 i = 0; i < childs.Length; ++i)
            {
                if (m_pComponent != childs[i])
                {
                    if (m_dicUI.ContainsKey(childs[i].name))
                        m_dicUI.Remove(childs[i].name);
                }

                if (m_dicOriginalUIInfo.ContainsKey(childs[i].name))
                    m_dicOriginalUIInfo.Remove(childs[i].name);

                if (m_pAudioSource != childs[i])
                {
                    if (m_dicAudioSource.ContainsKey(childs[i].name))
                        m_dicAudioSource.Remove(childs[i].name);
                }

                if (m_pUIButton != childs[i])
                {
                    if (m_dicUIButton.ContainsKey(childs[i].name))
                        m_dicUIButton.Remove(childs[i].name);
                }

                if (m_pUIScrollView != childs[i])
                {
                    if (m_dicUIScrollView.ContainsKey(childs[i].name))
                        m_dicUIScrollView.Remove(childs[i].name);
                }

                if (m_pUIReuseScrollView != childs[i])
                {
                    if (m_dicUIReuseScrollView.ContainsKey(childs[i].name))
                        m_dicUIReuseScrollView.Remove(childs[i].name);
                }

                if (m_dicSprites.ContainsKey(childs[i].name))
                    m_dicSprites.Remove(childs[i].name);
            }
        }

        // The cached references may point into the removed subtree, so all of them are cleared.
        m_pComponent = null;
        m_pUIButton = null;
        m_pUIScrollView = null;
        m_pUIReuseScrollView = null;
        m_pAnimation = null;
        return true;
    }

    /// <summary>
    /// Returns true while at least one popup is on the stack.
    /// </summary>
    public System.Boolean RestPopupUI()
    {
        if (0 < m_lstPopupUI.Count)
            return true;

        return false;
    }

    /// <summary>
    /// Sets alpha only on UITexture, UILabel and UISprite; panels are unaffected. With bChild, the
    /// child walk includes the named component again.
    /// </summary>
    public void SetAlpha(System.String strUIName, float alpha, System.Boolean bChild = false)
    {
        if (!SetUI(strUIName))
            return;

        if (IsNGUIWidget(m_pComponent))
            ((UIWidget)m_pComponent).alpha = alpha;

        if (bChild)
        {
            Component[] childs = m_pComponent.GetComponentsInChildren<Component>(true);
            if (childs != null && 0 < childs.Length)
            {
                for (System.Int32 i = 0; i < childs.Length; ++i)
                {
                    if (IsNGUIWidget(childs[i]))
                        ((UIWidget)childs[i]).alpha = alpha;
                }
            }
        }
    }

    /// <summary>
    /// Gradient labels also get gradientTop so the whole label takes the color. The snapshot is not
    /// changed, so RevertOriginalColor can undo this.
    /// </summary>
    public void SetColor(System.String strUIName, Color color, System.Boolean bChild = false)
    {
        if (!SetUI(strUIName))
            return;

        if (IsNGUIWidget(m_pComponent))
        {
            if (m_pComponent.GetType() == typeof(UILabel) && ((UILabel)m_pComponent).applyGradient == true)
            {
                ((UILabel)m_pComponent).gradientTop = color;
                ((UILabel)m_pComponent).color = color;
            }
            else
                ((UIWidget)m_pComponent).color = color;
        }

        if (bChild)
        {
            Component[] childs = m_pComponent.GetComponentsInChildren<Component>(true);
            if (childs != null && 0 < childs.Length)
            {
                for (System.Int32 i = 0; i < childs.Length; ++i)
                {
                    if (IsNGUIWidget(childs[i]))
                    {
                        if (childs[i].GetType() == typeof(UILabel) && ((UILabel)childs[i]).applyGradient == true)
                        {
                            ((UILabel)childs[i]).gradientTop = color;
                            ((UILabel)childs[i]).color = color;
                        }
                        else
                            ((UIWidget)childs[i]).color = color;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns white for unknown names and for components that are not one of the three widget
    /// types.
    /// </summary>
    public Color GetColor(System.String strUIName)
    {
        if (!SetUI(strUIName))
            return Color.white;

        if (IsNGUIWidget(m_pComponent))
        {
            return ((UIWidget)m_pComponent).color;
        }

        return Color.white;
    }

    /// <summary>
    /// Reapplies the registered snapshot to the named object and, with bChild, to each descendant.
    /// Panels get only their alpha back. As in ActiveUI, panel handling goes through SetUI, so
    /// m_pComponent may end up pointing at a child.
    /// </summary>
    public void RevertOriginalColor(System.String strUIName, System.Boolean bChild = true)
    {
        if (!SetUI(strUIName))
            return;

        Color color = GetOriginalUIColor(m_pComponent.name);
        if (IsNGUIPanel(m_pComponent))
            EditUIPanelAlpha(m_pComponent.name, color.a);
        else if (IsNGUIWidget(m_pComponent))
        {
            if (m_pComponent.GetType() == typeof(UILabel) && ((UILabel)m_pComponent).applyGradient == true)
            {
                ((UILabel)m_pComponent).gradientTop = color;
                ((UILabel)m_pComponent).color = color;
            }
            else
                ((UIWidget)m_pComponent).color = color;
        }
        if (bChild)
        {
            Component[] childs = m_pComponent.GetComponentsInChildren<Component>(true);
            if (childs != null && 0 < childs.Length)
            {
                for (System.Int32 i = 0; i < childs.Length; ++i)
                {
                    color = GetOriginalUIColor(childs[i].name);
                    if (IsNGUIPanel(childs[i]))
                        EditUIPanelAlpha(childs[i].name, color.a);
                    else if (IsNGUIWidget(childs[i]))
                    {
                        if (childs[i].GetType() == typeof(UILabel) && ((UILabel)childs[i]).applyGradient == true)
                        {
                            ((UILabel)childs[i]).gradientTop = color;
                            ((UILabel)childs[i]).color = color;
                        }
                        else
                            ((UIWidget)childs[i]).color = color;
                    }
                }
            }
        }
    }
    #endregion

    #region UIButton
    /// <summary>
    /// Button lookup with the same caching rules as SetUI, but over m_dicUIButton.
    /// </summary>
    private System.Boolean SetUIButton(System.String strKey)
    {
        if (m_dicUIButton == null)
            return false;

        if (m_pUIButton != null && m_pUIButton.name == strKey)
            return true;

        m_pUIButton = null;
        if (m_dicUIButton.ContainsKey(strKey))
        {
            m_pUIButton = m_dicUIButton[strKey];
            return true;
        }

        return false;
    }

    /// <summary>
    /// Replaces every existing onClick handler with one delegate that calls the method named
    /// callback on mono.
    /// </summary>
    public void EditButtonTrigger(System.String strUIName, MonoBehaviour mono, System.String callback)
    {
        if (SetUIButton(strUIName))
        {
            m_pUIButton.onClick.Clear();
            m_pUIButton.onClick.Add(new EventDelegate(mono, callback));
        }
    }

    /// <summary>
    /// Like the overload above, but also copies args into the delegate's parameters by position; a
    /// null args array leaves them at their defaults.
    /// </summary>
    public void EditButtonTrigger(System.String strUIName, MonoBehaviour mono, System.String callback, params object[] args)
    {
        if (SetUIButton(strUIName))
        {
            m_pUIButton.onClick.Clear();

            EventDelegate delegate_on_click = new EventDelegate(mono, callback);
            if (args != null)
            {
                for (System.Int32 i = 0; i < args.Length; ++i)
                {
                    EventDelegate.Parameter param = new EventDelegate.Parameter(args[i]);
                    delegate_on_click.parameters[i] = param;
                }
            }

            m_pUIButton.onClick.Add(delegate_on_click);
        }
    }

    /// <summary>
    /// The color is applied through SetColor, which looks the name up in m_dicUI, so the button's
    /// name must also be registered there. The button's tweenColor flag is then turned off.
    /// </summary>
    public void EditButtonColor(System.String strUIName, Color color)
    {
        if (!SetUIButton(strUIName))
            return;

        SetColor(strUIName, color);
        m_pUIButton.tweenColor = false;
    }

    /// <summary>
    /// Returns false for unknown buttons.
    /// </summary>
    public System.Boolean GetUIButtonEnabled(System.String strUIName)
    {
        if (!SetUIButton(strUIName))
            return false;

        return m_pUIButton.isEnabled;
    }

    /// <summary>
    /// With bChild, every UIButton in the subtree, including this one, takes the same enabled
    /// state. Disabled buttons are tinted gray, and enabled ones get their snapshot colors back.
    /// </summary>
    public void SetUIButtonEnabled(System.String strUIName, System.Boolean bValue, System.Boolean bChild = true)
    {
        if (!SetUIButton(strUIName))
            return;

        m_pUIButton.isEnabled = bValue;

        if (bChild)
        {
            Component[] childs = m_pUIButton.GetComponentsInChildren<Component>(true);
            if (childs != null && 0 < childs.Length)
            {
                for (System.Int32 i = 0; i < childs.Length; ++i)
                {
                    if (childs[i].GetType() == typeof(UIButton))
                        ((UIButton)childs[i]).isEnabled = bValue;
                }
            }
        }

        if (bValue)
            RevertOriginalColor(strUIName, bChild);
        else
            SetColor(strUIName, Color.gray, bChild);
    }
    #endregion

    #region UISlider
    /// <summary>
    /// Replaces every onChange handler of the named slider with one delegate that calls the method
    /// named callback on mono.
    /// </summary>
    public void EditSliderTrigger(System.String strUIName, MonoBehaviour mono, System.String callback)
    {
        if (SetUI(strUIName))
        {
            ((UISlider)m_pComponent).onChange.Clear();
            ((UISlider)m_pComponent).onChange.Add(new EventDelegate(mono, callback));
        }
    }

    /// <summary>
    /// Sets the named slider's value; the name must belong to a UISlider or the cast throws.
    /// </summary>
    public void EditUISliderValue(System.String strUIName, float fValue)
    {
        if (!SetUI(strUIName))
            return;

        ((UISlider)m_pComponent).value = fValue;
    }

    /// <summary>
    /// Returns 0 for unknown names.
    /// </summary>
    public float GetUISliderValue(System.String strUIName)
    {
        if (!SetUI(strUIName))
            return 0.0f;

        return ((UISlider)m_pComponent).value;
    }
    #endregion

    #region UISprite
    /// <summary>
    /// Returns early when the atlas names already match. The sprite must already have an atlas,
    /// because its name is read before the assignment.
    /// </summary>
    public void EditUISpriteAtlas(System.String strUIName, UIAtlas pAtlas)
    {
        if (!SetUI(strUIName))
            return;

        if (((UISprite)m_pComponent).atlas.name == pAtlas.name)
            return;

        ((UISprite)m_pComponent).atlas = pAtlas;
    }

    /// <summary>
    /// Changes only the sprite name; the size stays until EditUISpriteSize or
    /// EditUISpriteSizeOrigin is called.
    /// </summary>
    public void EditUISprite(System.String strUIName, System.String strName)
    {
        if (!SetUI(strUIName))
            return;

        ((UISprite)m_pComponent).spriteName = strName;
    }

    /// <summary>
    /// Assigns the texture to the named UITexture.
    /// </summary>
    public void EditUITexture(System.String strUIName, Texture texture)
    {
        if (!SetUI(strUIName))
            return;

        ((UITexture)m_pComponent).mainTexture = texture;
    }

    /// <summary>
    /// Returns null for unknown names.
    /// </summary>
    public UITexture GetUITexture(System.String strUIName)
    {
        if (!SetUI(strUIName))
            return null;

        return (UITexture)m_pComponent;
    }

    /// <summary>
    /// Targets several UISprite components on the same GameObject, not its children, and caches
    /// that list on the first call. Names are assigned in order up to the shorter length, so three
    /// sprites given two names update only the first two.
    /// </summary>
    public void EditUISprite(System.String strUIName, params System.String[] args)
    {
        if (!SetUI(strUIName))
            return;

        if (!m_dicSprites.ContainsKey(strUIName))
        {
            UISprite[] pSprites = m_pComponent.GetComponents<UISprite>();
            m_dicSprites.Add(strUIName, pSprites);
        }
        UISprite[] aSprite = m_dicSprites[strUIName];
        System.Int32 iLen = aSprite.Length > args.Length ? args.Length : aSprite.Length;
        for (System.Int32 i = 0; i < iLen; ++i)
        {
            aSprite[i].spriteName = args[i];
        }
    }

    /// <summary>
    /// Sets the named sprite's width and height in pixels.
    /// </summary>
    public void EditUISpriteSize(System.String strUIName, System.Int32 x, System.Int32 y)
    {
        if (!SetUI(strUIName))
            return;

        UISprite sprite = (UISprite)m_pComponent;
        sprite.SetDimensions(x, y);
    }

    /// <summary>
    /// Resets the sprite to its pixel size in the atlas; the size is left alone when the atlas has
    /// no sprite by that name.
    /// </summary>
    public void EditUISpriteSizeOrigin(System.String strUIName)
    {
        if (!SetUI(strUIName))
            return;

        UISprite sprite = (UISprite)m_pComponent;

        UISpriteData pSpriteData = sprite.atlas.GetSprite(sprite.spriteName);
        if (pSpriteData == null)
            return;

        sprite.SetDimensions(pSpriteData.width, pSpriteData.height);
    }

    /// <summary>
    /// Returns null for unknown names.
    /// </summary>
    public UISprite GetUISpriteComponent(System.String strUIName)
    {
        if (!SetUI(strUIName))
            return null;

        return (UISprite)m_pComponent;
    }

    /// <summary>
    /// Returns an empty string for unknown names.
    /// </summary>
    public System.String GetUISpriteDataName(System.String strUIName)
    {
        if (!SetUI(strUIName))
            return string.Empty;

        UISprite pUISprite = (UISprite)m_pComponent;

        return pUISprite.spriteName;
    }

    /// <summary>
    /// Returns zero when the name is unknown or the atlas has no matching sprite.
    /// </summary>
    public Vector2 GetUISpriteDataSize(System.String strUIName)
    {
        if (!SetUI(strUIName))
            return Vector2.zero;

        UISprite pUISprite = (UISprite)m_pComponent;

        UISpriteData pSpriteData = pUISprite.atlas.GetSprite(pUISprite.spriteName);
        if (pSpriteData == null)
            return Vector2.zero;

        return new Vector2(pSpriteData.width, pSpriteData.height);
    }
    #endregion

    #region Update UI
    /// <summary>
    /// Fires every record whose start time has passed and removes it afterwards. ActiveUI may
    /// change m_pComponent while this runs.
    /// </summary>
    private void UpdateActiveUI()
    {
        CActiveUI pActiveUI = null;
        foreach (string key in m_dicActiveUI.Keys)
        {
            pActiveUI = m_dicActiveUI[key];
            if (pActiveUI == null)
                continue;

            if (pActiveUI.fStartTime <= Time.time)
            {
                ActiveUI(key, pActiveUI.bActive, pActiveUI.bChild);

                m_lstDeleteActiveUI.Add(key);
            }
        }

        for (System.Int32 i = 0; i < m_lstDeleteActiveUI.Count; ++i)
        {
            m_dicActiveUI[m_lstDeleteActiveUI[i]] = null;
            m_dicActiveUI.Remove(m_lstDeleteActiveUI[i]);
        }

        m_lstDeleteActiveUI.Clear();
    }

    /// <summary>
    /// Before fStartTime a record is left as it is; after fEndTime it is snapped and removed.
    /// Records whose component is gone are removed without any change.
    /// </summary>
    private void UpdateUISpriteFillAmount()
    {
        CUISpriteFillAmount pUISpriteFillAmount = null;
        foreach (string key in m_dicUISpriteFillAmount.Keys)
        {
            pUISpriteFillAmount = m_dicUISpriteFillAmount[key];
            if (pUISpriteFillAmount == null || pUISpriteFillAmount.pComponent == null)
            {
                m_lstDeleteUISpriteFillAmount.Add(key);
                continue;
            }

            if (pUISpriteFillAmount.fEndTime < Time.time)
            {
                ((UISprite)pUISpriteFillAmount.pComponent).fillAmount = pUISpriteFillAmount.fEndValue;

                m_lstDeleteUISpriteFillAmount.Add(key);
                continue;
            }

            if (pUISpriteFillAmount.fStartTime <= Time.time)
            {
                System.Single fMaxValue = 0.0f;
                System.Single fMinValue = 0.0f;
                System.Boolean bDescend = false;
                if (pUISpriteFillAmount.fStartValue < pUISpriteFillAmount.fEndValue)
                {
                    fMaxValue = pUISpriteFillAmount.fEndValue;
                    fMinValue = pUISpriteFillAmount.fStartValue;
                }
                else
                {
                    fMaxValue = pUISpriteFillAmount.fStartValue;
                    fMinValue = pUISpriteFillAmount.fEndValue;
                    bDescend = true;
                }

                // The fraction comes from elapsed time over duration. For a descending record it
                // is inverted, so the value still runs from the start value to the end value.
                // Going from 0.8 to 0.2 with a quarter of the time elapsed gives 0.2 + 0.6 * 0.75
                // = 0.65.
                float fPercent = CDefine.CalPercent(pUISpriteFillAmount.fEndTime - pUISpriteFillAmount.fStartTime, Time.time - pUISpriteFillAmount.fStartTime);
                if (bDescend == true)
                    fPercent = 1.0f - fPercent;

                System.Single fHalfValue = (fMaxValue - fMinValue) * fPercent;

                ((UISprite)pUISpriteFillAmount.pComponent).fillAmount = fMinValue + fHalfValue;
            }
        }

        for (System.Int32 i = 0; i < m_lstDeleteUISpriteFillAmount.Count; ++i)
        {
            m_dicUISpriteFillAmount[m_lstDeleteUISpriteFillAmount[i]] = null;
            m_dicUISpriteFillAmount.Remove(m_lstDeleteUISpriteFillAmount[i]);
        }

        m_lstDeleteUISpriteFillAmount.Clear();
    }

    /// <summary>
    /// Works the same way as the fill update, but in double precision on label text. After fEndTime
    /// the exact end value is written once more before the record is dropped.
    /// </summary>
    private void UpdateEditUILabelTextNumber()
    {
        CEditUILabelTextNumber pEditUILabelTextNumber = null;
        foreach (string key in m_dicEditUILabelTextNumber.Keys)
        {
            pEditUILabelTextNumber = m_dicEditUILabelTextNumber[key];
            if (pEditUILabelTextNumber == null || pEditUILabelTextNumber.pComponent == null)
            {
                m_lstDeleteEditUILabelTextNumber.Add(key);
                continue;
            }

            if (pEditUILabelTextNumber.fEndTime < Time.time)
            {
                ((UILabel)pEditUILabelTextNumber.pComponent).text = pEditUILabelTextNumber.strAddHead + CDefine.InsertComma(CDefine.ToHalfAdjust(pEditUILabelTextNumber.dEndValue, pEditUILabelTextNumber.dPointDigits).ToString()) + pEditUILabelTextNumber.strAddTail;

                m_lstDeleteEditUILabelTextNumber.Add(key);
                continue;
            }

            if (pEditUILabelTextNumber.fStartTime <= Time.time)
            {
                System.Double fMaxValue = 0.0d;
                System.Double fMinValue = 0.0d;
                System.Boolean bDescend = false;
                if (pEditUILabelTextNumber.dStartValue < pEditUILabelTextNumber.dEndValue)
                {
                    fMaxValue = pEditUILabelTextNumber.dEndValue;
                    fMinValue = pEditUILabelTextNumber.dStartValue;
                }
                else
                {
                    fMaxValue = pEditUILabelTextNumber.dStartValue;
                    fMinValue = pEditUILabelTextNumber.dEndValue;
                    bDescend = true;
                }

                System.Single fPercent = CDefine.CalPercent(pEditUILabelTextNumber.fEndTime - pEditUILabelTextNumber.fStartTime, Time.time - pEditUILabelTextNumber.fStartTime);
                if (bDescend == true)
                    fPercent = 1.0f - fPercent;

                // Going from 0 to 1000 with a quarter of the time elapsed gives 250, which is
                // rounded to dPointDigits, passed through InsertComma and wrapped in the head and
                // tail strings.
                System.Double fHalfValue = (fMaxValue - fMinValue) * fPercent;

                ((UILabel)pEditUILabelTextNumber.pComponent).text = pEditUILabelTextNumber.strAddHead + CDefine.InsertComma(CDefine.ToHalfAdjust(fMinValue + fHalfValue, pEditUILabelTextNumber.dPointDigits).ToString()) + pEditUILabelTextNumber.strAddTail;
            }
        }

        for (System.Int32 i = 0; i < m_lstDeleteEditUILabelTextNumber.Count; ++i)
        {
            m_dicEditUILabelTextNumber[m_lstDeleteEditUILabelTextNumber[i]] = null;
            m_dicEditUILabelTextNumber.Remove(m_lstDeleteEditUILabelTextNumber[i]);
        }

        m_lstDeleteEditUILabelTextNumber.Clear();
    }

    /// <summary>
    /// After fEndTime the final pose is applied and the record dropped. During the spin the object,
    /// its ancestors and its descendants are forced active every frame. Before the start,
    /// visibility follows bStartWithActive every frame.
    /// </summary>
    private void UpdateRotatingUI()
    {
        CRotatingUI pRotatingUI = null;
        foreach (string key in m_dicRotatingUI.Keys)
        {
            pRotatingUI = m_dicRotatingUI[key];
            if (pRotatingUI == null || pRotatingUI.pComponent == null)
            {
                m_lstDeleteRotatingUI.Add(key);
                continue;
            }

            if (pRotatingUI.fEndTime < Time.time)
            {
                pRotatingUI.pComponent.transform.localEulerAngles = pRotatingUI.v3Rotation;

                m_lstDeleteRotatingUI.Add(key);
            }
            else if (pRotatingUI.fStartTime <= Time.time)
            {
                if (pRotatingUI.bFlip == false)
                {
                    // In the normal mode each axis is overwritten with plus or minus 360 times its
                    // turn count times the fraction, so v3Rotation shows only as the final pose.
                    // With 2 clockwise turns on Y at the halfway point, y becomes 360.
                    Vector3 v3Current = pRotatingUI.v3Rotation;
                    float fPercent = CDefine.CalPercent(pRotatingUI.fEndTime - pRotatingUI.fStartTime, Time.time - pRotatingUI.fStartTime);
                    if (pRotatingUI.bRotatingClockwise_X == true)
                    {
                        float fDeg = (360.0f * pRotatingUI.btRotatingCount_X) * fPercent;
                        v3Current.x = fDeg;
                        pRotatingUI.pComponent.transform.localEulerAngles = v3Current;
                    }
                    else
                    {
                        float fDeg = (-360.0f * pRotatingUI.btRotatingCount_X) * fPercent;
                        v3Current.x = fDeg;
                        pRotatingUI.pComponent.transform.localEulerAngles = v3Current;
                    }

                    if (pRotatingUI.bRotatingClockwise_Y == true)
                    {
                        float fDeg = (360.0f * pRotatingUI.btRotatingCount_Y) * fPercent;
                        v3Current.y = fDeg;
                        pRotatingUI.pComponent.transform.localEulerAngles = v3Current;
                    }
                    else
                    {
                        float fDeg = (-360.0f * pRotatingUI.btRotatingCount_Y) * fPercent;
                        v3Current.y = fDeg;
                        pRotatingUI.pComponent.transform.localEulerAngles = v3Current;
                    }

                    if (pRotatingUI.bRotatingClockwise_Z == true)
                    {
                        float fDeg = (360.0f * pRotatingUI.btRotatingCount_Z) * fPercent;
                        v3Current.z = fDeg;
                        pRotatingUI.pComponent.transform.localEulerAngles = v3Current;
                    }
                    else
                    {
                        float fDeg = (-360.0f * pRotatingUI.btRotatingCount_Z) * fPercent;
                        v3Current.z = fDeg;
                        pRotatingUI.pComponent.transform.localEulerAngles = v3Current;
                    }
                }
                else
                {
                    // In flip mode only the flagged axes turn, from 180 to 360 degrees; the other
                    // axes keep the values from v3Rotation.
                    Vector3 v3Current = pRotatingUI.v3Rotation;
                    float fPercent = CDefine.CalPercent(pRotatingUI.fEndTime - pRotatingUI.fStartTime, Time.time - pRotatingUI.fStartTime);
                    if (pRotatingUI.bRotatingClockwise_X == true)
                    {
                        float fDeg = 180.0f + 180.0f * fPercent;
                        v3Current.x = fDeg;
                        pRotatingUI.pComponent.transform.localEulerAngles = v3Current;
                    }

                    if (pRotatingUI.bRotatingClockwise_Y == true)
                    {
                        float fDeg = 180.0f + 180.0f * fPercent;
                        v3Current.y = fDeg;
                        pRotatingUI.pComponent.transform.localEulerAngles = v3Current;
                    }

                    if (pRotatingUI.bRotatingClockwise_Z == true)
                    {
                        float fDeg = 180.0f + 180.0f * fPercent;
                        v3Current.z = fDeg;
                        pRotatingUI.pComponent.transform.localEulerAngles = v3Current;
                    }
                }

                pRotatingUI.pComponent.gameObject.SetActive(true);
                Transform parent = pRotatingUI.pComponent.transform.parent;
                while (parent != null)
                {
                    parent.gameObject.SetActive(true);
                    parent = parent.transform.parent;
                }

                Component[] childs = pRotatingUI.pComponent.GetComponentsInChildren<Component>(true);
                if (childs != null && 0 < childs.Length)
                {
                    for (System.Int32 i = 0; i < childs.Length; ++i)
                        childs[i].gameObject.SetActive(true);
                }
            }
            else
            {
                pRotatingUI.pComponent.gameObject.SetActive(pRotatingUI.bStartWithActive);
                if (pRotatingUI.bStartWithActive == true)
                {
                    Transform parent = pRotatingUI.pComponent.transform.parent;
                    while (parent != null)
                    {
                        parent.gameObject.SetActive(true);
                        parent = parent.transform.parent;
                    }
                }

                Component[] childs = pRotatingUI.pComponent.GetComponentsInChildren<Component>(true);
                if (childs != null && 0 < childs.Length)
                {
                    for (System.Int32 i = 0; i < childs.Length; ++i)
                        childs[i].gameObject.SetActive(pRotatingUI.bStartWithActive);
                }
            }
        }

        for (System.Int32 i = 0; i < m_lstDeleteRotatingUI.Count; ++i)
        {
            m_dicRotatingUI[m_lstDeleteRotatingUI[i]] = null;
            m_dicRotatingUI.Remove(m_lstDeleteRotatingUI[i]);
        }

        m_lstDeleteRotatingUI.Clear();
    }

    /// <summary>
    /// Mode 0 uses the remaining fraction and shrinks from 1 + difference to 1. Mode 1 uses the
    /// elapsed fraction and grows from 1 - difference to 1. Modes 2 and 3 measure each half of the
    /// duration separately, peaking or dipping at the midpoint. The final scale is v3Scale.
    /// </summary>
    private void UpdateImpactUI()
    {
        CImpactUI pImpactUI = null;
        foreach (string key in m_dicImpactUI.Keys)
        {
            pImpactUI = m_dicImpactUI[key];
            if (pImpactUI == null || pImpactUI.pComponent == null)
            {
                m_lstDeleteImpactUI.Add(key);
                continue;
            }

            if (pImpactUI.fEndTime < Time.time)
            {
                pImpactUI.pComponent.transform.localScale = pImpactUI.v3Scale;

                m_lstDeleteImpactUI.Add(key);
            }
            else if (pImpactUI.fStartTime <= Time.time)
            {
                if (pImpactUI.bStart == false)
                {
                    pImpactUI.bStart = true;
                }

                switch (pImpactUI.btImpactMode)
                {
                    case 0:
                        {
                            float fPercent = CDefine.CalPercent(pImpactUI.fEndTime - pImpactUI.fStartTime, pImpactUI.fEndTime - Time.time);
                            pImpactUI.pComponent.transform.localScale = pImpactUI.v3Scale * ((fPercent * pImpactUI.fScaleDifference) + 1.0f);
                            break;
                        }
                    case 1:
                        {
                            float fPercent = CDefine.CalPercent(pImpactUI.fEndTime - pImpactUI.fStartTime, Time.time - pImpactUI.fStartTime);
                            pImpactUI.pComponent.transform.localScale = pImpactUI.v3Scale * ((fPercent * pImpactUI.fScaleDifference) + 1.0f - pImpactUI.fScaleDifference);
                            break;
                        }
                    case 2:
                        {
                            float fPercent = 0.0f;
                            // For a 1-second pulse with difference 0.2 in mode 2, a quarter second
                            // in gives 0.25 / 0.5 = 0.5 and a scale of 1.1. From the midpoint on,
                            // the remaining time is used, so the scale falls from 1.2 back to 1.0.
                            if ((pImpactUI.fEndTime - pImpactUI.fStartTime) / 2.0f + pImpactUI.fStartTime > Time.time)
                            {
                                fPercent = CDefine.CalPercent((pImpactUI.fEndTime - pImpactUI.fStartTime) / 2.0f, Time.time - pImpactUI.fStartTime);
                            }
                            else
                            {
                                fPercent = CDefine.CalPercent((pImpactUI.fEndTime - pImpactUI.fStartTime) / 2.0f, pImpactUI.fEndTime - Time.time);
                            }

                            pImpactUI.pComponent.transform.localScale = pImpactUI.v3Scale * ((fPercent * pImpactUI.fScaleDifference) + 1.0f);

                            break;
                        }
                    case 3:
                        {
                            float fPercent = 0.0f;
                            if ((pImpactUI.fEndTime - pImpactUI.fStartTime) / 2.0f + pImpactUI.fStartTime > Time.time)
                            {
                                fPercent = CDefine.CalPercent((pImpactUI.fEndTime - pImpactUI.fStartTime) / 2.0f, Time.time - pImpactUI.fStartTime);
                            }
                            else
                            {
                                fPercent = CDefine.CalPercent((pImpactUI.fEndTime - pImpactUI.fStartTime) / 2.0f, pImpactUI.fEndTime - Time.time);
                            }

                            pImpactUI.pComponent.transform.localScale = pImpactUI.v3Scale * ((-fPercent * pImpactUI.fScaleDifference) + 1.0f);

                            break;
                        }
                }
            }
            else
            {
                if (pImpactUI.bStart == false)
                {
                    pImpactUI.bStart = true;
                }
            }
        }

        for (System.Int32 i = 0; i < m_lstDeleteImpactUI.Count; ++i)
        {
            m_dicImpactUI[m_lstDeleteImpactUI[i]] = null;
            m_dicImpactUI.Remove(m_lstDeleteImpactUI[i]);
        }

        m_lstDeleteImpactUI.Clear();
    }

    /// <summary>
    /// The first frame inside the window activates the object and its ancestors and sets the target
    /// alpha. Each later frame scales alpha by the fraction. At the end, a fade-in applies the
    /// target and a fade-out deactivates the object.
    /// </summary>
    private void UpdateFadeUI()
    {
        CFadeUI pFadeUI = null;
        foreach (string key in m_dicFadeUI.Keys)
        {
            pFadeUI = m_dicFadeUI[key];
            if (pFadeUI == null || pFadeUI.pComponent == null)
            {
                m_lstDeleteFadeUI.Add(key);
                continue;
            }

            if (pFadeUI.fEndTime < Time.time)
            {
                if (pFadeUI.bFadeIn == true)
                {
                    if (IsNGUIPanel(pFadeUI.pComponent))
                        ((UIPanel)pFadeUI.pComponent).alpha = pFadeUI.color.a;
                    else if (IsNGUIWidget(pFadeUI.pComponent))
                        ((UIWidget)pFadeUI.pComponent).color = pFadeUI.color;
                }
                else
                {
                    pFadeUI.pComponent.gameObject.SetActive(false);
                }

                m_lstDeleteFadeUI.Add(key);
            }
            else if (pFadeUI.fStartTime <= Time.time)
            {
                if (pFadeUI.bStart == false)
                {
                    pFadeUI.bStart = true;

                    pFadeUI.pComponent.gameObject.SetActive(true);
                    Transform parent = pFadeUI.pComponent.transform.parent;
                    while (parent != null)
                    {
                        parent.gameObject.SetActive(true);
                        parent = parent.transform.parent;
                    }

                    // A fade-in captures the current color or panel alpha as its target and starts
                    // from alpha 0. A widget whose target alpha is 0 fades to 1 instead. A label
                    // at alpha 0.8 that is halfway through shows 0.4.
                    if (pFadeUI.bFadeIn == true)
                    {
                        if (IsNGUIPanel(pFadeUI.pComponent))
                        {
                            pFadeUI.color = new Color(1.0f, 1.0f, 1.0f, ((UIPanel)pFadeUI.pComponent).alpha);
                            ((UIPanel)pFadeUI.pComponent).alpha = 0.0f;
                        }
                        else if (IsNGUIWidget(pFadeUI.pComponent))
                        {
                            Color color = ((UIWidget)pFadeUI.pComponent).color;
                            pFadeUI.color = color;
                            color.a = 0.0f;
                            ((UIWidget)pFadeUI.pComponent).color = color;
                        }

                        if (pFadeUI.color.a == 0.0f)
                            pFadeUI.color.a = 1.0f;
                    }
                    else
                    {
                        // For a fade-out the stored color still has alpha 0 from its default, so
                        // it becomes 1. The object then fades from fully opaque to transparent,
                        // whatever its previous alpha.
                        if (pFadeUI.color.a == 0.0f)
                            pFadeUI.color.a = 1.0f;
                    }
                }

                float fPercent = 0.0f;
                if (pFadeUI.bFadeIn == true)
                {
                    fPercent = CDefine.CalPercent(pFadeUI.fEndTime - pFadeUI.fStartTime, Time.time - pFadeUI.fStartTime);
                }
                else
                {
                    fPercent = CDefine.CalPercent(pFadeUI.fEndTime - pFadeUI.fStartTime, pFadeUI.fEndTime - Time.time);
                }

                if (IsNGUIPanel(pFadeUI.pComponent))
                    ((UIPanel)pFadeUI.pComponent).alpha = fPercent * pFadeUI.color.a;
                else if (IsNGUIWidget(pFadeUI.pComponent))
                {
                    Color color = ((UIWidget)pFadeUI.pComponent).color;
                    color.a = pFadeUI.color.a * fPercent;
                    ((UIWidget)pFadeUI.pComponent).color = color;
                }
            }
        }

        for (System.Int32 i = 0; i < m_lstDeleteFadeUI.Count; ++i)
        {
            m_dicFadeUI[m_lstDeleteFadeUI[i]] = null;
            m_dicFadeUI.Remove(m_lstDeleteFadeUI[i]);
        }

        m_lstDeleteFadeUI.Clear();
    }

    /// <summary>
    /// Subclasses call this once per frame. Delayed activations run first, so an object shown this
    /// frame is already active when the effects below touch it.
    /// </summary>
    protected void UpdateUI()
    {
        UpdateActiveUI();
        UpdateUISpriteFillAmount();
        UpdateEditUILabelTextNumber();
        UpdateRotatingUI();
        UpdateImpactUI();
        UpdateFadeUI();
    }

    /// <summary>
    /// Compares the design aspect ratio (height over width from CDefine.v2Resolution) with the
    /// screen's and scales the anchor objects by their ratio. A 720 by 1280 design on a 1080 by
    /// 2400 screen gives 0.5625 / 0.45 = 1.25. Anchor names that are not registered are skipped.
    /// </summary>
    private void SetAnchorScale()
    {
        float fOrgValue = CDefine.v2Resolution.y / CDefine.v2Resolution.x;
        float fFlexibleValue = (float)Screen.height / (float)Screen.width;

        if (fOrgValue != fFlexibleValue)
        {
            float fScale = fOrgValue / fFlexibleValue;

            SetLocalScale("Anchor_BottomLeft", fScale);
            SetLocalScale("Anchor_Left", fScale);
            SetLocalScale("Anchor_TopLeft", fScale);
            SetLocalScale("Anchor_Top", fScale);
            SetLocalScale("Anchor_TopRight", fScale);
            SetLocalScale("Anchor_Right", fScale);
            SetLocalScale("Anchor_BottomRight", fScale);
            SetLocalScale("Anchor_Bottom", fScale);
            SetLocalScale("Anchor", fScale);
        }
    }
    #endregion

    /// <summary>
    /// Closes the popup whose name contains "p_empty_base(Clone)", destroying its child UI as well.
    /// </summary>
    public void EH_btn_popup_empty()
    {
        RemovePopupUI("p_empty_base(Clone)");
    }

    /// <summary>
    /// Returns the zero vector for unknown names.
    /// </summary>
    public Vector3 GetLocalPosition(System.String strUIName)
    {
        if (!SetUI(strUIName))
            return Vector3.zero;

        return m_pComponent.gameObject.transform.localPosition;
    }

    /// <summary>
    /// When pGameObject is given, strUIName is ignored and that object's Transform is moved
    /// directly. The cache is cleared afterwards so it never keeps an object from outside the
    /// registry.
    /// </summary>
    public void SetLocalPosition(System.String strUIName, Vector3 v3LocalPosition, GameObject pGameObject = null)
    {
        if (pGameObject != null)
        {
            m_pComponent = pGameObject.GetComponent<Transform>();
        }
        else
        {
            if (!SetUI(strUIName))
                return;
        }

        m_pComponent.gameObject.transform.localPosition = v3LocalPosition;

        m_pComponent = null;
    }

    /// <summary>
    /// Returns a unit scale for unknown names.
    /// </summary>
    public Vector3 GetLocalScale(System.String strUIName)
    {
        if (!SetUI(strUIName))
            return Vector3.one;

        return m_pComponent.gameObject.transform.localScale;
    }

    /// <summary>
    /// Builds a uniform scale vector with all three axes equal to fScale.
    /// </summary>
    public void SetLocalScale(System.String strUIName, float fScale, GameObject pGameObject = null)
    {
        Vector3 v3Scale = Vector3.zero;
        v3Scale.x = fScale;
        v3Scale.y = fScale;
        v3Scale.z = fScale;

        SetLocalScale(strUIName, v3Scale, pGameObject);
    }

    /// <summary>
    /// Follows the same target rules as SetLocalPosition, including clearing the cache afterwards.
    /// </summary>
    public void SetLocalScale(System.String strUIName, Vector3 v3Scale, GameObject pGameObject = null)
    {
        if (pGameObject != null)
        {
            m_pComponent = pGameObject.GetComponent<Transform>();
        }
        else
        {
            if (!SetUI(strUIName))
                return;
        }

        m_pComponent.gameObject.transform.localScale = v3Scale;

        m_pComponent = null;
    }

    /// <summary>
    /// Gives the height that matches fit_width at the UI camera's pixel aspect ratio. A 720 width
    /// on a 1080 by 1920 pixel camera gives 720 / 1080 * 1920 = 1280.
    /// </summary>
    public float CalcScreenHeight(int fit_width)
    {
        if (CameraUI == null)
            return 0;

        return fit_width / (float)CameraUI.pixelWidth * CameraUI.pixelHeight;
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the child is still usable until then.
    /// </summary>
    public void DestroyChild(GameObject child)
    {
        Destroy(child);
    }

    /// <summary>
    /// Concatenates the arguments in order through the shared builder, and StringBuilder.Append
    /// adds nothing for null elements. A null or empty args array gives an empty string.
    /// </summary>
    public string SbString(params System.Object[] args)
    {
        sb.Remove(0, sb.Length);
        if (args == null) return string.Empty;
        if (args.Length == 0) return string.Empty;

        for (int n = 0; n < args.Length; ++n)
        {
            sb.Append(args[n]);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Clears the particles of every ParticleSystem under the UI root, including inactive ones and
    /// their child systems, then destroys the components. Their GameObjects are kept.
    /// </summary>
    private void ClearParticle()
    {
        if (m_goUIRoot == null)
            return;

        ParticleSystem[] ps = m_goUIRoot.GetComponentsInChildren<ParticleSystem>(true);
        for (int n = 0; n < ps.Length; ++n)
        {
            ps[n].Clear(true);
            Destroy(ps[n]);
        }
    }

    /// <summary>
    /// After the delay, this ignores the current scene, a scene already requested and any request
    /// made while a load is still running. With a gameplay scene whose bFirst is false, the
    /// bookkeeping is skipped but the load still happens.
    /// </summary>
    public IEnumerator LoadScene(string scene, float fDelay = 0f, CGamePlayScene pGamePlayScene = null)
    {
        yield return new WaitForSeconds(fDelay);

        if (m_strThisScene != scene && m_strInputScene != scene)
        {
            if (async == null || async.isDone == true)
            {
                if (pGamePlayScene == null || (pGamePlayScene != null && pGamePlayScene.bFirst == true))
                {
                    m_strInputScene = scene;
                    ClearParticle();
                    CSingleton<CGlobalUI>.Instance.strPrevScene = m_strThisScene;
                }

                // The asset bundle is named "scene_" plus the lowercased scene name, so "Lobby"
                // maps to "scene_lobby"; it is prepared before the load starts.
                string bundle_scene = SbString("scene_", scene).ToLower();
                CAssetControl.BundleScene(bundle_scene);
                // Yielding the operation suspends the coroutine until loading finishes, so the
                // gameplay scene receives the operation only after the load has completed.
                yield return async = SceneManager.LoadSceneAsync(scene);
                if (pGamePlayScene != null)
                    pGamePlayScene.pAsyncOperation = async;
            }
        }
    }

    /// <summary>
    /// 로딩화면으로 넘어가는 씬이동용
    /// </summary>
    public IEnumerator LoadSceneAsync(string scene, float fDelay = 0f)
    {
        // Uses the same guards as LoadScene, but records the target in CGlobalUI.strNextScene and
        // loads the scene named by CDefine.strSceneLoading instead of the target. It makes no
        // bundle call.
        yield return new WaitForSeconds(fDelay);

        if (m_strThisScene != scene && m_strInputScene != scene)
        {
            if (async == null || async.isDone == true)
            {
                m_strInputScene = scene;
                CSingleton<CGlobalUI>.Instance.strPrevScene = m_strThisScene;
                CSingleton<CGlobalUI>.Instance.strNextScene = scene;
                ClearParticle();

                yield return async = SceneManager.LoadSceneAsync(CDefine.strSceneLoading);
            }
        }
    }

    /// <summary>
    /// Passes the text straight to Unity's console log.
    /// </summary>
    public void Log(string txt)
    {
        Debug.Log(txt);
    }
}
