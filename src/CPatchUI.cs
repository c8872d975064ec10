/*
 * Sets up shared state, then moves on: Awake points the sound and data controls' pUI at this
 * object and initializes the UI, Start keeps the screen awake, creates the user, loads the saved
 * account, applies sound and effect options and immediately loads the title scene, and Update
 * pumps only the sound control and the UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class CPatchUI : CUI
{
	private void OnDestroy()
	{
		baseOnDestroy();
	}

	private void Awake()
	{
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;

		CSoundControl pSoundControl = (CSoundControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_SOUND_CONTROL);
		pSoundControl.pUI	= this;
		CDataControl pDataControl = (CDataControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_DATA_CONTROL);
		pDataControl.pUI	= this;

		this.m_strThisScene = CDefine.strScenePatch;

		this.InitUI();
	}

	private void Start()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		CSingleton<CClient>.Instance.CreateMyUser();
		CSingleton<CFileControl>.Instance.LoadAccount();

		COptionControl pOptionControl = (COptionControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_OPTION_CONTROL);
		pOptionControl.pUI	= this;
		pOptionControl.SetSound();
		pOptionControl.SetFX();

		this.StartCoroutine( this.LoadSceneAsync( CDefine.strSceneTitle, 0.0f) );
	}

	private void Update()
	{
		CSoundControl pSoundControl = (CSoundControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_SOUND_CONTROL);
		pSoundControl.Update();

		this.UpdateUI();
	}

}
