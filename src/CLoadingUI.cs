/*
 * Runs the loading scene. It starts loading strNextScene asynchronously with activation held back,
 * moves a progress slider each frame, and then releases the scene. Unity holds async progress at
 * 0.9 while activation is disallowed, so reaching 0.9 counts as finished. m_process makes sure
 * LoadProcess runs only once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CLoadingUI : CUI
{
	float fTimer = 0.0f;
    bool m_process = false;   

    void OnDestroy() {
        baseOnDestroy();
    }

    void Awake() {
        m_strThisScene = CDefine.strSceneLoading;

        CSingleton<CClient>.Instance.Init();
        InitUI();
        CSingleton<CGlobalUI>.Instance.fLoadingStartTime = Time.time;
    }

    void Start() {        

        EditUISliderValue("loading_progress", 0.0f);

        string strNextScene = CSingleton<CGlobalUI>.Instance.strNextScene;
        string strScene = this.SbString("scene_", strNextScene).ToLower();

        string loaded_scene = CAssetControl.loaded_scene;
        if(!CAssetControl.BundleScene(strScene)){
            CAssetControl.UnloadScene();
        }

        async = SceneManager.LoadSceneAsync(strNextScene);
        CAssetControl.LoadCustomBundle(strNextScene.ToLower());
        // Activation is deferred so the scene cannot switch before the slider has reached full and
        // memory has been cleared in LoadProcess.
        async.allowSceneActivation = false;

        m_process = true;

    }

	// Update is called once per frame
	void Update () {
        CSingleton<CClient>.Instance.Update();

        UpdateUI();

        // This stays false until Start has begun the load, and it is cleared once loading
        // finishes.
        if (!m_process) {
            return;
        }

        if (async == null) {
            return;
        }
        if (async.isDone) {
            return;
        }

        fTimer += Time.deltaTime;

        float prevValue = GetUISliderValue("loading_progress");
        // fTimer builds up across frames and is used as the Lerp factor, which is clamped to 1.
        // The slider eases toward the real progress and matches it exactly after one second in
        // total.
        float fProgress = Mathf.Lerp(prevValue, async.progress, fTimer);

        if (async.progress >= 0.9f)
        {
            fProgress = 1f;
            m_process = false;
            LoadProcess();
        }

        EditUISliderValue("loading_progress", fProgress);
    }

    void LoadProcess()
    {
        // Unused assets and garbage are freed before the new scene is activated.
        Resources.UnloadUnusedAssets();

        System.GC.Collect();

        EditUISliderValue("loading_progress", 1f);
        async.allowSceneActivation = true;
    }

}
