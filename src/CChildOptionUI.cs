/*
 * Runs the options popup: sound and effects toggles, volume sliders, language choice, support, and
 * switching between guest and Google login. Start resolves the shared controls, binds every button
 * to a handler by method name, and keeps a snapshot of the sound settings. fn_save_option compares
 * that snapshot with the live values in the option control to decide whether to write the account
 * file. Login and logout each confirm through a shared popup and then end in ExitTitle, which
 * returns to the title scene. The language picker writes the account file right away.
 */
using UnityEngine;

using System.Collections.Generic;

public class CChildOptionUI : CChildUI
{
	/// <summary>
	/// Snapshot of the option control's settings, taken at the end of Start. fn_save_option
	/// compares these four fields against the live values to detect a change.
	/// </summary>
	private E_SOUND eSound;
	private E_FX eFx;

	private float fBGMVolume = 0.5f;
	private float fFXVolume = 1.0f;


	private CVisualControl pVisualControl;
	private COptionControl pOptionControl;
	private CUserControl pUserControl;
	private CLanguageControl pLangControl;

	/// <summary>
	/// Indexed by the E_LANG value cast to a byte, both in EditLangText and when the language
	/// buttons are built.
	/// </summary>
	List<string> langs = new List<string> { "English", "한국어" };

	public override bool Escape ()
	{
		// Returning true tells the caller the Escape press was handled by closing this popup.
		m_CUI.RemovePopupUI ("child_option(Clone)");
		return true;
	}

	private void OnDestroy ()
	{
	}

	private void Awake ()
	{
	}

	// Start
	private void Start ()
	{
		pVisualControl = (CVisualControl)CSingleton<CClient>.Instance.Control (CControl.EControlID.CI_VISUAL_CONTROL);
		pOptionControl = (COptionControl)CSingleton<CClient>.Instance.Control (CControl.EControlID.CI_OPTION_CONTROL);
		pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control (CControl.EControlID.CI_START_INIT);
		pLangControl = (CLanguageControl)CSingleton<CClient>.Instance.Control (CControl.EControlID.CI_LANG_CONTROL);

		// Reuses an existing popup instance if there is one, so opening the options twice does not
		// stack two copies.
		if (m_CUI.GetUI ("child_option(Clone)") == null) {
			pVisualControl.AddPopupUI ("prefabs/ui/", "child_option", EChildID.option, "Anchor");
		} else {
			m_CUI.SetPopupChildID ("child_option(Clone)", EChildID.option);
		}

		m_CUI.ActiveUI("lang_select_group", false);

		// A login type of 1 shows only logout and 0 shows only login. Any other value hides both
		// buttons.
		byte login_type = pUserControl.LoginType();
		m_CUI.ActiveUI("btn_logout", login_type == 1);
		m_CUI.ActiveUI("btn_login", login_type == 0);
		m_CUI.EditButtonTrigger("btn_logout", this, "fn_check_logout");
		m_CUI.EditButtonTrigger("btn_login", this, "fn_check_login");

		m_CUI.EditButtonTrigger("btn_close_option", this, "fn_save_option");
		m_CUI.EditButtonTrigger("option_back", this, "fn_close_option");

		m_CUI.EditButtonTrigger("btn_bgm_on", this, "fn_bgm_on");
		m_CUI.EditButtonTrigger("btn_bgm_off", this, "fn_bgm_off");
		m_CUI.EditButtonTrigger("btn_fx_on", this, "fn_fx_on");
		m_CUI.EditButtonTrigger("btn_fx_off", this, "fn_fx_off");

		m_CUI.EditButtonTrigger("btn_language", this, "fn_lang_menu");

		m_CUI.EditButtonTrigger("btn_open_support", this, "fn_open_support");

		m_CUI.EditSliderTrigger("bgm_volume_slider", this, "fn_bgm_volume");
		m_CUI.EditSliderTrigger("fx_volume_slider", this, "fn_fx_volume");

		E_LANG select_lang = pLangControl.GetDefaultLang ();
		EditLangText (select_lang);

		// With count at 1, only the first pass shows a button: btn_language1 is labelled langs[0]
		// and bound to (E_LANG)0. Buttons 2 to 4 are hidden, so langs is never read past index 0
		// here.
		byte count = 1;
		for (byte i = 0; i < 4; ++i) {
			if (count > i) {
				m_CUI.ActiveUI (m_CUI.SbString ("btn_language", i + 1), true);
				m_CUI.EditUILabelText (m_CUI.SbString ("txt_language", i + 1), langs[i]);
				m_CUI.EditButtonTrigger (m_CUI.SbString ("btn_language", i + 1), this, "fn_select_lang", (E_LANG)i);
			} else {
				m_CUI.ActiveUI (m_CUI.SbString ("btn_language", i + 1), false);
			}
		}

		InitOptionValue ();
		InitDownloadValue ();

		// The snapshot is taken only after the widgets are filled from the same values, so both
		// start out matching.
		eSound = pOptionControl.eSound;
		eFx = pOptionControl.eFx;
		fBGMVolume = pOptionControl.fBGMVolume;
		fFXVolume = pOptionControl.fFXVolume;

		m_CUI.ActiveUI ("lang_select_group", false);
	}
		
