/*
 * Holds sound and option settings (on/off states for music and effects, BGM and FX volumes, the
 * selected BGM string, a language code and several flags) and pushes volume and mute values to the
 * sound control it fetches from the client singleton. On load, InitVolume sends the stored volumes
 * to the sound control, and SetBGMVolume and SetFXVolume store a new volume and then apply it. The
 * properties only store values and never reach the sound control, so after assigning eSound or eFx
 * a caller must call SetSound or SetFX to apply the mute state.
 */
using UnityEngine;

public class COptionControl : CControl
{
    #region state level
    private E_SOUND m_eSound;
    private E_FX m_eFx;
    private bool m_bAccountTerm;
    private bool m_bDefaultLanguage;
    //기본 언어명(영어)
    private string m_strLanguageCode = "en";
    //기본 볼륨(0.0f ~ 1.0f)
    private float m_fBGMVolume = 0.5f;
    private float m_fFXVolume = 1.0f;
    //BGM 선택된 번호
    private string m_strBgmSelect = string.Empty;
    //다운로드 팝업이 노출된 핑계로 이벤트가 동작이 되어진다.
    private bool m_bDownloadDraw = true;
    //생성자
    public COptionControl(EControlID eControlID, float fUpdateTime)
        : base(eControlID, fUpdateTime) { }
    //소멸
    public override void OnDestroy() { }
    //초기화
    public override void Init()
    {
        CSingleton<CClient>.Instance.AddControlLoadComplete();
    }
    //업데이트
    public override void Update() { }
    #endregion
    ///////////////////////////////////////////////////////////////////////////////////////////////
    public override void OnLoadControl()
    {
        // Sends the stored volumes (0.5 for BGM and 1.0 for FX unless the properties were assigned
        // before load) to the sound control.
        InitVolume();
    }
    /// <summary>
    ///  초기사운드 값 지정
    /// </summary>
    public void InitVolume()
    {
        CSoundControl scont = (CSoundControl)CSingleton<CClient>.Instance.Control(EControlID.CI_SOUND_CONTROL);
        scont.BGMVolume(m_fBGMVolume);
        scont.FXVolume(m_fFXVolume);
    }
    //설정된 사운드 값 적용
    public void SetSound()
    {
        CSoundControl scont = (CSoundControl)CSingleton<CClient>.Instance.Control(EControlID.CI_SOUND_CONTROL);
        // Mute is the inverse of the on state, so any eSound value other than SOUND_ON mutes the
        // background music.
        scont.BGMMute(!GetBGMSoundOn());
    }
    //설정된 효과음 값 적용
    public void SetFX()
    {
        CSoundControl scont = (CSoundControl)CSingleton<CClient>.Instance.Control(EControlID.CI_SOUND_CONTROL);
        scont.FXMute(!GetFXSoundOn());
    }
    //배경음 사운드 볼륨 조절
    public void SetBGMVolume(float fVolume)
    {
        // The field is stored before the sound control is updated, so fBGMVolume reads back the
        // same value that was applied.
        m_fBGMVolume = fVolume;
        CSoundControl scont = (CSoundControl)CSingleton<CClient>.Instance.Control(EControlID.CI_SOUND_CONTROL);
        scont.BGMVolume(m_fBGMVolume);
    }
    //효과음 사운드 볼륨 조절
    public void SetFXVolume(float fVolume)
    {
        m_fFXVolume = fVolume;
        CSoundControl scont = (CSoundControl)CSingleton<CClient>.Instance.Control(EControlID.CI_SOUND_CONTROL);
        scont.FXVolume(m_fFXVolume);
    }
    //BGM SOUND ON 여부
    public bool GetBGMSoundOn()
    {
        // Only SOUND_ON counts as on; every other E_SOUND value reports off.
        return (m_eSound == E_SOUND.SOUND_ON);
    }

    //FX SOUND ON 여부
    public bool GetFXSoundOn()
    {
        return (m_eFx == E_FX.FX_ON);
    }
    #region Property
    public E_SOUND eSound
    {
        get { return m_eSound; }
        set { m_eSound = value; }
    }
    public E_FX eFx
    {
        get { return m_eFx; }
        set { m_eFx = value; }
    }
    /// <summary>
    /// The setter only stores the value; call InitVolume or SetBGMVolume afterwards to make it
    /// audible.
    /// </summary>
    public float fBGMVolume
    {
        get { return m_fBGMVolume; }
        set { m_fBGMVolume = value; }
    }
    public float fFXVolume
    {
        get { return m_fFXVolume; }
        set { m_fFXVolume = value; }
    }
    public string strBgmSelect
    {
        get { return m_strBgmSelect; }
        set { m_strBgmSelect = value; }
    }
    public string strLanguageCode
    {
        get { return m_strLanguageCode; }
        set { m_strLanguageCode = value; }
    }
    public bool bAccountTerm
    {
        get { return m_bAccountTerm; }
        set { m_bAccountTerm = value; }
    }
    public bool bDefaultLanguage
    {
        get { return m_bDefaultLanguage; }
        set { m_bDefaultLanguage = value; }
    }

    public bool bDownloadDraw
    {
        get { return m_bDownloadDraw; }
        set { m_bDownloadDraw = value; }
    }
    #endregion
}
