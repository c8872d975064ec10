/*
 * Downloads a server status XML and a manifest bundle named "Android" from a remote base URI into
 * the persistent data folder. It compares the new manifest's hashes with the manifest saved from
 * the previous run to build a patch list, then downloads those bundles one at a time. After
 * patching, bundles are loaded from disk by name. Each load registers asset keys that map a short
 * name to the owning bundle and the full asset path, so Load, LoadAtlas and LoadStream can find
 * assets by short name. The expected order is Confirm, Init, DownloadProcess, BundleLoadProcess,
 * and SettingBundle before any scene switch. All state is static and shared, and downloads run one
 * at a time behind m_bDownload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using UnityEngine;
using UnityEngine.Networking;


/// <summary>
/// 어셋번들 컨트롤
/// 모든 리소스는 어셋번들로 서빙한다.
/// 리소스 액세스는 어셋번들의 키는 파일명이다.
/// </summary>
public static class CAssetControl
{
    // 서버 상태
    private static CServerStatus m_status = new CServerStatus();

    // 디렉토리 생성 구분 유형
    private enum state_directory
    { 
        maked = 0, 
        failed = 1, 
        create = 2 
    }

    // 패치 진행 상황.
    public enum state_patch
    {
        /// <summary>
        /// Init sets waiting_info. UpdatePatchInfo then sets ready_patch when any bundle needs
        /// downloading, or complete_patch when none does. DownloadPatch sets process_patch and
        /// later complete_patch, and DownloadBundle sets error_patch once its retries run out.
        /// </summary>
        none = 0,
        waiting_info = 1,
        ready_patch = 2,
        process_patch = 3,
        complete_patch = 4,
        error_patch = 5
    }

    // 디렉토리 경로
    private static readonly string path_bundle = Application.persistentDataPath + '/';

    // 원격지 경로
    private static readonly string path_uri = Environment.GetEnvironmentVariable("GAME_CDN_URI") ?? "http://cdn.example/assetbundle/gfa_a187/";

    // 번들 목록 
    private static List<string> bundle_list = new List<string>();

    // 패치대상 번들 목록
    private static List<string> patch_update = new List<string>();

    // 패치 번들명 체크
    private static Dictionary<string, Hash128> patched_info = new Dictionary<string, Hash128>();

    // 씬에 종속된 번들명 체크용
    private static List<string> preload_list = new List<string>();

    // 통스트리밍 데이타
    private static Dictionary<string, byte[]> m_streaming = new Dictionary<string, byte[]>();

    // 원격 요청 유지
    private static UnityWebRequest m_Request = new UnityWebRequest();

    /// 원격지 다운로드 상태 ///

    // 다운로드 중이면 true (IsRunning)
    private static bool m_bDownload = false;

    // 패치 진행 상태 체크
    private static state_patch m_patch_state = state_patch.none;

    // 재시도 횟수
    private static byte m_retry = 0;

    // 완료된 파일 갯수
    private static int m_countfile = 0;

    // 로딩 중인 파일 명
    private static string m_filename = string.Empty;

    // 마지막 로드된 씬 번들명
    private static string m_loaded_scene = string.Empty;

    // 번들명과 씬 로딩 시
    // 추가 로드 해야하는 목록 수집
    private static Dictionary<string, CAssetControl.bundle_info> bundle_keys = new Dictionary<string, CAssetControl.bundle_info>();

    // 패치용
    private static Dictionary<string, AssetBundle> bundle_file = new Dictionary<string, AssetBundle>();

    // 번들명 + 의존성 파일목록 (만들 때 체크 필요)
    private static Dictionary<string, List<string>> m_dependencies = new Dictionary<string, List<string>>();

    // 씬로드 할 때 같이 로드 해야하는 번들명 컨테이너
    private static Dictionary<string, List<Bundles>> m_dicBundle = new Dictionary<string, List<Bundles>>();

    // 예외 스레드 처리용
    private static object obj_lock = new object();

    /// <summary>
    /// 스트링 빌더
    /// </summary>
    private static StringBuilder sb = new StringBuilder();

    /// <summary>
    /// 키값을 관리하는 번들정보 객체
    /// </summary>
    private struct bundle_info
    {
        /// <summary>
        /// 등록 요청 된 어셋번들명
        /// </summary>
        public string assetname;

        /// <summary>
        /// 리소스 관리 키값
        /// 로딩을 요청하는 명칭은 파일 명
        /// </summary>
        public string bundlekey;

        /// <summary>
        /// As filled by LoadBundleObject and LoadBundleAtlas, assetname holds the bundle file name,
        /// not an asset name, and bundlekey holds the full asset path inside that bundle.
        /// </summary>
        public bundle_info(string _assetname, string _bundlekey)
        {
            assetname = _assetname;
            bundlekey = _bundlekey;
        }
    };

    /// <summary>
    /// 어셋번들 클리어
    /// </summary>
    public static void clear_resource()
    {
    }

    /// <summary>
    /// 번들 설정 파일 만들기
    /// </summary>
    /// <param name="mono"></param>
    /// 
    public static void Confirm(MonoBehaviour mono, Action handle_init = null)
    {
        // 패치정보 파일 다운로드
        mono.StartCoroutine(DownloadBundle(mono, "state.xml", (file) =>
        {
            // The callback also runs after DownloadBundle has given up. In that case a status file
            // saved by an earlier run may still exist and is parsed instead.
            string strPath = SbString(path_bundle, file);

            if (File.Exists(strPath))
            {
                XmlDocument doc = new XmlDocument();
                // Clearing the resolver stops external DTDs and entities from being fetched while
                // the file loads.
                doc.XmlResolver = null;
                doc.Load(strPath);

                XmlElement root = doc.DocumentElement;
                XmlNodeList list = root.ChildNodes;

                // 하위 노드
                if (list.Count > 0)
                {
                    // Only the first child element's attributes are read. For example, an element
                    // with version="1.2.3" fills m_status.version with "1.2.3".
                    XmlAttributeCollection att = list[0].Attributes;

                    foreach (XmlAttribute att_i in att)
                    {
                        // Empty values are skipped, so m_status keeps whatever it held before for
                        // that field.
                        if (string.IsNullOrEmpty(att_i.Value))
                        {
                            continue;
                        }

                        switch (att_i.Name)
                        {
                            case "version":
                                {
                                    m_status.version = att_i.Value;
                                }
                                break;

                            case "stime":
                                {
                                    m_status.stime = att_i.Value;
                                }
                                break;

                            case "etime":
                                {
                                    m_status.etime = att_i.Value;
                                }
                                break;
                        }

                    }
                }

                doc.RemoveAll();
                doc = null;
            }

            // Called whether or not the file existed or parsed, so m_status may still hold older
            // or unset values.
            if (handle_init != null)
            {
                handle_init();
            }
        }));
    }

    /// <summary>
    /// 최초에 어셋번들 초기화 함수
    /// </summary>
    public static void Init(MonoBehaviour mono, Action handle_init = null)
    {
        // The lists are reset first because UpdatePatchInfo adds to them with Add, which would
        // throw on keys left over from an earlier run.
        m_patch_state = state_patch.none;

        patch_update.Clear();
        patched_info.Clear();
        m_dependencies.Clear();

        clear_resource();

        // If the folder cannot be created, the state stays none and handle_init is never called.
        if (!CheckMakeDirectory())
        {
            return;
        }

        m_patch_state = state_patch.waiting_info;

        // ANDROID 버전 확인이 필수
        AssetBundle bundle = null;
        // The manifest bundle still on disk from the last run describes the bundles already
        // downloaded. Its hashes are saved in patched_info before the download below overwrites
        // that file.
        if (LoadBundle("Android", out bundle))
        {
            AssetBundleManifest ant = bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            if (ant != null)
            {
                string[] bundles = ant.GetAllAssetBundles();
                for (int i = 0; i < bundles.Length; i++)
                {
                    patched_info.Add(bundles[i], ant.GetAssetBundleHash(bundles[i]));
                }
            }

            // Only the hashes are kept; the old manifest bundle and its objects are unloaded right
            // away.
            bundle.Unload(true);
        }

        // The new manifest is written over the old file, and UpdatePatchInfo then compares it with
        // patched_info.
        mono.StartCoroutine(DownloadBundle(mono, "Android", (file) =>
        {
            UpdatePatchInfo();

            if (handle_init != null)
            {
                handle_init();
            }
        }));
    }

    /// <summary>
    /// 원격지 패치
    /// </summary>
    /// <param name="mono"></param>
    public static void DownloadProcess(MonoBehaviour mono, Action handle_process = null)
    {
        // Does nothing unless the state is ready_patch, and in that case handle_process is never
        // called.
        mono.StartCoroutine(DownloadPatch(mono, handle_process));
    }

    /// <summary>
    /// 패치 직후 스트림 로드 처리 로드
    /// </summary>
    public static void BundleLoadProcess()
    {
        // Stream data is only loaded once every patched bundle is on disk.
        if (m_patch_state != state_patch.complete_patch)
        {
            return;
        }

        LoadBundleStream("streaming");
    }

    /// <summary>
    /// 게임 로직 같은 데이타를 로드 할 때 사용
    /// 로컬 액세스는 로컬 로드 라는 함수를 이용해야한다.
    /// </summary>
    /// <typeparam name="T">파일의 형식</typeparam>
    /// <param name="file">확장자를 제외한 파일이름</param>
    /// <returns>형식+파일에 해당하는 데이터 또는 null</returns>
    public static T Load<T>(string file)
    {
        // Tries the registered bundle keys first, then Resources with the same name as its path.
        // Keys are built from GetAllAssetNames, which returns lowercase paths, so a mixed-case
        // name misses the bundle and goes straight to Resources.
        Type type = typeof(T);
        UnityEngine.Object result = null;

        if (!LoadObject(file, out result))
        {
            result = Resources.Load(file, type);
        }

        if (result == null)
        {
            return default(T);
        }

        // The cast throws if the loaded object is not a T. This matters most on the bundle path,
        // which loads as UnityEngine.Object without filtering by type.
        return (T)(object)result;
    }

    /// <summary>
    /// Reads only from Resources and never looks at bundles.
    /// </summary>
    public static T Local<T>(string file)
    {
        Type type = typeof(T);
        UnityEngine.Object result = Resources.Load(file, type);

        if (result == null)
        {
            return default(T);
        }

        return (T)(object)result;
    }

    /// <summary>
    /// 오쏘닷넷 에셋 요청은 따로 처리
    /// </summary>
    /// <param name="file">로드 할 atlas 프리팹</param>
    /// <returns></returns>
    public static UIAtlas LoadAtlas(string file)
    {
        UIAtlas result = null;

        // Atlas keys are the prefab's file name without folders. The fallback path adds "atlas/",
        // so "main" is looked up as "atlas/main".
        if (!LoadAtlas(file, out result))
        {
            string path = SbString("atlas/", file);
            object ob = Resources.Load(path, typeof(UIAtlas));
            result = (UIAtlas)ob;
        }

        return result;
    }

    /// <summary>
    /// 스트리밍 데이타 획득
    /// </summary>
    /// <param name="file">파일명</param>
    /// <returns></returns>
    public static byte[] LoadStream(string file)
    {
        // Returns null until LoadBundleStream has filled m_streaming. Keys keep their file
        // extension, for example "table.bytes".
        if (!m_streaming.ContainsKey(file))
        {
            return null;
        }

        return m_streaming[file];
    }

    public static void EditorMaterial()
    {
    }

    /// <summary>
    /// Each shader on the object's materials is swapped for the shader that Shader.Find returns
    /// under the same name. Materials whose shader is missing, or whose name cannot be found, are
    /// left as they are.
    /// </summary>
    public static void RefreshShader(GameObject go)
    {
        Renderer[] ra = go.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < ra.Length; ++i)
        {
            Material[] ma = ra[i].sharedMaterials;
            for (int j = 0; j < ma.Length; ++j)
            {
                if (ma[j] == null)
                {
                    continue;
                }

                if (ma[j].shader == null)
                {
                    continue;
                }

                string strShaderName = ma[j].shader.name;
                Shader s = Shader.Find(strShaderName);

                if (s == null)
                {
                    continue;
                }

                // The array is a copy, but its elements refer to the materials themselves. The
                // change therefore affects every renderer that shares the material.
                ra[i].sharedMaterials[j].shader = s;
            }
        }
    }

    /// <summary>
    /// 원격지 패치 진행 함수
    /// </summary>
    /// <param name="mono"></param>
    /// <returns></returns>
    private static IEnumerator DownloadPatch(MonoBehaviour mono, Action handle_process = null)
    {
        if (m_patch_state != state_patch.ready_patch)
        {
            yield break;
        }

        // UpdatePatchInfo only sets ready_patch when the list is non-empty, so this guards against
        // direct misuse.
        if (patch_update.Count == 0)
        {
            yield break;
        }

        m_patch_state = state_patch.process_patch;
        m_countfile = 0;

        // Each yield return waits for that file's coroutine to finish, so files download strictly
        // in list order.
        for (int i = 0; i < patch_update.Count; i++)
        {
            yield return mono.StartCoroutine(DownloadBundle(mono, patch_update[i], (file) =>
            {
                // A file that failed every retry is not counted done; the error state is reported.
                if (m_patch_state == state_patch.error_patch)
                {
                    if (handle_process != null)
                    {
                        handle_process();
                    }
                    return;
                }

                // Only successful files are counted. With 3 files, the third success brings
                // m_countfile to 3, which sets complete_patch and fires handle_process once.
                m_countfile++;

                if (m_countfile >= patch_update.Count)
                {
                    m_patch_state = state_patch.complete_patch;

                    if (handle_process != null)
                    {
                        handle_process();
                    }
                }
            }));
        }
    }

    /// <summary>
    /// Runs after the new manifest has been downloaded. If it cannot be loaded, the state stays
    /// waiting_info.
    /// </summary>
    private static void UpdatePatchInfo()
    {
        AssetBundle bundle = null;
        if (!LoadBundle("Android", out bundle))
        {
            return;
        }

        // ANDROID 버전 확인이 필수
        AssetBundleManifest ant = bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
        if (ant == null)
        {
            return;
        }

        string[] bundles = ant.GetAllAssetBundles();
        // bundle_list holds every bundle in the current manifest, and BundleScene and
        // LoadObjectDependAll reject any name not in it.
        bundle_list = bundles.ToList();

        // A bundle is queued when it is new to the manifest, when its hash changed, or when its
        // hash matches but the file is missing on disk.
        for (int i = 0; i < bundles.Length; i++)
        {
            // 미리 받아놓은 매니페스트 누락
            if (!patched_info.ContainsKey(bundles[i]))
            {
                patch_update.Add(bundles[i]);
            }
            // 매니페스트 변경 된 파일
            else if (!(ant.GetAssetBundleHash(bundles[i])).Equals(patched_info[bundles[i]]))
            {
                patch_update.Add(bundles[i]);
            }
            else
            {
                // 해시는 변하지 않았지만 파일이 존재하지 않을 때
                string path = CAssetControl.SbString(CAssetControl.path_bundle, bundles[i]);
                if (!File.Exists(path))
                {
                    patch_update.Add(bundles[i]);
                }
            }

            // 의존성 파일 수집
            m_dependencies.Add(bundles[i], ant.GetAllDependencies(bundles[i]).ToList());
        }

        bundle.Unload(true);

        // With nothing to patch, the state goes straight to complete_patch and DownloadProcess
        // does nothing.
        if (patch_update.Count > 0)
        {
            m_patch_state = state_patch.ready_patch;
        }
        else
        {
            m_patch_state = state_patch.complete_patch;
        }
    }

    /// <summary>
    /// 원격지 번들 다운로드 코루틴
    /// </summary>
    /// <param name="mono"></param>
    /// <param name="file"></param>
    /// <returns></returns>
    private static IEnumerator DownloadBundle(MonoBehaviour mono, string file, Action<string> onFinish = null)
    {
        // m_Request is a single shared request, so a caller arriving mid-download polls every 0.1
        // s until the flag clears.
        while (bDownload)
        {
            yield return new WaitForSeconds(0.1f);
        }

        m_bDownload = true;

        // 파일명
        if (m_filename == file)
        {
            // m_retry counts repeated requests for the same name and is reset only on success. A
            // fresh file fails at 0, then retries at 1, 2 and 3; the failure at 3 ends it, for
            // four attempts in all.
            m_retry++;
        }

        m_filename = file;
        // The previous request is disposed before it is replaced, which needs the field to be
        // non-null from its first use.
        m_Request.Dispose();
        m_Request = UnityWebRequest.Get(SbString(path_uri, file));

        yield return m_Request.SendWebRequest();
        yield return m_Request;

        // An HTTP error or an empty body counts as a failure.
        if (m_Request.isHttpError || m_Request.downloadedBytes == 0)
        {
            // The flag is cleared before retrying, or the retry's own wait loop would block
            // forever.
            m_bDownload = false;

            if (m_retry < 3)
            {
                yield return mono.StartCoroutine(DownloadBundle(mono, file, onFinish));
            }
            else
            {
                // After the last failure, onFinish still runs with the file name, and callers
                // detect the failure through ePatchState.
                m_patch_state = state_patch.error_patch;
                if (onFinish != null)
                {
                    onFinish(file);
                }
            }

            yield break;
        }

        // FileMode.Create truncates any existing copy, so a bundle on disk is replaced only after
        // a download succeeds.
        using (FileStream fs = new FileStream(SbString(path_bundle, file), FileMode.Create))
        {
            fs.Write(m_Request.downloadHandler.data, 0, (int)m_Request.downloadedBytes);
            fs.Close();
        }

        m_bDownload = false;
        m_retry = 0;

        if (onFinish != null)
        {
            onFinish(file);
        }
    }

    /// <summary>
    /// 번들파일 로드
    /// </summary>
    /// <param name="file">번들명</param>
    /// <returns>참</returns>
    private static bool LoadBundle(string file)
    {
        // The bundle is cached in bundle_file, replacing any older entry. If Unity refuses to load
        // the same bundle a second time and returns null, this returns false and leaves the cached
        // entry untouched.
        string path = SbString(path_bundle, file);
        if (!File.Exists(path))
        {
            return false;
        }

        bool bLoad = false;

        lock (obj_lock)
        {
            AssetBundle bundle = AssetBundle.LoadFromFile(path);
            if (bundle != null)
            {
                if (!bundle_file.ContainsKey(file))
                {
                    bundle_file.Add(file, bundle);
                }
                else
                {
                    bundle_file[file] = bundle;
                }

                bLoad = true;
            }
        }

        return bLoad;
    }

    /// <summary>
    /// 번들 로드용
    /// </summary>
    /// <param name="file"></param>
    /// <param name="bundle"></param>
    /// <returns></returns>
    private static bool LoadBundle(string file, out AssetBundle bundle)
    {
        // Not cached in bundle_file, so the caller owns the bundle and must unload it, as Init and
        // UpdatePatchInfo do.
        bundle = null;

        string path = SbString(path_bundle, file);
        if (!File.Exists(path))
        {
            return false;
        }

        bool bLoad = false;

        lock(obj_lock)
        {
            bundle = AssetBundle.LoadFromFile(path);
            bLoad = bundle != null;
        }

        return bLoad;
    }

    /// <summary>
    /// 씬 로드
    /// </summary>
    /// <param name="bundlename"></param>
    /// <returns></returns>
    public static bool BundleScene(string bundlename)
    {
        // Only bundles in the current manifest are accepted.
        if (!bundle_list.Exists((x) => { return x == bundlename; }))
        {
            return false;
        }

        if (!LoadBundle(bundlename))
        {
            return false;
        }

        // Only scene bundles are accepted here. The scene itself is not loaded; this method only
        // prepares its bundle and dependencies.
        if (!bundle_file[bundlename].isStreamedSceneAssetBundle)
        {
            return false;
        }

        // 마지막으로 로드한 씬은 팝 호출일 경우 마지막 이전씬을 설정
        if (m_loaded_scene == bundlename)
        {
            // Reloading the same scene means the previous scene, taken from CGlobalUI, is the one
            // to unload.
            m_loaded_scene = CSingleton<CGlobalUI>.Instance.strPrevScene;
        }

        // Unloads the outgoing scene and its dependencies, except bundles listed for "global" in
        // preload_list.
        if (CheckLoadBundle(m_loaded_scene))
        {
            // 프리로드 3종 세트는 제거하면 안됨.
            UnloadScene(m_loaded_scene);
        }

        // 종속 파일 추가 로드가 필요 할 때
        if (m_dependencies.ContainsKey(bundlename))
        {
            // Dependencies are skipped if preloaded or already loaded. Names containing "atlas_"
            // are keyed by prefab file name through LoadBundleAtlas, and all others by path
            // through LoadBundleObject.
            for (int i = 0; i < m_dependencies[bundlename].Count; ++i)
            {
                if (preload_list.Exists((x) => { return x == m_dependencies[bundlename][i]; }))
                {
                    // 시작루틴은 로드되었음
                    continue;
                }

                // 이미 로드 되어있는 팝업은 처리 하지 않음
                if (CheckLoadBundle(m_dependencies[bundlename][i]))
                {
                    continue;
                }

                // 타입별로 다른 로드
                if (m_dependencies[bundlename][i].Contains("atlas_"))
                {
                    LoadBundleAtlas(m_dependencies[bundlename][i]);
                }
                else
                {
                    LoadBundleObject(m_dependencies[bundlename][i]);
                }
            }
        }

        // Recorded so the next scene switch, or UnloadScene, knows what to release.
        m_loaded_scene = bundlename;

        return true;
    }

    public static void LoadObjectDependAll(string bundlename)
    {
        if (!bundle_list.Exists((x) => { return x == bundlename; }))
        {
            Debug.Log(bundlename + ", 1");
            return;
        }

        // 이미 로드 되어있는 팝업은 처리 하지 않음
        if (!CheckLoadBundle(bundlename))
        {
            // Loads the bundle itself, then its dependencies with the same skip rules as
            // BundleScene.
            LoadBundleObject(bundlename);
        }

        // 종속 파일 추가 로드가 필요 할 때
        if (m_dependencies.ContainsKey(bundlename))
        {
            for (int i = 0; i < m_dependencies[bundlename].Count; ++i)
            {
                if (preload_list.Exists((x) => { return x == m_dependencies[bundlename][i]; }))
                {
                    // 시작루틴은 로드되었음
                    continue;
                }

                // 이미 로드 되어있는 팝업은 처리 하지 않음
                if (CheckLoadBundle(m_dependencies[bundlename][i]))
                {
                    continue;
                }

                // 타입별로 다른 로드
                if (m_dependencies[bundlename][i].Contains("atlas_"))
                {
                    LoadBundleAtlas(m_dependencies[bundlename][i]);
                }
                else
                {
                    LoadBundleObject(m_dependencies[bundlename][i]);
                }
            }
        }
    }

    /// <summary>
    /// Mirrors LoadObjectDependAll: bundles in preload_list and bundles not loaded are left alone.
    /// </summary>
    public static void UnloadDependAll(string bundlename)
    {
        // 이미 로드 되어있는 팝업은 처리 하지 않음
        if (CheckLoadBundle(bundlename))
        {
            UnloadBundle(bundlename);
        }

        // 종속 파일 추가 로드가 필요 할 때
        if (m_dependencies.ContainsKey(bundlename))
        {
            for (int i = 0; i < m_dependencies[bundlename].Count; ++i)
            {
                if (preload_list.Exists((x) => { return x == m_dependencies[bundlename][i]; }))
                {
                    // 시작루틴은 로드되었음
                    continue;
                }

                // 이미 로드 되어있는 팝업은 처리 하지 않음
                if (!CheckLoadBundle(m_dependencies[bundlename][i]))
                {
                    continue;
                }

                UnloadBundle(m_dependencies[bundlename][i]);
            }
        }
    }

    /// <summary>
    /// 씬 마지막 로드된 씬 로드 해제
    /// </summary>
    public static void UnloadScene()
    {
        // m_dicBundle is matched with the lowercased scene name, so scene keys in the table must
        // be lowercase. m_loaded_scene is not cleared.
        UnloadScene(m_loaded_scene);
        UnloadCustomBundle(m_loaded_scene.ToLower());
    }

    /// <summary>
    /// 씬 언로드
    /// </summary>
    /// <param name="bundlename"></param>
    private static void UnloadScene(string bundlename)
    {
        // Dependencies go first and the scene bundle last. UnloadBundle ignores names that are not
        // loaded.
        if (m_dependencies.ContainsKey(bundlename))
        {
            for (int i = 0; i < m_dependencies[bundlename].Count; ++i)
            {
                if (preload_list.Exists((x) => { return x == m_dependencies[bundlename][i]; }))
                {
                    // 시작루틴은 해제하지 않음.
                    continue;
                }

                UnloadBundle(m_dependencies[bundlename][i]);
            }
        }

        UnloadBundle(bundlename);
    }

    /// <summary>
    /// 캐럿팝업용 UI 는 따로 프리팹으로 할당하기 때문에 번들에서만 관리를 직접 해주어야한다.
    /// 어셋번들에서는 프리팹 키를 구분할 수 없기 때문에 이 과정에서 키값을 설정해주어야한다.
    /// </summary>
    /// <param name="bundlename"></param>
    public static void LoadBundleObject(string bundlename)
    {
        if (!LoadBundle(bundlename))
        {
            return;
        }

        string[] names = bundle_file[bundlename].GetAllAssetNames();
        string path0 = "assets/resources/";

        for (int i = 0; i < names.Length; i++)
        {
            // For example, "assets/resources/ui/popup_a.prefab" becomes "ui/popup_a", the same
            // path Load<T> would pass to Resources.
            string filename = names[i].Replace(path0, string.Empty).Replace(".prefab", string.Empty);

            // The first bundle to register a key keeps it. Keys stay after their bundle is
            // unloaded, and LoadObject then fails its bundle_file check, so Load<T> falls back to
            // Resources.
            if (!bundle_keys.ContainsKey(filename))
            {
                bundle_keys.Add(filename, new bundle_info(bundlename, names[i]));
            }
        }
    }

    /// <summary>
    /// 아틀라스로드
    /// </summary>
    /// <param name="bundlename"></param>
    public static void LoadBundleAtlas(string bundlename)
    {
        // Returns early if the atlas bundle is already in memory, so a second load attempt is
        // avoided.
        if (CheckLoadBundle(bundlename))
        {
            return;
        }

        if (!LoadBundle(bundlename))
        {
            return;
        }

        string[] names = bundle_file[bundlename].GetAllAssetNames();

        for (int i = 0; i < names.Length; i++)
        {
            if (!names[i].Contains(".prefab"))
            {
                continue;
            }

            string[] path1 = names[i].Split('/');
            if (path1.Length == 0)
            {
                continue;
            }

            // For example, a prefab at ".../ui/main_atlas.prefab" is keyed as "main_atlas".
            string filename = path1[path1.Length - 1].Replace(".prefab", string.Empty);

            if (!bundle_keys.ContainsKey(filename))
            {
                bundle_keys.Add(filename, new bundle_info(bundlename, names[i]));
            }
        }
    }

    /// <summary>
    /// 스트림 데이타 로드
    /// </summary>
    /// <returns></returns>
    public static void LoadBundleStream(string bundlename)
    {
        if (!LoadBundle(bundlename))
        {
            return;
        }

        string[] names = bundle_file[bundlename].GetAllAssetNames();

        string path0 = "assets/resources/";

        for (int i = 0; i < names.Length; i++)
        {
            // Strips "assets/resources/streaming/" and keeps the extension.
            string filename = names[i].Replace(SbString(path0, "streaming/"), string.Empty);

            // Existing keys are never replaced, so stale data stays until UnloadStream clears
            // everything.
            if (m_streaming.ContainsKey(filename))
            {
                continue;
            }

            // 어셋 번들의 스트림 데이타를 키별로 생성
            TextAsset stream = bundle_file[bundlename].LoadAsset<TextAsset>(names[i]);

            if (stream == null)
            {
                continue;
            }

            // The bytes are stored in m_streaming, and the bundle itself stays loaded until
            // UnloadStream.
            m_streaming.Add(filename, stream.bytes);
        }
    }

    /// <summary>
    /// 데이타 제거
    /// </summary>
    public static void UnloadStream(string bundlename)
    {
        // Every stream entry is cleared, whichever bundle name is passed.
        m_streaming.Clear();

        UnloadBundle(bundlename);
    }

    /// <summary>
    /// 어셋번들 파일레퍼런스를 해제
    /// </summary>
    /// <param name="bundlename"></param>
    public static void UnloadBundle(string bundlename)
    {
        if (!bundle_file.ContainsKey(bundlename))
        {
            return;
        }

        if (bundle_file[bundlename] == null)
        {
            return;
        }

        // Unload(true) also destroys every object loaded from this bundle, so instances obtained
        // through Load or LoadAtlas become invalid.
        bundle_file[bundlename].Unload(true);
        bundle_file[bundlename] = null;

        bundle_file.Remove(bundlename);
    }

    /// <summary>
    /// 씬에 종속적인 번들 리스트 로드
    /// </summary>
    /// <param name="bundlename"></param>
    public static void LoadCustomBundle(string bundlename)
    {
        if (!m_dicBundle.ContainsKey(bundlename))
        {
            return;
        }

        // The dispatch compares the entry's int Type with GameData.BUNDLE values; any other type
        // is ignored.
        for (int i = 0; i < m_dicBundle[bundlename].Count; i++)
        {
            switch (m_dicBundle[bundlename][i].Type)
            {
                case (int)GameData.BUNDLE.COMMON:
                    {
                        LoadBundleObject(m_dicBundle[bundlename][i].Bundle);
                    }
                    break;

                case (int)GameData.BUNDLE.ATLAS:
                    {
                        LoadBundleAtlas(m_dicBundle[bundlename][i].Bundle);
                    }
                    break;
                case (int)GameData.BUNDLE.DEPEND:
                    {
                        LoadObjectDependAll(m_dicBundle[bundlename][i].Bundle);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// 씬에 종속적인 번들 리스트 언로드
    /// </summary>
    /// <param name="bundlename"></param>
    private static void UnloadCustomBundle(string bundlename)
    {
        if (!m_dicBundle.ContainsKey(bundlename))
        {
            return;
        }

        for (int i = 0; i < m_dicBundle[bundlename].Count; i++)
        {
            // DEPEND entries are unloaded together with their dependencies, and every other type
            // as a single bundle.
            if (m_dicBundle[bundlename][i].Type == (int)GameData.BUNDLE.DEPEND)
            {
                UnloadDependAll(m_dicBundle[bundlename][i].Bundle);
            }
            else
            {
                UnloadBundle(m_dicBundle[bundlename][i].Bundle);
            }
        }
    }

    /// <summary>
    /// load asset common
    /// </summary>
    /// <param name="file"></param>
    /// <param name="atlas"></param>
    /// <returns></returns>
    private static bool LoadAtlas(string file, out UIAtlas atlas)
    {
        atlas = null;

        // 만들어져있지 않음. 즉 만들지 않는다.
        if (!bundle_keys.ContainsKey(file))
        {
            return false;
        }

        string assetname = bundle_keys[file].assetname;
        string bundlekey = bundle_keys[file].bundlekey;

        if (!bundle_file.ContainsKey(assetname))
        {
            return false;
        }

        if (bundle_file[assetname] == null)
        {
            return false;
        }

        GameObject assetObject = bundle_file[assetname].LoadAsset<GameObject>(bundlekey);
        if (assetObject == null)
        {
            return false;
        }

        atlas = (UIAtlas)assetObject.GetComponent(typeof(UIAtlas));
        if (atlas == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 오브젝트 로드
    /// </summary>
    /// <param name="file"></param>
    /// <param name="ob"></param>
    /// <returns></returns>
    private static bool LoadObject(string file, out UnityEngine.Object ob)
    {
        ob = null;

        if (!bundle_keys.ContainsKey(file))
        {
            return false;
        }

        string assetname = bundle_keys[file].assetname;
        string bundlekey = bundle_keys[file].bundlekey;

        // Any exception while reading the bundle returns false, so Load<T> falls back to
        // Resources.
        try
        {
            if (!bundle_file.ContainsKey(assetname))
            {
                return false;
            }

            if (bundle_file[assetname] == null)
            {
                return false;
            }

            ob = bundle_file[assetname].LoadAsset<UnityEngine.Object>(bundlekey);
            if (ob == null)
            {
                return false;
            }

            return true;
        }
        catch
        {
            return false;
        }
    }

    private static bool CheckLoadBundle(string bundlename)
    {
        if (!bundle_file.ContainsKey(bundlename))
        {
            return false;
        }

        return bundle_file[bundlename] != null;
    }

    private static bool CheckMakeDirectory()
    {
        if (Directory.Exists(path_bundle))
        {
            return true;
        }

        try
        {
            Directory.CreateDirectory(path_bundle);
        }
        catch
        {
            return false;
        }

        // Reports whether the folder exists after the attempt, so creation failures give false
        // rather than an exception.
        return Directory.Exists(path_bundle);
    }

    /// <summary>
    /// 씬에 종속적인 링크 설정
    /// </summary>
    public static void SettingBundle()
    {
        // Rebuilds the scene-to-bundle table from Table.Bundles, which must already be loaded.
        m_dicBundle.Clear();
        preload_list.Clear();

        foreach (Bundles item in Table.Bundles.Values)
        {
            if (!m_dicBundle.ContainsKey(item.Scene))
            {
                m_dicBundle.Add(item.Scene, new List<Bundles>());
            }

            m_dicBundle[item.Scene].Add(item);

            // Entries whose scene is "global" also go into preload_list, which keeps them loaded
            // through scene switches.
            if (item.Scene != "global")
            {
                continue;
            }

            preload_list.Add(item.Bundle);
        }

        // 프리로드 번들 세팅
        LoadCustomBundle("global");
    }

    #region version

    public static bool CheckVersionUpdate(string version)
    {
        if (m_status == null)
        {
            return false;
        }

        // The server version comes from state.xml as read by Confirm.
        if (m_status.version.Length == 0)
        {
            return false;
        }

        int local = 0;
        int server = 0;

        if (!VersionParse(version, out local))
        {
            return false;
        }

        if (!VersionParse(m_status.version, out server))
        {
            return false;
        }

        // 로컬 버전이 낮을 때 업그레이드 로직 실시
        return server > local;
    }

    /// <summary>
    /// 시간은 utc 를 로컬로 변환해준다.
    /// </summary>
    /// <param name="end_time"></param>
    /// <returns></returns>
    public static bool CheckServerClose(out DateTime end_time)
    {
        // On any parse failure this returns false and end_time is the current time.
        end_time = DateTime.Now;

        if (m_status == null)
        {
            return false;
        }

        DateTime stime = DateTime.Now;
        DateTime etime = DateTime.Now;

        if (!DateTime.TryParse(m_status.stime, out stime))
        {
            return false;
        }

        if (!DateTime.TryParse(m_status.etime, out etime))
        {
            return false;
        }

        // A time string without a zone is parsed as unspecified and treated as local time by
        // ToUniversalTime.
        DateTime sUTC = stime.ToUniversalTime();
        DateTime eUTC = etime.ToUniversalTime();
        DateTime tUTC = DateTime.Now.ToUniversalTime();

        end_time = eUTC.ToLocalTime();

        // Returns true while now lies in [stime, etime), and end_time is the end of that window in
        // local time.
        return (tUTC >= sUTC && tUTC < eUTC);
    }

    #endregion

    private static string SbString(params object[] args)
    {
        // One shared static builder is cleared on every call and is not protected by obj_lock. For
        // example, (path_bundle, "Android") gives the persistent path followed by "/Android".
        sb.Remove(0, sb.Length);

        if (args == null)
        {
            return string.Empty;
        }

        if (args.Length == 0)
        {
            return string.Empty;
        }

        for (int i = 0; i < args.Length; i++)
        {
            sb.Append(args[i]);
        }

        return sb.ToString();
    }

    /// <summary>
    /// 버전파싱 문자열을 Int 로 변환한다. 
    /// </summary>
    /// <param name="value">파싱 할 버전문자열</param>
    /// <param name="data">파싱 결과</param>
    /// <returns>성공시 true</returns>
    private static bool VersionParse(string value, out int data)
    {
        data = 0;

        if (value.Length == 0)
        {
            return false;
        }

        string[] tokens = value.Split('.');
        // Exactly three dot-separated numbers are required.
        if (tokens.Length != 3)
        {
            return false;
        }

        for (int i = 0; i < tokens.Length; ++i)
        {
            int number = 0;
            if (!int.TryParse(tokens[i], out number))
            {
                return false;
            }

            // Weights are 10000, 100 and 1, so minor and patch parts must stay below 100 for the
            // order to hold. Otherwise "1.100.0" and "2.0.0" both give 20000.
            if (i == 0)
            {
                data += (number * 10000);
            }
            else if (i == 1)
            {
                data += (number * 100);
            }
            else if (i == 2)
            {
                data += number;
            }
        }

        return true;
    }

    #region getter / setter

    /// <summary>
    /// 원격지 다운로드 중이면 true
    /// </summary>
    public static bool bDownload {
        get { return m_bDownload; }
    }

    /// <summary>
    /// 원격지 다운로드 에러가 발생하면 true
    /// </summary>
    public static bool bIsError {
        // Reflects only the most recent request.
        get { return m_Request.isHttpError; }
    }

    /// <summary>
    /// 원격지 다운로드 에러 메세지
    /// </summary>
    public static string strErrorMessage {
        get { return m_Request.error ?? string.Empty; }
    }

    /// <summary>
    /// 패치 수량
    /// </summary>
    public static int iTotalFile {
        // Counts only the bundles queued by the last UpdatePatchInfo.
        get { return patch_update.Count; }
    }

    /// <summary>
    /// 다운로드 완료 수량
    /// </summary>
    public static int iCountFile {
        get { return m_countfile; }
    }

    /// <summary>
    /// 원격지 다운로드 파일명
    /// </summary>
    public static string strFilename {
        get { return m_filename; }
    }

    /// <summary>
    /// 마지막 로드 씬
    /// </summary>
    public static string loaded_scene {
        get { return m_loaded_scene; }
    }

    /// <summary>
    /// 원격지 다운로드 프로그래스 값
    /// </summary>
    public static float fProgress {
        // Progress of the current file only; overall progress is iCountFile divided by iTotalFile.
        get { return m_Request.downloadProgress; }
    }

    /// <summary>
    /// 패치 상태 질의
    /// </summary>
    public static state_patch ePatchState {
        get { return m_patch_state; }
    }
    #endregion
}