	/// <summary>
	/// Each pair leaves only the button that would change the current state clickable. For example,
	/// with sound on, btn_bgm_on is disabled and btn_bgm_off is enabled.
	/// </summary>
	private void InitOptionValue ()
	{
		m_CUI.SetUIButtonEnabled ("btn_bgm_on", pOptionControl.eSound != E_SOUND.SOUND_ON);
		m_CUI.SetUIButtonEnabled ("btn_bgm_off", pOptionControl.eSound == E_SOUND.SOUND_ON);
		m_CUI.SetUIButtonEnabled ("btn_fx_on", pOptionControl.eFx != E_FX.FX_ON);
		m_CUI.SetUIButtonEnabled ("btn_fx_off", pOptionControl.eFx == E_FX.FX_ON);
		m_CUI.EditUISliderValue ("bgm_volume_slider", pOptionControl.fBGMVolume);
		m_CUI.EditUISliderValue ("fx_volume_slider", pOptionControl.fFXVolume);
	}

	private void InitDownloadValue ()
	{
		bool download = pOptionControl.bDownloadDraw;
		m_CUI.ActiveUI ("select_down_on", download);
		m_CUI.ActiveUI ("select_down_off", !download);
	}

	private void EditLangText (E_LANG select_lang)
	{
		// Falls back to the first entry for any value outside the list. For example, 1 gives
		// langs[1] and 5 gives langs[0].
		if (langs.Count > (byte)select_lang) {
			m_CUI.EditUILabelText ("txt_language", langs[(byte)select_lang]);
		} else {
			m_CUI.EditUILabelText ("txt_language", langs[0]);
		}
	}

	/// <summary>
	/// Toggles and sliders have already applied their changes to the option control. This handler
	/// only decides whether to persist them, then closes the popup.
	/// </summary>
	private void fn_save_option () 
	{
		// 값이 변경된 경우에만 파일 출력
		if (eSound != pOptionControl.eSound || 
			eFx != pOptionControl.eFx ||
			fBGMVolume != pOptionControl.fBGMVolume ||
			fFXVolume != pOptionControl.fFXVolume) {
			CSingleton<CFileControl>.Instance.SaveAccount ();
		}

		m_CUI.RemovePopupUI ("child_option(Clone)");
	}

	private void fn_close_option () 
	{
		// Closes the popup without writing the account file, even if settings have changed.
		m_CUI.RemovePopupUI ("child_option(Clone)");
	}

	private void fn_bgm_on ()
	{
		pOptionControl.eSound = E_SOUND.SOUND_ON;
		pOptionControl.SetSound ();

		m_CUI.SetUIButtonEnabled ("btn_bgm_on", false);
		m_CUI.SetUIButtonEnabled ("btn_bgm_off", true);
	}

	private void fn_bgm_off ()
	{
		pOptionControl.eSound = E_SOUND.SOUND_OFF;
		pOptionControl.SetSound ();

		m_CUI.SetUIButtonEnabled ("btn_bgm_on", true);
		m_CUI.SetUIButtonEnabled ("btn_bgm_off", false);
	}

	private void fn_fx_on ()
	{
		pOptionControl.eFx = E_FX.FX_ON;
		pOptionControl.SetFX ();

		m_CUI.SetUIButtonEnabled ("btn_fx_on", false);
		m_CUI.SetUIButtonEnabled ("btn_fx_off", true);
	}

	private void fn_fx_off ()
	{
		pOptionControl.eFx = E_FX.FX_OFF;
		pOptionControl.SetFX ();

		m_CUI.SetUIButtonEnabled ("btn_fx_on", true);
		m_CUI.SetUIButtonEnabled ("btn_fx_off", false);
	}

	/// <summary>
	/// The slider value is passed straight to the option control each time the slider fires.
	/// </summary>
	private void fn_bgm_volume ()
	{
		float volume = m_CUI.GetUISliderValue ("bgm_volume_slider");
		pOptionControl.SetBGMVolume (volume);
	}

	private void fn_fx_volume ()
	{
		float volume = m_CUI.GetUISliderValue ("fx_volume_slider");
		pOptionControl.SetFXVolume (volume);
	}

