/*
 * Runs the main menu scene: Awake sets frame pacing and initializes the client and UI, and Start
 * caches the client's controls, fills the labels, binds buttons to handler names and installs
 * network response delegates. Most online buttons share one pattern: show the loading popup, store
 * a delegate in CNetwork's single onResponseMoveServer slot, then call goLogin or goLobby, so the
 * latest assignment decides what the move response does. Rewards cycle through
 * process_main_reward, the quest reward response and fn_quest_next until no finished quest
 * remains, then check_rank_reward runs. Update pumps the client and UI each frame and routes
 * Escape to EscProcess.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CMainUI : CUI
{
	/// <summary>
	/// Tutorial page counter, static so every CMainUI shares it; fn_help_open sets it to 0 and
	/// fn_next_tutorial increments before loading, so the first image a tap brings up is
	/// tutorial_1.
	/// </summary>
	static int tutorial_index = 0;

	private void OnDestroy()
	{
		baseOnDestroy();
	}

	private void Awake()
	{
		// vSyncCount must be 0 for Unity to honor targetFrameRate, which then caps the menu at 60
		// frames per second.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;

		m_strThisScene = CDefine.strSceneMain;

		// Runs in Awake, ahead of Start, which reads every control from this same client.
		CSingleton<CClient>.Instance.Init();
		this.InitUI();

		this.Init3DUI();
	}

	/// <summary>
	/// Filled in Start; the handlers below assume Start has run, and the direct casts there throw
	/// if a lookup returns a different control type.
	/// </summary>
	CDataControl		pDataControl;
	CGameControl		pGameControl;
	CUserControl		pUserControl;
	CVisualControl		pVisualControl;
	CQuestControl		pQuestControl;
	CLanguageControl	pLangControl;
	CTrackingControl	pTrackControl;

	private void Start()
	{
		CAssetControl.EditorMaterial();

		this.pDataControl	= (CDataControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_DATA_CONTROL);
		this.pGameControl	= (CGameControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_GAME_CONTROL);
		this.pUserControl	= (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
		this.pVisualControl	= (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
		this.pQuestControl	= (CQuestControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_QUEST_CONTROL);
		this.pLangControl	= (CLanguageControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_LANG_CONTROL);
		this.pTrackControl 	= (CTrackingControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_TRACK_CONTROL);

		CUserInfo pUserInfo = this.pUserControl.GetUserInfo();
		pUserInfo.SetRank();

		this.ActiveUI("btn_market",false);
		this.ActiveUI("btn_design", false);

		// Written here as well as in ProfileUpdate, because ProfileUpdate skips all of its labels
		// when the user info is null or its icon index is missing from Table.Icon.
		this.EditUILabelText("txt_gold", CDefine.InsertComma(this.pUserControl.GetGold()));
		this.EditUILabelText("txt_dust", CDefine.InsertComma(this.pUserControl.GetPowder()));
		this.EditUILabelText("txt_btn_friendcount", this.pUserControl.FriendCount.ToString());
		this.EditUILabelText("txt_player_id", pUserInfo.Nick);
		this.EditUILabelText("txt_player_rank", pUserInfo.GetRank());
		// Handlers are named by string, so renaming any fn_ method also means updating its string
		// here or in the other EditButtonTrigger calls.
		this.EditButtonTrigger("btn_profile", this, "fn_profile");
		this.EditButtonTrigger("btn_play", this, "fn_select_mode");
		this.EditButtonTrigger("btn_collection", this, "fn_collection");
		this.EditButtonTrigger("btn_scratch", this, "fn_scratch");
		this.EditButtonTrigger( "btn_option", this, "fn_option" );
		this.EditButtonTrigger( "btn_friendlist", this, "fn_friendlist" );
		this.EditButtonTrigger( "btn_cashshop", this, "fn_cashshop" );
		this.EditButtonTrigger( "btn_coordi", this, "fn_coordi" );
		this.EditButtonTrigger( "btn_help", this, "fn_help_open" );
		this.EditButtonTrigger( "btn_notice", this, "fn_news" );
		this.EditButtonTrigger( "btn_quest", this, "fn_quest" );

		this.ProfileUpdate();

		// Only closes the loading popup on success; any result other than 1 sends a bug report
		// carrying the user id and the result.
		CSingletonMono<CNetwork>.Instance.onResponseUserUpdate = delegate(int value)
		{
			CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);

			if( value != 1 )
			{
				string strLog = "event : request_user_update, result : " + value;
				CSingletonMono<CNetwork>.Instance.RequestBugReport(this.pUserControl.UserID, 0, strLog );
				return; // 실패
			}
		};

		CSingletonMono<CNetwork>.Instance.onResponseRoomInfo = delegate( RemoteClass.CRoom roomInfo )
		{
			this.pGameControl.SetMultiplay( true );
			this.pGameControl.UpdateNetRoomInfo(roomInfo);

			CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);
			this.GoToLobby();
		};

		// Only result 1001 goes on to fn_makeroom; any other result just closes the loading popup.
		CSingletonMono<CNetwork>.Instance.onResponseReturn = delegate( int result )
		{
			CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);

			if( result != 1001 ) { return; }
			fn_makeroom();
		};

		CSingletonMono<CNetwork>.Instance.onResponseFriendAccess = delegate(List<RemoteClass.SCAccess> Access)
		{
			if( Access == null ) { return; }

			this.pUserControl.UpdateNetFriendAccess(Access);
		};

		// Part of a chain started by RequestFriendReqList: the request list is stored, then friend
		// access is requested, and its response feeds UpdateNetFriendAccess; a null list stops the
		// chain.
		CSingletonMono<CNetwork>.Instance.onResponseFriendReqList = delegate(List<RemoteClass.UserDataSync> list)
		{
			if( list == null ) { return; }

			pUserControl.UpdateNetFriendReq( list );
			CSingletonMono<CNetwork>.Instance.RequestFriendAccess();
		};

		// On success the quest is removed and assets updated before the popup is shown and the
		// account saved; a failed result only files a bug report, so the reward loop stops until
		// process_main_reward runs again.
		CSingletonMono<CNetwork>.Instance.onResponseQuestReward = delegate(int result, int index, RemoteClass.UserAssets assets)
		{
			if( result != 1 )
			{
				string strLog = "event : request_quest_reward," + "quest : " + index + ",result : " + result;
				CSingletonMono<CNetwork>.Instance.RequestBugReport(this.pUserControl.UserID, 0, strLog );
				return; // 실패
			}

			pUserControl.RemoveQuest( index );
			pUserControl.UpdateAsset( assets );
			display_quest_reward( index );
			CSingleton<CFileControl>.Instance.SaveAccount();
		};

		// In local mode the network-dependent buttons are disabled and neither the friend requests
		// nor the reward check are started.
		if( pUserControl.ModeLocal )
		{
			this.SetUIButtonEnabled( "btn_play", false );
			this.SetUIButtonEnabled( "btn_collection", false );
			this.SetUIButtonEnabled( "btn_scratch", false );
			this.SetUIButtonEnabled( "btn_cashshop", false );
		}
		else
		{
			CSingletonMono<CNetwork>.Instance.RequestFriendReqList();
			this.process_main_reward();
		}

		this.pTrackControl.track_event( "Main" );

		//--Tutorial
		CTutorialControl pTutoControl = (CTutorialControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_TUTORIAL_CONTROL);
		pTutoControl.ActiveTutorial(m_strThisScene);
	}

	/// <summary>
	/// Child UIs are asked in dictionary order and the first whose Escape returns true consumes the
	/// key; with no children, or none handling it, the title scene is loaded.
	/// </summary>
	public void EscProcess()
	{
		bool esc = false;
		foreach(CChildUI ui in m_dicChildUI.Values)
		{
			esc = ui.Escape();
			if( esc == true )
			{ break; }
		}
		if( esc == true )
		{ return; }

		this.StartCoroutine( this.LoadSceneAsync( CDefine.strSceneTitle, 0.0f) );
	}

	private void Update()
	{
		CSingleton<CClient>.Instance.Update();
		this.UpdateUI();

		if( Input.GetKeyDown(KeyCode.Escape) == true )
		{
			EscProcess();
		}
	}

	/// <summary>
	/// Skipped while CheckTutorial reports a tutorial for this scene. The delegate is stored before
	/// the request goes out, and the popup opens only when the result is 1 and rewardcount is above
	/// 0.
	/// </summary>
	void check_rank_reward()
	{
		CTutorialControl pTutoControl = (CTutorialControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_TUTORIAL_CONTROL);
		if( pTutoControl.CheckTutorial(m_strThisScene) == true )
		{ return; }

		CSingletonMono<CNetwork>.Instance.onResponseDailyRank = 
		delegate( int result, int point, RemoteClass.UserReward reward, RemoteClass.UserAssets assets )
		{
			if( result != 1 ) { return; }
			if( reward.rewardcount <= 0 ) { return; }

			this.pVisualControl.AddPopupUI( "prefabs/main/", "popup_rank_reward");
			// The popup is closed by its instance name, which carries Unity's "(Clone)" suffix
			// from instantiation.
			this.EditButtonTrigger("btn_rank_reward", this, "fn_ui_close", "popup_rank_reward(Clone)");

			RewardItem( point, reward, assets );
		};

		CSingletonMono<CNetwork>.Instance.RequestDailyRank();
	}

	private void RewardItem( int point, RemoteClass.UserReward reward, RemoteClass.UserAssets assets )
	{
		CUserInfo pUserInfo = this.pUserControl.GetUserInfo();
		// The rank is read before ResetRank runs below, so the text names the rank held before the
		// reset; text 10187 holds a "#[rankname]" placeholder that receives it.
		string strRank = pLangControl.GetText( pUserInfo.GetRank() );
		string strReward = pLangControl.GetText( 10187 );
		strReward = strReward.Replace("#[rankname]", strRank);
		this.EditUILabelText("txt_rank_itemname", strReward);
		string strDate;
		try
		{
			// If the current culture cannot give a month name, the label falls back to "undefined"
			// followed by " Season " and the current year.
			strDate = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(System.DateTime.Now.Month);
		}
		catch
		{
			strDate = "undefined";
		}
		this.EditUILabelText("txt_rank_name", strDate + " Season " + System.DateTime.Now.Year);
		this.ActiveUI("img_rank_item0", false);
		this.ActiveUI("img_rank_item1", true);
		this.ActiveUI("img_rank_item2", false);
		// No space is inserted, so a rewardcount of 50 shows as "50Credits".
		this.EditUILabelText("count_rank_item", "" + reward.rewardcount + "Credits");

		// Local state is updated only after the server reported success, then ProfileUpdate
		// redraws the rank, gold and dust labels.
		this.pUserControl.ResetRank();
		this.pUserControl.AddPoint( point );
		this.pUserControl.UpdateAsset( assets );
		this.ProfileUpdate();
	}

	/// <summary>
	/// The loading popup opens here and is closed by the move-server delegate, so a response that
	/// never arrives leaves it open.
	/// </summary>
	void process_main_reward()
	{
		CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(this);

		CSingletonMono<CNetwork>.Instance.onResponseMoveServer = delegate()
		{
			CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);

			List<CQuest> list = pUserControl.GetQuestList();
			if( list == null ) { return; }

			bool reward = false;
			// Finds the first listed quest whose data exists and whose count has reached
			// clearcount (clearcount 5, count 5 qualifies; count 4 is skipped) and requests only
			// that reward; the rest come when fn_quest_next runs this again.
			for(int i=0; i<list.Count; i++)
			{
				Quest quest = pDataControl.GetQuest( list[i].m_iQuestIndex );
				if( quest == null ) { continue; }
				if( quest.clearcount > list[i].m_iCount ) { continue; }

				reward = true;
				CSingletonMono<CNetwork>.Instance.RequestQuestReward( quest.Num );
				break;
			}

			// Rank rewards are checked only once no finished quest is left; a null quest list
			// returns before this, so no rank check happens then.
			if( reward == false ) { check_rank_reward(); }
		};

		CSingletonMono<CNetwork>.Instance.goLogin();
	}

	void display_quest_reward( int index )
	{
		Quest quest = pDataControl.GetQuest( index );
		if( quest == null ) { return; }

		e_questgroup group = (e_questgroup)quest.questgroup;

		this.pVisualControl.AddPopupUI( "prefabs/main/", "popup_quest_reward");

		// The back button is bound 1.5 seconds later, so tapping the popup does nothing until
		// then.
		this.Invoke("quest_button_link", 1.5f);
		this.EditUILabelText( "txt_reward_quest_title", quest.code_name);
		this.EditUILabelText( "txt_reward_quest_content", quest.code_content);
		this.EditUILabelText( "txt_reward_quest_process", "" + quest.clearcount + "/" + quest.clearcount ); // 완료가 떠야하니, 이렇게 처리
		this.EditUILabelText( "txt_reward_quest_reward", "" + quest.reward );
		// 별점 표시
		if( quest.reward > 300 )
		{
			this.EditUISprite( "img_reward_quest_reward", "quest_stars_" + 5 );
			this.EditUISprite( "img_reward_quest_shadow", "quest_stars_" + 5 + "_shadow" );
		}
		else if( quest.reward > 100 && quest.reward <= 300 )
		{
			this.EditUISprite( "img_reward_quest_reward", "quest_stars_" + 3 );
			this.EditUISprite( "img_reward_quest_shadow", "quest_stars_" + 3 + "_shadow" );
		}
		else
		{
			this.EditUISprite( "img_reward_quest_reward", "quest_stars_" + 2 );
			this.EditUISprite( "img_reward_quest_shadow", "quest_stars_" + 2 + "_shadow" );
		}

		if( group == e_questgroup.special )
		{
			// 특별퀘스트 (흰색바탕)
			this.ActiveUI( "bg_reward_quest_normal", false );
			this.ActiveUI( "bg_reward_quest_special", true );
			this.EditUISprite( "img_reward_quest_back", "quest_stars_e_box" );
			this.SetColor( "img_reward_quest_back", Color.white );
			this.SetColor( "txt_reward_quest_title", Color.black );
		}
		else
		{
			// 메인퀘스트 (검은색바탕)
			this.ActiveUI( "bg_reward_quest_normal", true );
			this.ActiveUI( "bg_reward_quest_special", false );
			this.EditUISprite( "img_reward_quest_back", "quest_stars_box" );
			this.SetColor( "txt_reward_quest_title", Color.white );

			List<CQuest> list = this.pUserControl.GetQuestList();
			// Slot is the quest's position in the user's quest list; 1 gives blue, 2 gives red,
			// and 0 or a quest not found in the list keeps slot 0 and gets the yellow default.
			int slot = 0;
			for( int i = 0; i<list.Count; i++ )
			{
				if( list[i].m_iQuestIndex == quest.Num ) { slot = i; break; }
			}
			switch( slot )
			{
			case 1:	this.SetColor( "bg_reward_quest_normal", new Color32(1, 95, 227,255) );
					this.SetColor( "img_reward_quest_back", new Color32(88, 121, 255,255) );
					break;
			case 2:	this.SetColor( "bg_reward_quest_normal", new Color32(225, 1, 1,255) );
					this.SetColor( "img_reward_quest_back", new Color32(255, 117, 88,255) );
					break;
			default:this.SetColor( "bg_reward_quest_normal", new Color32(226, 181, 0,255) );
					this.SetColor( "img_reward_quest_back", new Color32(255, 236, 88,255) );
				break;
			}
		}
	}

	void quest_button_link()
	{
		this.EditButtonTrigger( "quest_reward_back", this, "fn_quest_next" );
	}

	void fn_select_mode()
	{
		this.pVisualControl.AddPopupUI( "prefabs/ui/", "popup_playmode" );
		// Each mode button passes its EGAME value to fn_lobby; draft and alien are disabled right
		// after binding, leaving only standard usable.
		this.EditButtonTrigger("btn_mode1", this, "fn_lobby", CDefine.EGAME.standard );
		this.EditButtonTrigger("btn_mode2", this, "fn_lobby", CDefine.EGAME.draft );
		this.EditButtonTrigger("btn_mode3", this, "fn_lobby", CDefine.EGAME.alien );
		this.EditButtonTrigger("btn_cancel", this, "fn_ui_close", "popup_playmode(Clone)" );
		this.EditButtonTrigger("playmode_panel", this, "fn_ui_close", "popup_playmode(Clone)" );

		SetUIButtonEnabled( "btn_mode2", false );
		SetUIButtonEnabled( "btn_mode3", false );
	}

	void fn_lobby( CDefine.EGAME mode )
	{
		CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(this);
		// The delegate captures mode so fn_play receives the choice once the lobby move answers.
		CSingletonMono<CNetwork>.Instance.onResponseMoveServer = delegate()
		{
			CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);
			this.fn_play( mode );
		};
		CSingletonMono<CNetwork>.Instance.goLobby( mode );
	}

	void fn_single()
	{
		// Offline standard game: a fresh theme and tutorial sync data built from the user id are
		// loaded before the lobby scene opens.
		this.pGameControl.SetMultiplay(false);
		this.pGameControl.SetGameMode( CDefine.EGAME.standard );

		Theme theme = this.pDataControl.MakeTheme();
		this.pGameControl.ThemeUpdate( theme );

		List<RemoteClass.RoomDataSync> list = this.pGameControl.MakeTutorialData( this.pUserControl.UserID );
		this.pGameControl.UpdateNetSyncData( list );
		this.StartCoroutine( this.LoadSceneAsync( CDefine.strSceneLobby, 0.0f) );
	}

	void fn_news()
	{
		this.AddChildUI(CChildUI.EChildID.news);
	}

	void fn_quest()
	{
		this.AddChildUI( CChildUI.EChildID.quest );
	}

	void fn_profile()
	{
		// With no network nothing happens, and no loading popup is shown; the same check guards
		// the other online buttons.
		if( CSingletonMono<CNetwork>.Instance.network_status() == false )
		{ return; }

		CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(this);
		CSingletonMono<CNetwork>.Instance.onResponseMoveServer = delegate()
		{
			CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);
			this.AddChildUI( CChildUI.EChildID.profile );
		};
		CSingletonMono<CNetwork>.Instance.goLogin();
	}

	void fn_play( CDefine.EGAME mode )
	{
		// Clears the shared move-server handler, as fn_makeroom does, so the move into the room
		// server does not run fn_play again from there.
		CSingletonMono<CNetwork>.Instance.onResponseMoveServer = null;
		this.pGameControl.SetGameMode( mode );
		CSingletonMono<CNetwork>.Instance.setRoomAutoMatch( (byte)mode );
	}

	void fn_makeroom()
	{
		// The loading popup stays open here; onResponseRoomInfo closes it and loads the lobby once
		// the room exists. The mode byte sent is whatever fn_play last set.
		CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(this);
		CSingletonMono<CNetwork>.Instance.onResponseMoveServer = null;

		this.pGameControl.SetMultiplay( true );

		Theme theme = this.pDataControl.MakeTheme();
		CSingletonMono<CNetwork>.Instance.setRoomMake( theme.Num, this.pGameControl.GetGameModeByte() );
	}

	void GoToLobby()
	{
		this.StartCoroutine( this.LoadSceneAsync( CDefine.strSceneLobby, 0.0f) );
	}

	void fn_collection()
	{
		if( CSingletonMono<CNetwork>.Instance.network_status() == false )
		{ return; }

		// Collection prefabs are loaded before the login move so the collection child UI can use
		// them when the delegate adds it.
		CAssetControl.LoadObjectDependAll("prefabs_collect");
		CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(this);
		CSingletonMono<CNetwork>.Instance.onResponseMoveServer = delegate()
		{
			CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);
			this.ActiveUI( "main_effect", false );
			this.AddChildUI( CChildUI.EChildID.collection );
		};
		CSingletonMono<CNetwork>.Instance.goLogin();
	}

	void fn_scratch()
	{
		if( CSingletonMono<CNetwork>.Instance.network_status() == false )
		{ return; }

		CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(this);
		CSingletonMono<CNetwork>.Instance.onResponseMoveServer = delegate()
		{
			CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);
			this.ActiveUI( "main_effect", false );
			this.AddChildUI( CChildUI.EChildID.scratch );
		};

		CSingletonMono<CNetwork>.Instance.goLogin();
	}

	void fn_option()
	{
		this.AddChildUI( CChildUI.EChildID.option );
	}

	void fn_exit()
	{
		// Confirmation popup with text 10140; OK quits the application, while the No button or the
		// background only close it.
		this.pVisualControl.AddPopupUI( "global_prefabs/", "p_no_base" );
		this.EditUILabelText("txt_no_base", 10140);
		this.EditButtonTrigger( "btn_no_base_ok", this, "fn_exitgame" );
		this.EditButtonTrigger( "btn_no_base_no", this, "fn_ui_close", "p_no_base(Clone)" );
		this.EditButtonTrigger( "no_base_bg", this, "fn_ui_close", "p_no_base(Clone)" );
	}

	void fn_friendlist()
	{
		if( CSingletonMono<CNetwork>.Instance.network_status() == false )
		{ return; }

		CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(this);
		CSingletonMono<CNetwork>.Instance.onResponseMoveServer = delegate()
		{
			CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);
			this.AddChildUI( CChildUI.EChildID.friendlist );
		};
		CSingletonMono<CNetwork>.Instance.goLogin();
	}

	void fn_cashshop()
	{
		if( CSingletonMono<CNetwork>.Instance.network_status() == false )
		{ return; }

		CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(this);
		CSingletonMono<CNetwork>.Instance.onResponseMoveServer = delegate()
		{
			CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);
			this.AddChildUI( CChildUI.EChildID.cashshop );
		};
		CSingletonMono<CNetwork>.Instance.goLogin();
	}

	void fn_quest_next()
	{
		// Closing the reward popup reruns process_main_reward, which logs in again and requests
		// the next finished quest, if any.
		this.RemovePopupUI("popup_quest_reward(Clone)", true);
		this.ProfileUpdate();
		process_main_reward();
	}

	void fn_exitgame()
	{
		Application.Quit();
	}

	void fn_market()
	{
		if( CSingletonMono<CNetwork>.Instance.network_status() == false )
		{ return; }

		CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(this);
		CSingletonMono<CNetwork>.Instance.onResponseMoveServer = delegate()
		{
			CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);
			this.StartCoroutine( this.LoadSceneAsync( CDefine.strSceneShop, 0.0f) );
		};
		CSingletonMono<CNetwork>.Instance.goLogin();
	}

	void fn_coordi()
	{
		// Builds sync data outside multiplayer before loading the coordi scene.
		this.pGameControl.SetMultiplay(false);
		List<RemoteClass.RoomDataSync> list = this.pGameControl.MakeNetSyncData();
		this.pGameControl.UpdateNetSyncData( list );
		this.StartCoroutine( this.LoadSceneAsync( CDefine.strSceneCoordi, 0.0f) );
	}


	void fn_help_open()
	{
		tutorial_index = 0;
		this.pVisualControl.AddPopupUI( "prefabs/ui/", "popup_tutorial" );
		this.EditButtonTrigger("tutorial_bg", this, "fn_next_tutorial");
		this.EditButtonTrigger("btn_tutorial_skip", this, "fn_help_close");
		this.ActiveUI("btn_tutorial_skip", true);
	}

	void fn_next_tutorial()
	{
		tutorial_index ++;

		// Pages are loaded by number until one is missing; when tutorial_N+1 returns null the
		// popup closes.
		Texture2D tex = CAssetControl.Load<Texture2D>("texture/tutorial/tutorial_" + tutorial_index);
		if( tex == null ) { fn_help_close(); return; }
		this.EditUITexture( "tutorial_image" , tex );
	}

	void fn_help_close()
	{
		// After the help popup closes, tutorial mode is processed and the reward check is started
		// again, with its loading popup.
		RemovePopupUI("popup_tutorial(Clone)", true);
		pQuestControl.process_tutorial_mode();
		process_main_reward();
	}


	public void fn_ui_close( string ui )
	{
		// The name must include the "(Clone)" suffix, as the callers pass it.
		RemovePopupUI(ui, true);
	}

	public void ProfileUpdate()
	{
		// Returns before touching any label if the user info is null or its icon index has no
		// Table.Icon entry.
		CUserInfo info = pUserControl.GetUserInfo();
		if( info == null ) { return; }

		if( Table.Icon.ContainsKey( info.IconIndex ) == false )
		{ return; }

		this.EditUISprite("profile_icon_main", Table.Icon[info.IconIndex].sprite);
		this.EditUILabelText("txt_count", this.pUserControl.FriendCount.ToString());
		this.EditUILabelText("txt_btn_friendcount", this.pUserControl.FriendCount.ToString());
		this.EditUILabelText("txt_player_rank", info.GetRank());
		this.EditUILabelText("txt_gold", CDefine.InsertComma(this.pUserControl.GetGold()));
		this.EditUILabelText("txt_dust", CDefine.InsertComma(this.pUserControl.GetPowder()));
	}

	void ActionTutorial_1()
	{
		// Each ActionTutorial_ method rebinds the shared t_white overlay to a different handler,
		// so the one that ran last decides what the next tap does.
		this.EditButtonTrigger("t_white", this, "fn_process_tutorial1");
	}

	void ActionTutorial_50()
	{
		this.EditButtonTrigger("t_white", this, "fn_single_tutorial");
	}

	void ActionTutorial_49()
	{
		this.EditButtonTrigger("t_white", this, "fn_process_tutorial49");
	}



	void fn_process_tutorial()
	{
		CTutorialControl pTutoControl = (CTutorialControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_TUTORIAL_CONTROL);
		// Advances the tutorial; the two methods below pair this with opening coordi or the mode
		// popup.
		pTutoControl.NextTutorial();
	}
	void fn_process_tutorial1()
	{
		this.fn_process_tutorial();
		this.fn_coordi();
	}
	void fn_process_tutorial49()
	{
		this.fn_process_tutorial();
		this.fn_select_mode();
	}
	void fn_single_tutorial()
	{
		// Advances the tutorial as fn_process_tutorial does, then starts the offline tutorial
		// game.
		CTutorialControl pTutoControl = (CTutorialControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_TUTORIAL_CONTROL);
		pTutoControl.NextTutorial();
		this.fn_single();
	}

}
