/*
 * Keeps a registry of AudioSources, keyed by GameObject name, under one persistent sound root, and
 * plays, stops, mutes and schedules sounds by key. Update builds the root from the sound_root
 * prefab on its first run. Each frame it then picks background music for the current scene and
 * fires queued delayed sounds whose time has come. Most calls resolve a key through
 * GetAudioSource, which stores the found source in m_pAudioSource and then works on that shared
 * field. Any key or name containing "bgm" in any case counts as music for muting and volume, and
 * playing a new music key stops the previous one.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSoundControl : CControl
{
    /// <summary>
    /// A queued play request; fStartTime is an absolute Time.time value, e.g. Play("x", 2f) called
    /// at time 10 stores 12 and fires on the first Update at or after 12.
    /// </summary>
    public class CDelaySound
    {
        public string strName;
        public float fStartTime;
    }

    /// <summary>
    /// Source found by the latest lookup; Play, Stop, IsPlaying and the rest act on it right after
    /// GetAudioSource, and Stop and RemoveFile(list) reset it to null.
    /// </summary>
    private AudioSource m_pAudioSource = null;
    /// <summary>
    /// Set before the root is built, so LoadSoundRoot does its work once even though Update calls
    /// it every frame.
    /// </summary>
    private bool m_bLoadSoundRoot = false;

    /// <summary>
    /// Keys are GameObject names, so the name filters for "bgm", "bcast" and "bcomm" work on these
    /// keys or on the sources' names.
    /// </summary>
    public Dictionary<string, AudioSource> m_dicSound = new Dictionary <string, AudioSource>();
    List<CDelaySound> m_lstDelaySound = new List<CDelaySound>();
    /// <summary>
    /// Last key containing "bgm" passed to a play call; SaveLastBGM_fan stops it before replacing
    /// it, and Update stops it in the loading scene.
    /// </summary>
    private string m_strLastBGM = string.Empty;
    /// <summary>
    /// StopLastFan looks this key up; SetAudioSource rejects an empty key, so while it stays empty
    /// StopLastFan does nothing.
    /// </summary>
    private string m_strLastFan = string.Empty;

    public bool m_bBGMOff = false;


    /// <summary>
    /// Title, main and lobby start on the last entry of their list, game and show on the first; the
    /// Update*BGM methods replace them with a random pick.
    /// </summary>
    private string m_strTitleBGM = CDefine.strListTitleBGM[CDefine.strListTitleBGM.Length - 1];
    private string m_strMainBGM = CDefine.strListMainBGM[CDefine.strListMainBGM.Length - 1];
    private string m_strLobbyBGM = CDefine.strListLobbyBGM[CDefine.strListLobbyBGM.Length - 1];
    private string m_strGameBGM = CDefine.strListGameBGM[0];
    private string m_strShowBGM = CDefine.strListShowBGM[0];
    private string[] m_strCurrentListMainBGM = CDefine.strListMainBGM;
    private string m_strGamePlayBGM = string.Empty;
    private string m_strActionBGM = string.Empty;

    Dictionary<int, stSoundTable> m_dicSoundTable = new Dictionary<int, stSoundTable>();
    private Transform m_goSoundRoot = null;
    public CSoundControl(EControlID eControlID, float fUpdateTime) : base(eControlID, fUpdateTime)
    {
    }

    /// <summary>
    /// Empties the delay queue and the registry before nulling both, so Update and the play calls
    /// must not run after this.
    /// </summary>
    public override void OnDestroy()
    {
        Clear();
        m_lstDelaySound = null;
        ClearSound();
        m_dicSound = null;
    }

    /// <summary>
    /// Keys are copied first because removing from a Dictionary while enumerating its Keys throws;
    /// only the references are dropped, and the GameObjects are not destroyed.
    /// </summary>
    private void ClearSound()
    {
        List<string> lstKey = new List<string>();
        foreach (var key in m_dicSound.Keys)
        {
            lstKey.Add(key);
        }

        for (int i=0; i<lstKey.Count; ++i)
        {
            m_dicSound[lstKey[i]] = null;
            m_dicSound.Remove(lstKey[i]);
        }
        m_dicSound.Clear();
        lstKey.Clear();
        lstKey = null;
    }

    /// <summary>
    /// Reports this control as loaded right away; the sound root itself is built later, in Update.
    /// </summary>
    public override void Init()
    {
        CSingleton<CClient>.Instance.AddControlLoadComplete();
    }

    public override void OnLoadControl()
    {
        COptionControl option = (COptionControl)CSingleton<CClient>.Instance.Control(EControlID.CI_OPTION_CONTROL);
        if(!string.IsNullOrEmpty(option.strBgmSelect))
        {
            // A saved music choice from the option control replaces the default game BGM.
            strGameBGM = option.strBgmSelect;
        }
    }

    /// <summary>
    /// Builds the root once, keeps it across scene loads, and registers every plain AudioSource in
    /// it, inactive ones included; when names repeat, the first source found keeps the key.
    /// </summary>
    public void LoadSoundRoot()
    {
        if (m_bLoadSoundRoot) return;
        m_bLoadSoundRoot = true;

        GameObject go = (GameObject)Object.Instantiate(CAssetControl.Load<GameObject>("global_prefabs/sound_root"));
        Object.DontDestroyOnLoad(go);

        AudioSource[] sources = go.GetComponentsInChildren<AudioSource>(true);
        for (int i = 0; i < sources.Length; ++i)
        {
            if (!IsAudioSourceType(sources[i]))
            {
                continue;
            }

            if (m_dicSound.ContainsKey(sources[i].name))
            {
                continue;
            }

            m_dicSound.Add(sources[i].name, sources[i]);
        }
        // SetAudioSource fails while this is null, so no lookups succeed before the root exists.
        m_goSoundRoot = go.transform;
    }

    /// <summary>
    /// 사운드를 추가한다.
    /// </summary>
    public void UpdateSoundAdd(string strSound)
    {
        // Without pUI there is neither a UI lookup nor the path builder, so nothing is added.
        if (pUI == null) return;

        // 사운드 UI 가 추가되어있으면 리슨트하지 않는다.
        if (pUI.GetUI(strSound) != null) return;

        if (m_dicSound.ContainsKey(strSound))
        {
            return;
        }

        // The path is "prefabs/sound/" joined with the key; the copy is renamed to the key so a
        // later RemoveFile can find it by name.
        GameObject go = CAssetControl.Load<GameObject>(pUI.SbString("prefabs/sound/", strSound));
        if (go == null) return;

        go = (GameObject)Object.Instantiate(go);
        go.name = strSound;
        AddFile(go);
        // A copy none of whose sources was new stays outside the sound root and is not needed.
        if (go.transform.parent != m_goSoundRoot) Object.Destroy(go);
    }

    /// <summary>
    /// Registers each plain AudioSource whose name is not yet taken, and moves the whole object
    /// under the root when at least one is new; UpdateSoundAdd relies on that move to decide
    /// whether to keep the copy.
    /// </summary>
    public void AddFile(GameObject pGameObject)
    {
        AudioSource[] sources = pGameObject.GetComponentsInChildren<AudioSource>(true);
        for (int i = 0; i < sources.Length; ++i)
        {
            if (!IsAudioSourceType(sources[i]))
            {
                continue;
            }

            if (!m_dicSound.ContainsKey(sources[i].name))
            {
                m_dicSound.Add(sources[i].name, sources[i]);
                pGameObject.transform.parent = m_goSoundRoot;
            }
        }
    }

    /// <summary>
    /// Drops the registry entry, then destroys the first direct child of the root whose object name
    /// equals the key.
    /// </summary>
    public void RemoveFile(string strSoundName)
    {
        if (m_dicSound.ContainsKey(strSoundName))
        {
            m_dicSound[strSoundName] = null;
            m_dicSound.Remove(strSoundName);
        }

        foreach (Transform tr in m_goSoundRoot)
        {
            if (tr.name == strSoundName)
            {
                pUI.DestroyChild(tr.gameObject);
                break;
            }
        }
    }

    /// <summary>
    /// This overload only drops registry entries and leaves the objects under the root; clearing
    /// the cached source makes the next lookup go through the registry.
    /// </summary>
    public void RemoveFile(List<string> lstSoundName)
    {
        for (int i = 0; i < lstSoundName.Count; i++)
        {
            if (m_dicSound.ContainsKey(lstSoundName[i]))
            {
                m_dicSound[lstSoundName[i]] = null;
                m_dicSound.Remove(lstSoundName[i]);
            }
        }

        m_pAudioSource = null;
    }

    public override void Update()
    {
        LoadSoundRoot();
        // Music and the delay queue only run once the root exists.
        if (!m_bLoadSoundRoot) return;

        {
            if(pUI != null)
            {
                // Patch and title share the title list; scenes not listed here leave the music as
                // it is.
                if (pUI.strThisScene == CDefine.strSceneLoading)
                {
                    StopLastBGM();
                }
                else if (pUI.strThisScene == CDefine.strScenePatch || pUI.strThisScene == CDefine.strSceneTitle)
                {
                    UpdateTitleBGM();
                }
                else if (pUI.strThisScene == CDefine.strSceneMain)
                {
                    UpdateMainBGM();
                }
                else if (pUI.strThisScene == CDefine.strSceneLobby)
                {
                    UpdateLobbyBGM();
                }
            }

        }

        CDelaySound pDelaySound = null;
        int iCount = 0;
        // The index advances only when nothing is removed, because after RemoveAt the next entry
        // shifts into the same slot.
        while (iCount < m_lstDelaySound.Count)
        {
            pDelaySound = m_lstDelaySound[iCount];
            if (pDelaySound == null)
            {
                ++iCount;
                continue;
            }

            if (pDelaySound.fStartTime <= Time.time)
            {
                // Firing goes through Play, so the mute and last-BGM rules apply when the sound
                // fires, not when it was queued.
                Play(pDelaySound.strName);

                m_lstDelaySound[iCount] = null;
                m_lstDelaySound.RemoveAt(iCount);
            }
            else
            {
                ++iCount;
            }
        }
    }

    public void Clear()
    {
        ClearDelaySound();
    }

    /// <summary>
    /// The final Clear empties the list whatever the loop removed.
    /// </summary>
    public void ClearDelaySound()
    {
        for (int i = 0; i < m_lstDelaySound.Count; ++i)
        {
            m_lstDelaySound.RemoveAt(i);
        }
        m_lstDelaySound.Clear();
    }

    /// <summary>
    /// Cancels every queued entry with this name using the same in-place walk; a sound that is
    /// already playing keeps playing.
    /// </summary>
    public void Delete(string strName)
    {
        CDelaySound pDelaySound = null;
        int iCount = 0;
        while (iCount < m_lstDelaySound.Count)
        {
            pDelaySound = m_lstDelaySound[iCount];
            if (pDelaySound == null)
            {
                ++iCount;
                continue;
            }

            if (pDelaySound.strName == strName)
            {
                m_lstDelaySound[iCount] = null;
                m_lstDelaySound.RemoveAt(iCount);
            }
            else
            {
                ++iCount;
            }
        }
    }

    /// <summary>
    /// True only for the exact AudioSource type, so subclass components are never registered.
    /// </summary>
    public bool IsAudioSourceType(AudioSource audiosource)
    {
        System.Type pType = audiosource.GetType();
        if (pType == typeof(AudioSource))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Callers test the result with Unity's implicit Object-to-bool conversion, which is false for
    /// null.
    /// </summary>
    public AudioSource GetAudioSource(string strKey)
    {
        if (SetAudioSource(strKey))
        {
            return m_pAudioSource;
        }

        return null;
    }

    /// <summary>
    /// Lookup order: fail on a missing root or empty key, reuse the cached source if its name
    /// matches, use a non-null registry entry, otherwise load "prefabs/sound/&lt;key&gt;", register
    /// it and put it under the root; a key mapped to null is removed before loading.
    /// </summary>
    private bool SetAudioSource(string strKey)
    {
        if (m_goSoundRoot == null) return false;
        if (string.IsNullOrEmpty(strKey)) return false;
        if (m_pAudioSource != null)
        {
            if (m_pAudioSource.name == strKey)
            {
                return true;
            }
        }

        // Cleared before the search, so a failed lookup leaves no cached source.
        m_pAudioSource = null;
        if (m_dicSound.ContainsKey(strKey))
        {
            if (m_dicSound[strKey] == null)
            {
                m_dicSound.Remove(strKey);
            }
            else
            {
                m_pAudioSource = m_dicSound[strKey];
                return true;
            }
        }

        GameObject go = (GameObject)Object.Instantiate(CAssetControl.Load<GameObject>(pUI.SbString("prefabs/sound/", strKey)));
        AudioSource source = (AudioSource)go.GetComponent(typeof(AudioSource));

        // Only the prefab's root object is checked for an AudioSource, so a prefab with sources
        // only in children fails here and its copy is destroyed.
        if (source == null)
        {
            Object.Destroy(go);
            return false;
        }

        source.name = strKey;
        m_dicSound.Add(strKey, source);
        m_pAudioSource = m_dicSound[strKey];
        source.transform.parent = m_goSoundRoot.transform;

        return true;
    }

    /// <summary>
    /// A key containing "bgm" in any case is muted by the BGM option; every other key is muted by
    /// the FX option.
    /// </summary>
    bool IsMute(string strKey)
    {
        COptionControl option = (COptionControl)CSingleton<CClient>.Instance.Control(EControlID.CI_OPTION_CONTROL);
        if (!option.GetBGMSoundOn() && strKey.ToLower().Contains("bgm")) // BGM일경우 && 끔
        {
            return true;
        }
        if (!option.GetFXSoundOn() && !strKey.ToLower().Contains("bgm")) // Effect일경우 && 끔
        {
            return true;
        }
        return false;
    }
    public bool IsPlaying(string strKey)
    {
        // An unresolved key gives false here and 0 in GetSoundLength.
        if (!GetAudioSource(strKey)) return false;
        return m_pAudioSource.isPlaying;
    }

    public float GetSoundLength(string strKey)
    {
        if (!GetAudioSource(strKey)) return 0.0f;
        return m_pAudioSource.clip.length;
    }

    /// <summary>
    /// 채팅 사운드를 쫑료합니다.
    /// </summary>
    public void StopBcast()
    {
        // Matches "bcast" and "bcomm" case-sensitively, unlike the lowercased "bgm" checks.
        foreach (var pair in m_dicSound)
        {
            var key = pair.Key;
            if (key.Contains("bcast") || key.Contains("bcomm"))
            {
                Stop(key);
            }
        }
    }

    /// <summary>
    /// 채팅 사운드가 나오고 있는지 체크 합니다.
    /// </summary>
    public bool IsBcastPlaying()
    {
        foreach (var pair in m_dicSound)
        {
            var key = pair.Key;
            if (key.Contains("bcast") || key.Contains("bcomm"))
            {
                if (IsPlaying(key))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The music key is recorded, and the previous music stopped, even when lookup or mute then
    /// stops this call; the object is activated because sources may be inactive in their prefab.
    /// </summary>
    public void Play(string strKey)
    {
        SaveLastBGM_fan(strKey);

        if (!GetAudioSource(strKey)) return;
        if (IsMute(strKey)) return;

        m_pAudioSource.gameObject.SetActive(true);
        m_pAudioSource.Play();
    }

    /// <summary>
    /// With bContinue true, a source that is already playing is left as is instead of restarting.
    /// </summary>
    public void Play(string strKey, bool bContinue)
    {
        if (!GetAudioSource(strKey)) return;

        if (bContinue)
        {
            if(m_pAudioSource.isPlaying)
            {
                return;
            }
        }

        Play(strKey);
    }

    public void PlayBGM(string strKey)
    {
        SaveLastBGM_fan(strKey);

        if (!GetAudioSource(strKey)) return;
        if (IsMute(strKey)) return;

        m_pAudioSource.gameObject.SetActive(true);
        m_pAudioSource.Play();
    }

    /// <summary>
    /// Any earlier music stops now, but the queued key gets its mute check only when Update fires
    /// it.
    /// </summary>
    public void Play(string strKey, float fDelay)
    {
        SaveLastBGM_fan(strKey);

        if (!GetAudioSource(strKey)) return;

        CDelaySound pDelaySound = new CDelaySound();
        pDelaySound.strName = strKey;
        pDelaySound.fStartTime = fDelay;
        pDelaySound.fStartTime += Time.time;
        m_lstDelaySound.Add(pDelaySound);
    }

    public void Pause(string strKey)
    {
        if (!GetAudioSource(strKey)) return;
        m_pAudioSource.Pause();
    }

    /// <summary>
    /// Clearing the cache makes the next call look the key up again.
    /// </summary>
    public void Stop(string strKey)
    {
        if (!GetAudioSource(strKey)) return;
        m_pAudioSource.Stop();
        m_pAudioSource = null;
    }

    public void StopLastBGM()
    {
        if (!GetAudioSource(m_strLastBGM)) return;
        m_pAudioSource.Stop();
        m_pAudioSource = null;
    }

    public void StopLastFan()
    {
        if (!GetAudioSource(m_strLastFan)) return;
        m_pAudioSource.Stop();
        m_pAudioSource = null;
    }

    /// <summary>
    /// Plays the clip over whatever the source is already playing, with no mute check.
    /// </summary>
    public void PlayOneShot(string strKey)
    {
        SaveLastBGM_fan(strKey);

        if (!GetAudioSource(strKey)) return;
        m_pAudioSource.PlayOneShot(m_pAudioSource.clip);
    }

    /// <summary>
    /// Checks the FX option directly instead of IsMute; the source does not have to be registered.
    /// </summary>
    public void PlayOneShot(AudioSource source)
    {
        COptionControl option = (COptionControl)CSingleton<CClient>.Instance.Control(EControlID.CI_OPTION_CONTROL);
        if (option.eFx == E_FX.FX_OFF) return;

        if (source == null) return;
        if (source.clip == null) return;

        source.PlayOneShot(source.clip);

    }

    public void PlayClipAtPoint(string strKey, Vector3 position)
    {
        SaveLastBGM_fan(strKey);

        if (!GetAudioSource(strKey)) return;
        // Unity plays the clip from a temporary object at the given position rather than from the
        // registered source.
        AudioSource.PlayClipAtPoint(m_pAudioSource.clip, position);
    }

    public void PlayClipAtPoint(string strKey, Vector3 position, float volume)
    {
        SaveLastBGM_fan(strKey);

        if (!GetAudioSource(strKey)) return;
        AudioSource.PlayClipAtPoint(m_pAudioSource.clip, position, volume);
    }

    public AudioSource GetPlayAudioSource()
    {
        return m_pAudioSource;
    }

    /// <summary>
    /// Only keys of three or more characters containing "bgm" count; e.g. "title_bgm" followed by
    /// "Lobby_BGM" stops "title_bgm", and playing the same key again stops it before it restarts.
    /// </summary>
    void SaveLastBGM_fan(string strKey)
    {
        if (string.IsNullOrEmpty(strKey)) return;
        if (strKey.Length < 3) return;

        if (strKey.ToLower().Contains("bgm"))
        {
            Stop(m_strLastBGM);
            m_strLastBGM = strKey;
        }
    }

    /// <summary>
    /// Mutes every registered source; the BGM and FX variants below choose sources by GameObject
    /// name.
    /// </summary>
    public void SoundMute(bool bValue)
    {
        foreach (var audio in m_dicSound.Values)
        {
            if (audio == null) continue;

            audio.mute = bValue;
        }
    }

    public void BGMVolume(float fValue)
    {
        foreach (var audio in m_dicSound.Values)
        {
            if (audio == null) continue;

            if (audio.name.ToLower().Contains("bgm"))
            {
                audio.volume = fValue;
            }
        }
    }

    public void BGMMute(bool bValue)
    {
        foreach (var audio in m_dicSound.Values)
        {
            if (audio == null) continue;

            if (audio.name.ToLower().Contains("bgm"))
            {
                audio.mute = bValue;
            }
        }
    }

    public void FXMute(bool bValue)
    {
        foreach (var audio in m_dicSound.Values)
        {
            if (audio == null) continue;

            if (!audio.name.ToLower().Contains("bgm"))
            {
                audio.mute = bValue;
            }
        }
    }

    public void FXVolume(float fValue)
    {
        foreach (var audio in m_dicSound.Values)
        {
            if (audio == null) continue;

            if (!audio.name.ToLower().Contains("bgm"))
            {
                audio.volume = fValue;
            }
        }
    }

    /// <summary>
    /// 경기 배경음을 업데이트해준다.
    /// </summary>
    public void UpdateGameBGM()
    {
        // A new random track starts only when no entry of the list plays; Random.Range with int
        // bounds excludes the upper one, so a list of 3 yields indices 0 to 2.
        bool bPlaySound = false;
        for (int i = 0; i < CDefine.strListGameBGM.Length; ++i)
        {
            // IsPlaying may load and register a missing prefab, so this check can create sources.
            if (IsPlaying(CDefine.strListGameBGM[i]))
            {
                bPlaySound = true;
                break;
            }
        }

        if (!bPlaySound)
        {
            m_strGameBGM = CDefine.strListGameBGM[Random.Range(0, CDefine.strListGameBGM.Length)];
            PlayBGM(m_strGameBGM);
        }
    }

    public void UpdateShowBGM()
    {
        bool bPlaySound = false;
        for (int i = 0; i < CDefine.strListShowBGM.Length; ++i)
        {
            if (IsPlaying(CDefine.strListShowBGM[i]))
            {
                bPlaySound = true;
                break;
            }
        }

        if (!bPlaySound)
        {
            m_strShowBGM = CDefine.strListShowBGM[Random.Range(0, CDefine.strListShowBGM.Length)];
            PlayBGM(m_strShowBGM);
        }
    }
    
    /// <summary>
    /// 경기배경음중 결과 배경음.. 업데이트해준다.
    /// </summary>
    public void UpdateResultBGM()
    {
        // Result music always uses the first list entry, and an empty list is skipped.
        if (CDefine.strListResultBGM.Length <= 0)
        {
            return;
        }

        if (IsPlaying(CDefine.strListResultBGM[0]))
        {
            return;
        }

        PlayBGM(CDefine.strListResultBGM[0]);
    }
    /// <summary>
    /// 타이틀 배경음을 업데이트해준다.
    /// </summary>
    public void UpdateTitleBGM()
    {
        bool bPlaySound = false;
        for (int i = 0; i < CDefine.strListTitleBGM.Length; ++i)
        {
            if (IsPlaying(CDefine.strListTitleBGM[i]))
            {
                bPlaySound = true;
                break;
            }
        }

        if (!bPlaySound)
        {
            m_strTitleBGM = CDefine.strListTitleBGM[Random.Range(0, CDefine.strListTitleBGM.Length)];
            PlayBGM(m_strTitleBGM);
        }
    }

    /// <summary>
    /// 메인의 배경음을 업데이트해준다.
    /// </summary>
    public void UpdateMainBGM()
    {
        bool bPlaySound = false;
        for (int i = 0; i < CDefine.strListMainBGM.Length; ++i)
        {
            if (IsPlaying(CDefine.strListMainBGM[i]))
            {
                bPlaySound = true;
                break;
            }
        }

        if (!bPlaySound)
        {
            m_strMainBGM = CDefine.strListMainBGM[Random.Range(0, CDefine.strListMainBGM.Length)];
            PlayBGM(m_strMainBGM);
        }
    }
    public void UpdateLobbyBGM()
    {
        bool bPlaySound = false;
        for (int i = 0; i < CDefine.strListLobbyBGM.Length; ++i)
        {
            if (IsPlaying(CDefine.strListLobbyBGM[i]))
            {
                bPlaySound = true;
                break;
            }
        }

        if (!bPlaySound)
        {
            m_strLobbyBGM = CDefine.strListLobbyBGM[Random.Range(0, CDefine.strListLobbyBGM.Length)];
            PlayBGM(m_strLobbyBGM);
        }
    }

    /// <summary>
    /// 응원가를 중지 시킨다.
    /// </summary>
    public void StopCheerAll()
    {
        foreach (var audio in m_dicSound.Values)
        {
            // This matches uppercase "BGM" in object names only, case-sensitively.
            if (audio.name.Contains("BGM"))
            {
                audio.Stop();
            }
        }
    }

    public stSoundTable GetSoundTable(int iAnimIndex)
    {
        if (!m_dicSoundTable.ContainsKey(iAnimIndex))
        {
            return new stSoundTable();
        }
        return m_dicSoundTable[iAnimIndex];
    }

    /// <summary>
    /// Loads a fresh copy and returns its active sources keyed by name, without registering them or
    /// putting them under the root; names that repeat make Add throw.
    /// </summary>
    public Dictionary<string, AudioSource> loadAudioSource(string name)
    {
        Dictionary<string, AudioSource> sourceDic = new Dictionary<string, AudioSource>();

        GameObject go = (GameObject)Object.Instantiate(CAssetControl.Load<GameObject>(pUI.SbString("prefabs/sound/", name)));
        if (go == null) return sourceDic;

        AudioSource[] sources = go.GetComponentsInChildren<AudioSource>();
        if (sources.Length <= 0) return sourceDic;

        for (int i = 0; i < sources.Length; i++)
        {
            sourceDic.Add(sources[i].name, sources[i]);
        }

        return sourceDic;
    }

    /// <summary>
    /// Setting this replaces the queue that Update and Delete walk.
    /// </summary>
    public List<CDelaySound> lstDelaySound
    {
        set { m_lstDelaySound = value; }
        get { return m_lstDelaySound; }
    }

    public string strTitleBGM
    {
        set { m_strTitleBGM = value; }
        get { return m_strTitleBGM; }
    }

    public string strGameBGM
    {
        set { m_strGameBGM = value; }
        get { return m_strGameBGM; }
    }

    public string[] strCurrentListMainBGM
    {
        set { m_strCurrentListMainBGM = value; }
        get { return m_strCurrentListMainBGM; }
    }

    public string strGamePlayBGM
    {
        set { m_strGamePlayBGM = value; }
        get { return m_strGamePlayBGM; }
    }

    public string strActionBGM
    {
        set { m_strActionBGM = value; }
        get { return m_strActionBGM; }

    }
}