	private void fn_lang_menu ()
	{
		bool enable = m_CUI.GetActiveUI ("lang_select_group");
		m_CUI.ActiveUI ("lang_select_group", !enable);	

		// If the group was visible, this press just closed it and no button work is needed.
		if (enable) {
			return;
		}

		// 언어 버튼 비활성화
		byte count = 1;
		// Uses the same count rule as Start, so buttons 2 to 4 stay hidden each time the menu
		// opens.
		for (byte i = 0; i < 4; ++i) {
			if (count > i) {
				continue;
			}

			m_CUI.ActiveUI (m_CUI.SbString ("btn_language", i + 1), false);
		}
	}

	private void fn_select_lang (E_LANG lang)
	{
		m_CUI.ActiveUI ("lang_select_group", false);
		EditLangText (lang);
		pLangControl.SetDefaultLang (lang);
		m_CUI.EditLanguageText ();
		// Saves immediately instead of leaving it to fn_save_option, whose snapshot does not track
		// the language.
		CSingleton<CFileControl>.Instance.SaveAccount ();
	}

	/// <summary>
	/// Returns early when the flag already matches. Otherwise it refreshes the on and off markers
	/// through InitDownloadValue and saves.
	/// </summary>
	private void fn_download (bool down)	
	{
		// 변화된게 없음
		if (pOptionControl.bDownloadDraw == down) {
			return;
		}

		pOptionControl.bDownloadDraw = down;
		InitDownloadValue ();
		CSingleton<CFileControl>.Instance.SaveAccount ();
	}

	/// <summary>
	/// The confirmation popup is shared with logout. Only the text id and the OK handler differ,
	/// and "no" or the background closes it by its clone name.
	/// </summary>
	private void fn_check_login ()
	{
		pVisualControl.AddPopupUI ("global_prefabs/", "p_no_base", EChildID.none, "Anchor");

		m_CUI.EditUILabelText ("txt_no_base", 10271);

		m_CUI.EditButtonTrigger ("btn_no_base_ok", this, "fn_login");
		m_CUI.EditButtonTrigger ("btn_no_base_no", this, "fn_ui_close", "p_no_base(Clone)");
		m_CUI.EditButtonTrigger ("no_base_bg", this, "fn_ui_close", "p_no_base(Clone)");
	}

	private void fn_check_logout ()
	{		
		pVisualControl.AddPopupUI ("global_prefabs/", "p_no_base", EChildID.none, "Anchor");

		m_CUI.EditUILabelText ("txt_no_base", 10270);

		m_CUI.EditButtonTrigger ("btn_no_base_ok", this, "fn_logout");
		m_CUI.EditButtonTrigger ("btn_no_base_no", this, "fn_ui_close", "p_no_base(Clone)");
		m_CUI.EditButtonTrigger ("no_base_bg", this, "fn_ui_close", "p_no_base(Clone)");
	}

	private void fn_open_support ()
	{
		m_CUI.AddChildUI (EChildID.support);
	}

	private void fn_ui_close (string ui)
	{
		m_CUI.RemovePopupUI (ui);
	}

	/// <summary>
	/// The confirmation popup is removed first, so every result message below appears on its own.
	/// </summary>
	private void fn_login ()
	{
		m_CUI.RemovePopupUI ("p_no_base(Clone)");

		if (pUserControl.ModeLocal) {
			PopupMessage (10272);
			return;
		}

		CUser pUser = pUserControl.GetUser ();
		string guest_id = pUser.strID;
		if (string.IsNullOrEmpty (guest_id)) {
			PopupMessage (10273);
			return;
		}
		
		// Every failure exit from here on goes through PopupMessage, which also closes this
		// loading popup.
		CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading (m_CUI);

		CServiceManager service = CSingletonMono<CServiceManager>.Instance;
		if (service == null) {
			service = CSingletonMono<CServiceManager>.newInstance;
		}

		service.Initialize (result => {

			if (result) {

				// 계정 설정 완료
				string google_id = string.Empty;
				// When no Google ID is returned, the sign-in failed message closes the loading popup.
				if (CSingletonMono<CServiceManager>.Instance.GoogleLoginID (out google_id)) {
					if (string.IsNullOrEmpty (guest_id)) {
						PopupMessage (10273);
						return;
					}
		
					// 계정 정보를 서버에 전송한다.
					CSingletonMono<CNetwork>.Instance.onResponseUserTrans = delegate (int trans_result) {
						// A result of 1 is the only success. Any other value files a bug report
						// with the guest id, Google id and result, and shows an error built from
						// texts 10275 and 10262.
						if (trans_result != 1) {
							string mesasge = m_CUI.SbString (pLangControl.GetText (10275), pLangControl.GetText(10262));
							string debugMessage = m_CUI.SbString ("event : request_tran_login,", "guest : ", guest_id, ",google : ", google_id, ",result : ", trans_result);
							CSingletonMono<CNetwork>.Instance.RequestBugReport (pUser.UserID, 0, debugMessage);
							PopupMessage (mesasge);
							return;
						}	

						// Save Login Meta
						pUserControl.SetLoginId (1, google_id);
						CSingleton<CFileControl>.Instance.SaveAccount ();		

						// Exit to Title
						Invoke ("ExitTitle", 1.0f);
					};
					CSingletonMono<CNetwork>.Instance.RequestUserTrans (guest_id, google_id);
				} else {
					PopupMessage (10274);
				}
			} else {
				PopupMessage (10274);
			}

		});
	}

