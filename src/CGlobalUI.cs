/*
 * Holds state shared across scenes: the previous and next scene names, the loading start time and
 * the device id. It also adds shared popup prefabs from the "global_prefabs/" folder onto a given
 * CUI. Each popup helper calls AddPopupUI first and then fills in the popup's label or button by
 * fixed child names. The loading popup helpers that take no CUI find it through the client's
 * visual control and do nothing if either the control or its UI is null. CTimeSet splits a number
 * of seconds into clock fields.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class CTimeSet
{
    public int hour;
    public int minute;
    public int second;
    public int milli;
    public CTimeSet(){
    }
    /// <summary>
    /// Splits seconds by integer truncation; milli holds hundredths, not thousandths. For example,
    /// 3725.5 gives hour 1, minute (125.5/60) truncated to 2, second 5 and milli (0.5*100) = 50.
    /// </summary>
    public void TimeSet(float fTime){
        hour = (int)(fTime / 3600.0f);
        minute = (int)(((fTime - hour * 3600)) / 60.0f);
        second = (int)((fTime) - hour * 3600 - minute * 60);
        milli = (int)((((fTime) - hour * 3600 - minute * 60)-second)*100.0f);
    }
}

public class CGlobalUI
{
    private string m_strPrevScene = string.Empty;
    private string m_strNextScene = string.Empty;
    public string m_strThisScene = string.Empty;

    static private string strGlobalPath = "global_prefabs/";
    public float fLoadingStartTime=0f;
    public string m_strDeviceID = UnityEngine.SystemInfo.deviceUniqueIdentifier;
    public bool bFirstLoginGoogle = false;

    #region[NGUI]
    public void NGUIPopupSetEmpty(string strMessage,CUI pUI){
        AddPopupUI(CGlobalUI.strGlobalPath, "p_empty_base",pUI);
        pUI.EditUILabelText("txt_empty_base", strMessage);
    }
    public void NGUIPopupSetOk(string strMessage, object ob,string strFunc,CUI pUI){
        AddPopupUI(CGlobalUI.strGlobalPath, "p_ok_base",pUI);
        pUI.EditUILabelText("txt_ok_base", strMessage);
        pUI.EditButtonTrigger("btn_ok_base_ok", pUI, strFunc,ob);
    }

    public void NGUIPopupSetOkError(string strMessage, object ob, string strFunc, CUI pUI,MonoBehaviour link=null)
    {
        AddPopupUI(CGlobalUI.strGlobalPath, "p_ok_base", pUI);
        pUI.EditUILabelText("txt_ok_base", strMessage);
        // A non-null link receives the button's callback instead of pUI, so the handler can live
        // on another MonoBehaviour.
        pUI.EditButtonTrigger("btn_ok_base_ok", (link!=null)? link:pUI, strFunc, ob);
    }

    public void NGUIPopupSetLoading(){
        CVisualControl control = ((CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL));
        if(control==null){
            return;
        }

        CUI pUI = control.pUI;
        if(pUI==null){
            return;
        }
        AddPopupUI(CGlobalUI.strGlobalPath,"p_loading_base",pUI);
        // Unlike the overload that takes a CUI, this one fills the label with a reconnect message
        // rather than clearing it.
        pUI.EditUILabelText("recovery_txt","Try Connecting...\nPlease wait");
    }

    public void NGUIPopupCloseLoading()
    {

        CVisualControl control = ((CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL));
        if (control == null)
        {
            return;
        }

        CUI pUI = control.pUI;
        if (pUI == null)
        {
            return;
        }
        NGUIPopupCloseLoading(pUI);
    }

    public void NGUIPopupSetLoading(CUI pUI) {
        AddPopupUI(CGlobalUI.strGlobalPath, "p_loading_base",pUI);
        pUI.EditUILabelText("recovery_txt", string.Empty);
    }
    public void NGUIPopupCloseLoading(CUI pUI){
        // The name carries the "(Clone)" suffix because AddPopupUI registers the instantiated
        // prefab under that name.
        pUI.RemovePopupUI("p_loading_base(Clone)", true);
    }
    #endregion
    #region[property]
    public string strPrevScene{
        get { return m_strPrevScene; }
        set { m_strPrevScene = value; }
    }
    public string strNextScene{
        get { return m_strNextScene; }
        set { m_strNextScene = value; }
    }
    #endregion
    #region[function_ui]
    public void AddPopupUI(string strPath,string strResource,CUI pUI){

        // If a popup of this resource already exists, it returns early so repeated calls do not
        // stack duplicates. Callers then edit the existing popup's text.
        if(pUI.GetUI(pUI.SbString(strResource, "(Clone)")) != null){
            return;
        }

        GameObject obj = GameObject.Instantiate(CAssetControl.Load<GameObject>(pUI.SbString(strPath, strResource)));
        if(obj==null){
            return;
        }
        // Parents the new object under "Anchor" before registering it as a popup under its
        // "(Clone)" name.
        pUI.AddDynamicUI(obj.transform,"Anchor", string.Empty);
        pUI.AddPopupUI(pUI.SbString(strResource,"(Clone)"), CChildUI.EChildID.none);
    }
    #endregion
}
