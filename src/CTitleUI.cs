/*
 * Drives the title scene from startup until the main scene loads. Awake initialises the client and
 * hides the login controls. Start fetches the controls, then in the asset-confirm callback stops
 * on a required app update or a server closure, and otherwise either finishes at once or starts
 * patching, whose state changes return through state_patch. Once patching, table loading and
 * account loading are all done, Update waits for a login type, retries the network up to five
 * times at one-second intervals, and then chains load_main_enter, create_new_user and
 * load_user_info through the network's response callbacks. The play button (fn_login) tops up
 * quests and inventory, saves the account and loads the main scene, directly in local mode or
 * after the server-move response otherwise.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class CTitleUI : CUI
{
	enum E_TITLE_STATE
	{
		LOADWAIT,
		RENAMEWAIT,
		DISACCOUNTWAIT,
		MAINENTERWAIT,
		COMPLETE,
	}

	/// <summary>
	/// The numeric values double as the login type byte sent in RequestLogin and match the 0
	/// (guest) and 1 (Google) passed to SetLoginId, and patch_complete casts the stored type back
	/// into this enum, so the order of the members matters.
	/// </summary>
	enum E_LOGIN_TYPE
	{
		GUEST,
		GOOGLE,
	}

	/// <summary>
	/// Set from the login response and forced true when the account has no nickname; UpdateQuest
	/// uses it to decide whether to grant the starting quests.
	/// </summary>
	bool												m_bNewuser = false;

	/// <summary>
	/// m_wait_connect keeps the offline popup from being reopened every frame. The two counters are
	/// static, so they keep their values if the title scene is entered again, and only
	/// fn_retry_connect resets them.
	/// </summary>
	bool												m_wait_connect = false;
	static int											m_try_count = 0;
	static float										m_connect_idle = 0f;

	/// <summary>
	/// m_login_select opens the network stage of Update once a login type is chosen,
	/// m_local_process shuts that stage off after local play is picked, and m_request_login makes
	/// sure load_main_enter is scheduled only once.
	/// </summary>
	bool												m_login_select = false;
	bool												m_local_process = false;
	bool												m_request_login = false;
	E_LOGIN_TYPE										m_eLoginType = E_LOGIN_TYPE.GUEST;
	E_TITLE_STATE										m_eState = E_TITLE_STATE.LOADWAIT;

	/// <summary>
	/// Filled in Start, so nothing that runs before Start may use them.
	/// </summary>
	CVisualControl										pVisualControl = null;
	CUserControl										pUserControl = null;
	CLanguageControl									pLangControl = null;
	CTrackingControl									pTrackControl = null;

	#region MONO

	void OnDestroy()
	{
		baseOnDestroy();
	}
	
	void Awake()
	{
		// Turning vSync off is needed for targetFrameRate to take effect.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;

		m_strThisScene = CDefine.strSceneTitle;

		//클라이언트 초기화
		CSingleton<CClient>.Instance.Init();

		InitUI();
		Init3DUI();
		
		//UI 비활성화
		ActiveUI("patch_group", false);
		// These stay hidden until patch_complete decides between showing the login type buttons
		// and reusing a stored login.
		ActiveUI("btn_play_game", false);
		ActiveUI("btn_type_google", false);
		ActiveUI("btn_type_guest", false);

		//LABEL 비우기
		EditUILabelText("txt_account", string.Empty);

		//로딩UI 초기화
		CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(this);
	}

	void Start() 
	{
		//화면 꺼짐 방지
		Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;
		
		//매터리얼 동기화
		CAssetControl.EditorMaterial();

		//컨트롤 변수들 초기화 
		pVisualControl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
		// The user control is registered under CI_START_INIT; the scroll cells fetch it under the
		// same ID.
		pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
		pLangControl = (CLanguageControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_LANG_CONTROL);
		pTrackControl = (CTrackingControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_TRACK_CONTROL);

		//버튼 이벤트 등록
		EditButtonTrigger("btn_type_google",		this, "fn_login_type", E_LOGIN_TYPE.GOOGLE);
		// Both buttons call fn_login_type, each passing its own enum value as the argument.
		EditButtonTrigger("btn_type_guest",		this, "fn_login_type", E_LOGIN_TYPE.GUEST);
		
		//Label 비우기
		EditUILabelText("txt_server", string.Empty);

		//UI 활성화
		ActiveUI("patch_group", true);

		//패치 시작!
		CAssetControl.Confirm(this, () =>
		{
			//버젼 체크
            if (CAssetControl.CheckVersionUpdate(Application.version))
            {
				// A required update leaves the user in the popup, whose action opens the store
				// page; returning here means patching never starts.
				PopupMessage(10287, "fn_link_playstore");
				return;
            }

			//서버 체크
			DateTime closeTime = DateTime.Now;
			// closeTime is overwritten through the out parameter. When the server is closed, the
			// message is the localized text followed by a newline, " ~" and the 24-hour close
			// time, e.g. "...\n ~18:30:00", and the title goes no further.
			if (CAssetControl.CheckServerClose(out closeTime))
			{
				//같은 언어메시지 (ex. ~hh:mm:ss)
				string msg = SbString(pLangControl.GetText(10289), "\n ~", closeTime.ToString("HH:mm:ss"));
				PopupMessage(msg, string.Empty);
				return;
			}

			// An already finished patch, for example on a second visit to the title, skips
			// straight to patch_complete; otherwise CAssetControl.Init reports progress back
			// through state_patch.
			if(CAssetControl.ePatchState == CAssetControl.state_patch.complete_patch)
            {
				patch_complete();
            }
            else
            {
				CAssetControl.Init(this, this.state_patch);
            }
		});
	}

	//ESC에 대한 구분과 정책
	public void EscProcess()
	{
		//패치가 완료되지 않았다면 ESC를 none 시킨다
		//일단 모든 자식 UI닫기부터 시작하자.
		//위에 닫아줄거 없음 종료 팝업혹은 종료
		if (CAssetControl.ePatchState != CAssetControl.state_patch.complete_patch)
			return;

		// Each child UI gets a chance to consume Escape, in dictionary order, and the first one
		// that returns true stops the loop. Only when none does is the exit prompt handled.
		bool btemp = false;
		foreach(CChildUI ui in m_dicChildUI.Values)
		{
			btemp = ui.Escape();
			if(btemp)
            {
				break;
            }
		}

		if (btemp)
		{
			return;
		}

		exit_game_check();
	}

	void Update()
	{
		// Nothing runs until the client singleton exists.
		if (CSingleton<CClient>.Instance == null)
			return;

		CSingleton<CClient>.Instance.Update();
		UpdateUI();
		
		//패치가 필요하다면 진행상태를 계속 업데이트해준다
		if (CAssetControl.ePatchState == CAssetControl.state_patch.process_patch)
		{
			// Refreshes the progress labels every frame while a download is running.
			patch_process();
		}

		//모든 로드가 끝났으면?
		if (!(CSingleton<CClient>.Instance.IsControlLoadComplete() &&
			CSingleton<CClient>.Instance.IsFileLoadComplete() &&
			CSingleton<CFileControl>.Instance.bLoadAccount &&
			(CAssetControl.ePatchState == CAssetControl.state_patch.complete_patch)))
		{
			// All four conditions must hold: controls and files loaded, account file loaded and
			// patch complete. Until then, nothing below runs, including the Escape handling.
			return;
		}

		
		//전체로드 로딩 완료시
		if(m_eState == E_TITLE_STATE.LOADWAIT)
		{ 
			m_eState = E_TITLE_STATE.COMPLETE;
		}

		//우선 타이틀에서의 esc는 종료시그널로
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			EscProcess();
		}

		if (!m_login_select)
		{
			return;
		}

		// After local play is chosen, no connection attempts or login requests are made.
		if(m_local_process)
        {
			return;
        }

		if(!CSingletonMono<CNetwork>.Instance.network_status())
        {
            // While offline, each frame adds deltaTime until a full second has built up; then the
            // idle time resets to 0 and one TryConnect is made. After five tries (about five
            // seconds or more), the retry/local choice popup opens once.
            if (m_try_count < 5)
            {
				if (m_connect_idle < 1f)
				{
					m_connect_idle += Time.deltaTime;
				}
				else
				{
					m_connect_idle = 0f;

					m_try_count++;
					CSingletonMono<CNetwork>.Instance.TryConnect();
				}
			}
			else if(!m_wait_connect)
			{
				m_wait_connect = true;

				//네트워크 접속이 불가능하다면 로컬플레이
				PopupCheck
				(
					10258,
					"fn_retry_connect",
					"fn_local_connect"
				);
			}

			// Returning here keeps the login request from going out while there is no connection.
			return;
        }

		if(CSingletonMono<CNetwork>.Instance.network_status() && !m_request_login)
        {
			m_request_login = true;
			// The flag is set before the one-second delayed call, so later frames don't schedule
			// it again. Invoke finds the method by name, so renaming load_main_enter breaks this.
			Invoke("load_main_enter", 1.0f);
		}
	}

	#region OTHERS
	/// <summary>
	/// The create-response handler is installed before the nickname step. Both success and
	/// already_exist carry on to load_user_info; any other result sends a bug report with the uid,
	/// nickname and result, then shows an error popup.
	/// </summary>
	void create_new_user(System.Guid userid)
	{
		EditUILabelText("txt_account", 10223);

		//콜백 설정
		CSingletonMono<CNetwork>.Instance.onResponseCreate = (result) =>
		{
			if(result == (int)bool_result1.success || result == (int)bool_result1.already_exist)
			{
				load_user_info();
			}
			else
			{
				CUserInfo pUserInfo = pUserControl.GetUserInfo();

				string msg = SbString(pLangControl.GetText(10260), pLangControl.GetText(10262));
				string logmsg = SbString("event : request_user_create,",
					"uid : ", userid,
					",nick : ", pUserInfo.Nick,
					",result : ", result);

				//서버로 버그 레포트 지역화 안함
				CSingletonMono<CNetwork>.Instance.RequestBugReport(userid, 0, logmsg);

				PopupMessage(msg, "RemovePopupMessage");
			}
		};

		//로컬에 네트워크 ID갱신
		pUserControl.UpdateNetUserID(userid);

		//닉네임이 없다면 닉네임 입력창 열어주자
		CUserInfo pUI = pUserControl.GetUserInfo();
		// A missing nickname closes the loading popup and opens the nickname child UI; otherwise
		// the existing nickname is saved through the user control.
		if (string.IsNullOrEmpty(pUI.Nick))
		{
			CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);
			AddChildUI(CChildUI.EChildID.nickname);
		}   
		else
		{
			pUserControl.SaveNickName(pUI.Nick);
		}
	}

	/// <summary>
	/// The login handler is installed before RequestLogin is sent, so the response can't arrive
	/// without a handler. On success, the returned id is stored locally, and the flow goes through
	/// create_new_user for new or nameless accounts and straight to load_user_info otherwise.
	/// </summary>
	void load_main_enter()
	{
		EditUILabelText("txt_account", 10224);

		//로그인 완료 콜백
		CSingletonMono<CNetwork>.Instance.onResponseLogin = (userid, newuser, result) =>
		{
			if (result == (int)bool_result1.success)
			{
				pUserControl.UpdateNetUserID(userid);
				m_bNewuser = newuser;
				
				//유저정보가 없으니 닉네임을 띄어주자.
				CUserInfo pUI = pUserControl.GetUserInfo();
				// An account without a nickname is treated as new, even when the server reports an
				// existing user.
				if (string.IsNullOrEmpty(pUI.Nick))
				{
					m_bNewuser = true;
				}

				if (m_bNewuser)
				{
					create_new_user(userid);
				}
				else
				{
					load_user_info();
				}
			}
			else
			{
				string msg = SbString(pLangControl.GetText(10261), pLangControl.GetText(10262));

				string logmsg = SbString("event : request_login,",
					"loginid : ", pUserControl.LoginID,
					",logintype : ", (byte)m_eLoginType,
					",result : ", result);

				//서버로 버그 레포트 지역화 안함
				CSingletonMono<CNetwork>.Instance.RequestBugReport(userid, 0, logmsg);

				PopupMessage(msg, "RemovePopupMessage");
			}
		};
		CSingletonMono<CNetwork>.Instance.RequestLogin
		(
			pUserControl.LoginID,
			(byte)m_eLoginType
		);
	}

	/// <summary>
	/// The user info is read before the request, so the failure report uses the UserID that was
	/// sent. On success the server data replaces the local data and ActiveStart shows the play
	/// button.
	/// </summary>
	void load_user_info()
	{
		EditUILabelText("txt_account", 10225);
		
		CUserInfo pUserInfo = pUserControl.GetUserInfo();
		CSingletonMono<CNetwork>.Instance.onResponseUserInfo = (userinfo, result) =>
		{
			// Cleared for both success and failure.
			EditUILabelText("txt_account", string.Empty);
			if (result == (int)bool_result1.success)
			{
				pUserControl.UpdateNetUserInfo(userinfo);
				ActiveStart();
			}
			else
			{
				string msg = SbString(pLangControl.GetText(10261), pLangControl.GetText(10262));
				string strlog = string.Concat("event : request_user_info,",
					"uid : ", pUserInfo.UserID,
					",result : ",
					result);
				//서버로 버그 레포트 지역화 안함
				CSingletonMono<CNetwork>.Instance.RequestBugReport(pUserInfo.UserID, 0, strlog);
				PopupMessage(msg, "RemovePopupMessage");
			}
		};

		//서버에서 불러온 결과대로 유저정보 UI갱신한다.
		CSingletonMono<CNetwork>.Instance.RequestUserInfo(pUserInfo.UserID);
	}

	/// <summary>
	/// Switches to offline play. Setting m_local_process stops Update's network stage, and the play
	/// button goes to fn_login, which sees ModeLocal and loads the main scene without a server.
	/// </summary>
	void login_local()
	{
		EditUILabelText("txt_account", string.Empty);

		CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);
		
		//로컬 모드 활성화
		pUserControl.UpdateModeLocal();
		m_local_process = true;

		//닉네임이 없다면 닉네임 입력창 UI 활성화
		CUserInfo data = pUserControl.GetUserInfo();
		if (string.IsNullOrEmpty(data.Nick))
		{
			AddChildUI(CChildUI.EChildID.nickname);
        }

		ActiveUI("btn_play_game", true);
		EditButtonTrigger("btn_play_game", this, "fn_login");
	}

	void exit_game_check()
	{
		// When a check popup is already open, Escape closes it instead of opening a second one;
		// otherwise it asks for confirmation before quitting.
		if(GetUI("p_no_base(Clone)"))
        {
			RemovePopupUI();
        }
        else
        {
			PopupCheck
			(
			   pLangControl.GetText(10140),
			   "fn_exitgame",
			   "RemovePopupCheck"
			);
        }
	}

	/// <summary>
	/// The last step of a successful online login: close the loading popup, write the account file,
	/// then show and wire the play button.
	/// </summary>
	void ActiveStart()
	{
		//닫기 : 로딩중~
		CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);

		//파일 쓰기
		CSingleton<CFileControl>.Instance.SaveAccount();

		//게임시작버튼 표시
		ActiveUI("btn_play_game", true);
		EditButtonTrigger("btn_play_game", this, "fn_login");
	}

	/// <summary>
	/// A new user with no quests gets the two starting quests. If the user has any quests, one
	/// random table quest they don't hold yet is given; for example, table {1,2,3} and held {1,3}
	/// leave {2}, so quest 2 is given, and nothing is given once every table quest is held. A user
	/// with no quests who isn't new gets dControl.MakeQuest().
	/// </summary>
	void UpdateQuest()
	{
		CDataControl dControl = (CDataControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_DATA_CONTROL);

		List<CQuest> list = pUserControl.GetQuestList();

		//신규 유저이고 퀘스트가 없다면 기본 퀘스트 지급
		if(list.Count == 0 && m_bNewuser)
        {
			//28번과 29번 퀘스트 지급
			pUserControl.UpdateQuest(28);
			pUserControl.AddQuest(29);

			list = pUserControl.GetQuestList();
		}

		if (0 < list.Count)
		{
			List<int> remainList = new List<int>();
			// Linear scan of the held list for each table entry; any table quest that no held
			// m_iQuestIndex matches goes into remainList.
			for (int i = 0; i < dControl.listQuest.Count; i++)
			{
				bool flag = false;
				for (int k = 0; k < list.Count; k++)
				{
					if (dControl.listQuest[i].Num == list[k].m_iQuestIndex)
					{
						flag = true;
						break;
					}
				}
				if (flag == false)
				{
					remainList.Add(dControl.listQuest[i].Num);
				}
			}
			if (remainList.Count > 0)
			{
				// Random.Range with int arguments excludes the upper bound, so the pick always
				// falls inside remainList.
				int randIndex = remainList[UnityEngine.Random.Range(0, remainList.Count)];
				pUserControl.UpdateQuest(randIndex);
			}
			return;
		}

		//퀘스트가 없다.
		pUserControl.UpdateQuest(dControl.MakeQuest());
	}
	/// <summary>
	/// Runs only offline, and calls AddInvenItem for every default inventory entry in the table,
	/// passing its Num, parts_menu and sub_part.
	/// </summary>
	void UpdateInven()
	{
		//네트워크에 연결되지 않은 상태에서만 기본 보유 아이템을 갱신해줍니다
		if (CSingletonMono<CNetwork>.Instance.network_status())
			return;

		CDataControl dControl = (CDataControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_DATA_CONTROL);

		for (int i = 0; i < dControl.listInven.Count; i++)
		{
			pUserControl.AddInvenItem(dControl.listInven[i].Num, 
				dControl.listInven[i].parts_menu, 
				dControl.listInven[i].sub_part);
		}
	}

	/// <summary>
	/// These overloads resolve a language text ID before building the popup.
	/// </summary>
	void PopupMessage(int message, string action)
	{
		//오류팝업
		PopupMessage(pLangControl.GetText(message), action);
	}

	void PopupCheck(int message, string confirm, string cancel)
    {
		//확인팝업
		PopupCheck(pLangControl.GetText(message), confirm, cancel);
	}

	/// <summary>
	/// 패치 경고용
	/// </summary>
	/// <param name="message">메세지</param>
	/// <param name="action">행동</param>
	void PopupMessage(string message, string action)
	{
		// The OK button and the background both run the same action, so tapping outside the popup
		// counts as confirming.
		pVisualControl.AddPopupUI("global_prefabs/", "p_ok_base", CChildUI.EChildID.none, "Anchor");

		EditUILabelText("txt_ok_base", message);
		EditButtonTrigger("btn_ok_base_ok", this, action);
		EditButtonTrigger("ok_base_bg", this, action);
	}

	void PopupCheck(string message, string confirm, string cancel)
    {
		// The background runs the cancel action, the same as the no button.
		pVisualControl.AddPopupUI("global_prefabs/", "p_no_base", CChildUI.EChildID.none, "Anchor");
		
		EditUILabelText("txt_no_base", message);
		EditButtonTrigger("btn_no_base_ok", this, confirm);
		EditButtonTrigger("btn_no_base_no", this, cancel);
		EditButtonTrigger("no_base_bg", this, cancel);
    }

	void RemovePopupMessage()
	{
		RemovePopupUI("p_ok_base(Clone)");
	}

	void RemovePopupCheck()
	{
		RemovePopupUI("p_no_base(Clone)");
	}

	/// <summary>
	/// Resets the counters and the popup guard so Update starts a new five-try cycle, and makes one
	/// attempt right away.
	/// </summary>
	void fn_retry_connect()
	{
		RemovePopupUI("p_no_base(Clone)");
		
		m_connect_idle = 0f;
		m_try_count = 0;
		m_wait_connect = false;

		CSingletonMono<CNetwork>.Instance.TryConnect();
	}

	/// <summary>
	/// Replaces the choice popup with a notice, and its OK leads into fn_local_process.
	/// </summary>
	void fn_local_connect()
	{
		RemovePopupUI("p_no_base(Clone)");

		PopupMessage(10259, "fn_local_process");
	}

	void fn_local_process()
	{
		RemovePopupUI("p_ok_base(Clone)");

		login_local();
	}

	#endregion

	#endregion
	#region BUTTON
	/// <summary>
	/// Hides the type buttons and shows loading. For Google, the service manager is created if
	/// missing, and the type and id are stored only when initialisation and token retrieval both
	/// succeed. m_login_select is set in every case, so after a failure the earlier type and id
	/// stay in use.
	/// </summary>
	void fn_login_type(E_LOGIN_TYPE login_type)
	{
		ActiveUI("btn_type_google", false);
		ActiveUI("btn_type_guest", false);

		CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(this);
		if (login_type == E_LOGIN_TYPE.GOOGLE)
		{
			//구글 로그인
			CServiceManager cServiceManager = CSingletonMono<CServiceManager>.Instance;
			if (cServiceManager == null)
			{
				cServiceManager = CSingletonMono<CServiceManager>.newInstance;
			}
			cServiceManager.Initialize(result =>
			{
				if (result)
				{
					string idToken = string.Empty;
					if (CSingletonMono<CServiceManager>.Instance.GoogleLoginID(out idToken))
					{
						m_eLoginType = E_LOGIN_TYPE.GOOGLE;
						pUserControl.SetLoginId(1, idToken);
					}
				}
				m_login_select = true;
			});
		}
		else
		{
			//비회원 로그인
			m_eLoginType = E_LOGIN_TYPE.GUEST;
			// Guest logins use the device's unique identifier as the login id, with type 0.
			pUserControl.SetLoginId(0, SystemInfo.deviceUniqueIdentifier);

			m_login_select = true;
		}
	}

	//게임 시작 버튼 눌림
	void fn_login()
	{
		CUserInfo pUI = pUserControl.GetUserInfo();
		// The game can't start without a nickname; the nickname child UI opens instead.
		if (string.IsNullOrEmpty(pUI.Nick))
		{
			//닉네임 설정 시작
			CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);
			AddChildUI(CChildUI.EChildID.nickname);
			return;
		}

		//트래킹 - 클라이언트 로그인 횟수
		pTrackControl.track_event("Login");
		
		//생성 로그인에서는 로드 퀘스트를 없애야 하기 때문에 
		//여기서 다시 리스트를 갱신해준다
		UpdateQuest();

		//... 동일하게 보유 아이템도 갱신해준다
		UpdateInven();

		//파일 쓰기
		CSingleton<CFileControl>.Instance.SaveAccount();

		//로컬모드 라면 인게임 진입
		if (pUserControl.ModeLocal)
		{
			// Local mode goes straight to the main scene.
			StartCoroutine(LoadSceneAsync(CDefine.strSceneMain, 0.0f));
		}
		else
		{
			CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(this);

			Action action = () =>
			{
				StartCoroutine(LoadSceneAsync(CDefine.strSceneMain, 0.0f));
			};

			// The handler is set before goLogin so the scene load runs when the server-move
			// response arrives.
			CSingletonMono<CNetwork>.Instance.onResponseMoveServer = action;
			CSingletonMono<CNetwork>.Instance.goLogin();
		}
	}

	void fn_exitgame()
	{
		Application.Quit();
	}

	/// <summary>
	/// Closes the check popup and returns to the ready-to-play state.
	/// </summary>
	void fn_ui_close()
	{
		RemovePopupUI("p_no_base(Clone)");
		ActiveStart();
	}

	#endregion
	#region PATCH

	/// <summary>
	/// The callback CAssetControl calls as the patch state changes. ready_patch shows a forced
	/// confirmation whose only exit starts the download. complete_patch loads bundles, then, inside
	/// the table-load callback, loads table data, sets bundle paths, unloads the "streaming" asset
	/// and only then runs patch_complete. error_patch writes the state and error text to the status
	/// label.
	/// </summary>
	void state_patch()
	{
		switch (CAssetControl.ePatchState)
		{
			case CAssetControl.state_patch.ready_patch:

				{
					EditUILabelText("txt_status", "Updating...");

					//패치가 필요하기 때문에 준비된 상태다.
					GameObject go = GameObject.Instantiate(CAssetControl.Load<GameObject>("global_prefabs/p_ok_base"));
					if (go == null)
						return;

					//오픈 하고
					AddDynamicUI(go.transform, "Anchor", string.Empty);

					//패치시작 콜백설정
					AddPopupUI("p_ok_base(Clone)", CChildUI.EChildID.none);
					EditUILabelText("txt_ok_base", "This app needs to be updated\nWe recommand using Wifi");
					EditButtonTrigger("btn_ok_base_ok", this, "fn_start_patch");

					//확인창으로부터 벗어나기 못하게 만든다
					SetUIButtonEnabled("ok_base_bg", false);
				}
				break;
			case CAssetControl.state_patch.complete_patch:
				{
					EditUILabelText("txt_status", "Extracting...");
					
					patch_process();
					//패치 완료! 번들 로드중
					CAssetControl.BundleLoadProcess();

					//테이블 로드 최후의 순간까지 번들 유지
					CSingletonMono<TableLoad>.newInstance.DoTableLoad(() =>
					{
						CDataControl dataControl = (CDataControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_DATA_CONTROL);
						dataControl.LoadTableData();

						//에셋 패스 담고
						CAssetControl.SettingBundle();

						//시작 불러올 스트림에셋 파일 메모리에서 내림
						CAssetControl.UnloadStream("streaming");

						//끝
						patch_complete();
					});
				}
				break;
			case CAssetControl.state_patch.error_patch:
				{
					// Shows the state name and message, e.g. "error_patch : " followed by the
					// error text.
					EditUILabelText("txt_status", SbString(CAssetControl.ePatchState, " : " + CAssetControl.strErrorMessage));
				}
				break;
		}
	}
	void patch_process()
	{
		// iCountFile is shown one higher, so with 0 of 12 files done the label reads "1/12".
		// fProgress runs from 0 to 1, so 0.42 shows as 42 percent, while the slider takes the
		// fraction directly.
		EditUILabelText("txt_filecount", SbString(CAssetControl.iCountFile + 1, "/", CAssetControl.iTotalFile));
		EditUILabelText("txt_percent", SbString(CAssetControl.fProgress * 100.0f, "%"));
		EditUISliderValue("patch_slider", CAssetControl.fProgress);
	}

	/// <summary>
	/// If the account already chose a login type, that choice is replayed through fn_login_type
	/// with the loading popup left open; otherwise the loading popup closes and both type buttons
	/// appear.
	/// </summary>
	void patch_complete()
	{
		//기본적인 닉네임 UI관리 부분은 최대한 넣지 않고
		//여기에 처리한다
		//패치 그룹 비우기
		ActiveUI("patch_group", false);
		EditUILabelText("txt_status", 10228);

		//이미 로그인 선택이 된 상태
		if (pUserControl.LoginSelect())
		{
			ActiveUI("btn_type_google", false);
			ActiveUI("btn_type_guest", false);

			m_eLoginType = (E_LOGIN_TYPE)pUserControl.LoginType();
			fn_login_type(m_eLoginType);
		}
		else
		{
			//어느정도 완료되면 로딩화면을 닫아준다
			CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);

			//로그인 타입 버튼 진입 가능하게 설정
			ActiveUI("btn_type_google", true);
			ActiveUI("btn_type_guest", true);
		}
	}


	//패치 시작
	void fn_start_patch()
	{
		// Closes the update notice, shows the progress group and starts the download, which
		// reports back through state_patch again.
		RemovePopupUI("p_ok_base(Clone)");

		ActiveUI("patch_group", true);
		EditUILabelText("txt_status", "Downloading...");

		//패치 시작!
		CAssetControl.DownloadProcess(this, this.state_patch);
	}

	//스토어로 링크
	void fn_link_playstore()
	{
		// Reached only from the required-update popup.
		Application.OpenURL("market://details?id=com.dravitix.gfa");
	}

	#endregion
}