	/// <summary>
	/// Logout does not wait for any reply. It signs out, clears the login flag, saves, and leaves
	/// for the title after one second.
	/// </summary>
	private void fn_logout ()
	{
		m_CUI.RemovePopupUI ("p_no_base(Clone)");

		// 로그아웃 중입니다.
		CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading (m_CUI);

		// 로그 아웃
		CServiceManager service = CSingletonMono<CServiceManager>.Instance;
		if (service == null) {
			service = CSingletonMono<CServiceManager>.newInstance;
		}
		service.SingOut ();

		// Logout Flag Save
		pUserControl.LoginTranslate (false);
		CSingleton<CFileControl>.Instance.SaveAccount ();

		// Exit to Title
		Invoke ("ExitTitle", 1.0f);
	}

	/// <summary>
	/// Looks up a localized text id and shows it through the string overload.
	/// </summary>
	private void PopupMessage (int message) 
	{
		PopupMessage (pLangControl.GetText(message));
	}

	/// <summary>
	/// Closes the loading popup first, so every error path in the login flow also ends the loading
	/// state. The OK bindings target m_CUI instead of this component.
	/// </summary>
	private void PopupMessage (string message) {
		// Close Loading
		CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading (m_CUI);
	
		pVisualControl.AddPopupUI ("global_prefabs/", "p_ok_base", EChildID.none, "Anchor");

		m_CUI.EditUILabelText ("txt_ok_base", message);

		m_CUI.EditButtonTrigger ("btn_ok_base_ok", m_CUI, "fn_ui_close", "p_ok_base(Clone)");
		m_CUI.EditButtonTrigger ("ok_base_bg", m_CUI, "fn_ui_close", "p_ok_base(Clone)");
	}

	private void ExitTitle ()
	{
		// The scene load is bound before goLogin is called, so the title scene loads only once the
		// server responds.
		CSingletonMono<CNetwork>.Instance.onResponseMoveServer = delegate() {
			StartCoroutine (m_CUI.LoadSceneAsync (CDefine.strSceneTitle));
		};
		CSingletonMono<CNetwork>.Instance.goLogin ();
	}

	/// <summary>
	/// Follows the same path as the callback inside fn_login, but checks the guest id before
	/// looking at the result and opens no loading popup itself.
	/// </summary>
	public void GoogleInitialize (bool result) {
		CUser pUser = pUserControl.GetUser ();
		string guest_id = pUser.strID;
		if (string.IsNullOrEmpty (guest_id)) {
			PopupMessage (10273);
			return;
		}

		if (result) {
			// 계정 설정 완료
			string google_id = string.Empty;
			if (CSingletonMono<CServiceManager>.Instance.GoogleLoginID (out google_id)) {
				if (string.IsNullOrEmpty (guest_id)) {
					PopupMessage (10273);
					return;
				}

				// 계정 정보를 서버에 전송한다.
				CSingletonMono<CNetwork>.Instance.onResponseUserTrans = delegate (int trans_result) {
					if (trans_result != 1) {
						string mesasge = m_CUI.SbString (pLangControl.GetText (10275), pLangControl.GetText(10262));
						string debugMessage = m_CUI.SbString ("event : request_tran_login,", "guest : ", guest_id, ",google : ", google_id, ",result : ", trans_result);
						CSingletonMono<CNetwork>.Instance.RequestBugReport (pUser.UserID, 0, debugMessage);
						PopupMessage (mesasge);
						return;
					}	

					// Save Login Meta
					pUserControl.SetLoginId (1, google_id);
					CSingleton<CFileControl>.Instance.SaveAccount ();		

					// Exit to Title
					Invoke ("ExitTitle", 1.0f);
				};
				CSingletonMono<CNetwork>.Instance.RequestUserTrans (guest_id, google_id);
			} else {
				PopupMessage (10274);
			}
		} else {
			PopupMessage (10274);
		}

	}
}
