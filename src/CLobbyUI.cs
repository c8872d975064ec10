/*
 * Runs the lobby screen where players wait for a match to start. Start registers callbacks on
 * CNetwork for room state, room info, server time, game start, chat, pokes and friend requests,
 * and each callback turns a server message into UI updates. Chat and system lines go into a fixed
 * pool of rows that default_setting builds once. The two add_list_scroll overloads reuse those
 * rows in a ring, stacking each new row lower and setting auto_scrollup so Update slides the rows
 * up. When the room turns ready, SettingStartGameInfo turns the room's creation time and the
 * server clock offset into a deadline that FixedUpdate polls through CheckTimer, ending in
 * fn_gamestart. Tutorial steps drive the same chat and timer paths with scripted users.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

using Debug = UnityEngine.Debug;
using System.IO.Compression;
using UnityEngine.Purchasing;

public class CLobbyUI : CUI
{
    /// <summary>
    /// Seconds between room creation and game start. SettingStartGameInfo subtracts the time
    /// already elapsed from it, and TutorialGameStart uses it unchanged.
    /// </summary>
    static readonly int idle_lobby_time = 10;
    /// <summary>
    /// Static, so it is shared by every instance of this class. SettingStartGameInfo overwrites it
    /// with the room's parsed creation time.
    /// </summary>
    static DateTime  room_time = DateTime.Now;
    /// <summary>
    /// Last whole second the countdown animated. CheckTimer resets it to 6 when the timer ends, so
    /// the next countdown animates from 5 down.
    /// </summary>
    int m_iVisualTime = 6;
    /// <summary>
    /// Static list of the three non-local users picked by ActionTutorial_23 and read again by
    /// ActionTutorial_25.
    /// </summary>
    static List<Guid> m_listTutorial = new List<Guid>();
    
    /// <summary>
    /// One pooled chat row. go and tran are the instantiated prefab, label and sprite are its text
    /// and bubble, and key is the suffix ("_0", "_1", ...) appended to the row's child widget names
    /// for GetUI lookups.
    /// </summary>
    struct chat_element
    {
        public GameObject go;
        public Transform tran;
        public UILabel label;
        public UISprite sprite;
        public string key;
    }

    /// <summary>
    /// Mirrors the numeric room.status. Only ready is acted on here, and the 1 and 2 passed to
    /// setRoomState and setRoomStart match ready and run.
    /// </summary>
    enum roomstate
    {
        Idle = 0,
        ready = 1,
        run = 2,
        retry = 3,
        result = 4,
    }

    /// <summary>
    /// m_fTimeStamp is an absolute deadline in Time.time units, m_fTimeLeft is recomputed on each
    /// check, and m_bUsingTimer arms and disarms the polling.
    /// </summary>
    private float m_fTimeLeft;
    private float m_fTimeStamp;
    private bool m_bUsingTimer;

    /// <summary>
    /// Size of the chat pool. Once index wraps, the oldest row is overwritten.
    /// </summary>
    private int max_count = 20;

    /// <summary>
    /// Pool slot that the next add_list_scroll call writes to.
    /// </summary>
    private int index = 0;
    /// <summary>
    /// Height of the chat panel's view, read once in default_setting.
    /// </summary>
    private float window_height = 0f;
    /// <summary>
    /// Negative half of the window height, the lowest y a row may take before scrolling is needed.
    /// </summary>
    private float window_limit = 0f;
    /// <summary>
    /// Y position for the next row. It starts at half the window height (the top), drops by each
    /// row's step, and rises again as Update scrolls.
    /// </summary>
    private float element_height = 0f;
    /// <summary>
    /// Distance still left to scroll up. Update consumes it a step per frame.
    /// </summary>
    private float auto_scrollup = 0f;

    /// <summary>
    /// Minimum vertical step for user messages. System lines use a 50-unit step instead.
    /// </summary>
    private int element_fixed_height = 96;
    private float element_base_width = 60f;
    private float element_base_height = 48f;
    private float element_spacing = 5f;
    private float speed_scrollup = 10f;
    /// <summary>
    /// Server clock minus local clock, in seconds, set by the server time callback.
    /// </summary>
    private double time_span = 0.0;

    /// <summary>
    /// Makes sure the lobby chat quest is advanced only once per lobby instance.
    /// </summary>
    private bool quest_send = false;

    /// <summary>
    /// Going by the code, the _my positions are applied to messages from other users and the _fr
    /// positions to the local user's own messages.
    /// </summary>
    private Vector2 icon_pos_my = new Vector2(-225f, 0f);
    private Vector2 icon_pos_fr = new Vector2(220f, 0f);
    private Vector2 text_pos = new Vector2(195f, 0f);
    private Vector2 chat_pos_txt2 = new Vector2(-56f, -16f);
    private Vector2 chat_pos_bg2 = new Vector2(-20f, 0f);
    // The bubble's own pivots and positions, as the pooled element was built, for messages from
    // other users.
    private UIWidget.Pivot chat_pivot_bg1;
    private UIWidget.Pivot chat_pivot_txt1;
    private Vector3 chat_pos_bg1;
    private Vector3 chat_pos_txt1;
    private Vector2 gesture_pos_my = new Vector2(-95f, -45f);
    private Vector2 gesture_pos_fr = new Vector2(-130f, -45f);

    private UIInput uiinput;
    
    /// <summary>
    /// Guards the pool cursor and dic_user. Monitor locks are reentrant, so CheckedRoomUser can
    /// call add_list_scroll while it already holds this lock.
    /// </summary>
    private object _lock = new object();
    private List<chat_element> list_element = new List<chat_element>();
    /// <summary>
    /// Users seen in the last room update, keyed by id. It is compared with each new user list to
    /// post join and leave lines.
    /// </summary>
    private Dictionary<Guid, string> dic_user = new Dictionary<Guid, string>();
    /// <summary>
    /// Audio sources loaded in Start and looked up by name in play_fx_oneshot.
    /// </summary>
    private Dictionary<string, AudioSource> m_dicFx = new Dictionary<string, AudioSource>();

    private CGameControl pGameControl;
    private CDataControl pDataControl;
    private CUserControl pUserControl;
    private CVisualControl pVisualControl;
    private CTweenControl pTweenControl;
    private CQuestControl pQuestControl;
    private CLanguageControl pLangControl;
    private CSoundControl pSoundControl;
    private CTrackingControl pTrackControl;

    /// <summary>
    /// Hands cleanup to the CUI base class.
    /// </summary>
    private void OnDestroy()
    {
        baseOnDestroy();
    }

    // Call Once
    private void Awake()
    {
        // Unity ignores targetFrameRate while vSyncCount is nonzero, so vsync is turned off first
        // for the 60 fps cap to apply.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;

        // Awake runs before Start, so the client and the UI are initialised before Start looks up
        // controls and widgets.
        m_strThisScene = CDefine.strSceneLobby;
        CSingleton<CClient>.Instance.Init();
        InitUI();
        Init3DUI();
    }

    private void Start()
    {
        CAssetControl.EditorMaterial();

        pDataControl = (CDataControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_DATA_CONTROL);
        pGameControl = (CGameControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_GAME_CONTROL);
        // The user control is registered under the CI_START_INIT id.
        pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
        pVisualControl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
        pTweenControl = (CTweenControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_TWEEN_CONTROL);
        pQuestControl = (CQuestControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_QUEST_CONTROL);
        pLangControl = (CLanguageControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_LANG_CONTROL);
        pSoundControl = (CSoundControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_SOUND_CONTROL);
        pTrackControl = (CTrackingControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_TRACK_CONTROL);

        // Must run before default_setting, which reads the panel's view size to lay out rows.
        resize_scroll();

        // Emptied so that the first room update reports every other user already present as
        // joined.
        dic_user.Clear();

        EditButtonTrigger("btn_start", this, "fn_start");
        EditButtonTrigger("btn_lobby_menu", this, "fn_lobbymenu");
        EditButtonTrigger("btn_players", this, "fn_players");
        EditButtonTrigger("btn_gestures", this, "fn_gesture");
        SetUIButtonEnabled("btn_voicechat", false);

        ActiveUI("btn_start", false);
        EditUILabelText("wait_second", "--");

        // The game control stores the new state first, because UpdateRoomState reads it back from
        // pNetRoomInfo.
        CSingletonMono<CNetwork>.Instance.onResponseRoomState = (state, timevalue) =>
        {
            pGameControl.UpdateNetRoomState(state, timevalue);
            UpdateRoomState();
        };

        CSingletonMono<CNetwork>.Instance.onResponseRoomInfo = (value) =>
        {
            pGameControl.UpdateNetRoomInfo(value);
            UpdateRoomInfo();
        };

        // Stores the server offset. For example, a server time of 12:00:05 against a local
        // 12:00:00 gives time_span = 5. If the room is already ready, the countdown is recomputed
        // with the new offset.
        CSingletonMono<CNetwork>.Instance.onResponseServerTime = value =>
        {
            DateTime _stamp = DateTime.Now;
            DateTime visual_time = DateTime.Now;
            DateTime.TryParse(value, out _stamp);
            TimeSpan span = _stamp - visual_time;
            time_span = span.TotalSeconds;

            RemoteClass.CRoom room = pGameControl.pNetRoomInfo;
            if (room == null)
            {
                return;
            }

            if ((roomstate)room.status == roomstate.ready)
            {
                SettingStartGameInfo();
            }
        };

        // Room info and sync data are stored before the game scene starts loading, so they are in
        // place when that scene starts.
        CSingletonMono<CNetwork>.Instance.onResponseGameStart = (roominfo, value) =>
        {
            pGameControl.UpdateNetRoomInfo(roominfo);

            pGameControl.UpdateNetSyncData(value);
            StartCoroutine(LoadSceneAsync(CDefine.strSceneGame, 0f));
        };

        // Messages from muted senders are dropped before any pool row is used.
        CSingletonMono<CNetwork>.Instance.onResponseChatMessage = (chat) =>
        {
            if (pUserControl.CheckMute(chat.userid))
            {
                return;
            }
            add_list_scroll(chat.userid, chat.nick, chat.icon, chat.color, chat.text, chat.gesture);
        };

        // Ignored unless the sender is found in this room. Otherwise it shows a toast and advances
        // the social poke quest.
        CSingletonMono<CNetwork>.Instance.onResponseFriendPoke = (friendid) =>
        {
            string nicktext = pGameControl.GetNickInRoom(friendid);
            if (string.IsNullOrEmpty(nicktext))
            {
                return;
            }
            StartCoroutine(CSingletonMono<CChildToastUI>.Instance.Toast(1f, SbString(nicktext, pLangControl.GetText(15041))));
            pQuestControl.process_social_poke();
            pQuestControl.display_quest_alarm();
        };

        CSingletonMono<CNetwork>.Instance.onResponseFriendRequest = (friendid) =>
        {
            string nicktext = pGameControl.GetNickInRoom(friendid);
            if (string.IsNullOrEmpty(nicktext))
            {
                return;
            }
            StartCoroutine(CSingletonMono<CChildToastUI>.Instance.Toast(1f, SbString(nicktext, pLangControl.GetText(15040))));
        };

        // Requests the server time. The reply is handled by onResponseServerTime above.
        CSingletonMono<CNetwork>.Instance.getServerTime();

        m_dicFx = pSoundControl.loadAudioSource("countdown_effect_fx");

        // The pool must exist before UpdateRoomInfo, which may post join lines into it right away.
        default_setting();
        UpdateRoomInfo();

        pTweenControl.load_tween("timer_group", false, true);
        // Without the chat input, Start stops here, so the marquee, toast child, tracking event
        // and tutorial are skipped too.
        Component com = GetUI("input_chat");
        if (com == null)
        {
            return;
        }

        uiinput = com.GetComponent<UIInput>();
        // Cleared first so that fn_send_message is the only submit handler.
        uiinput.onSubmit.Clear();
        uiinput.onSubmit.Add(new EventDelegate(this, "fn_send_message"));

        // Tapping the input clears the field and its placeholder text.
        EditButtonTrigger("input_chat", this, "fn_clean_chat");

        display_marquee();

        AddChildUI(CChildUI.EChildID.toast);

        pTrackControl.track_event("Lobby");

        CTutorialControl pTuto = (CTutorialControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_TUTORIAL_CONTROL);
        pTuto.ActiveTutorial(m_strThisScene);
    }

    /// <summary>
    /// Offers Escape to each child UI in turn and stops at the first one that handles it. If none
    /// does, the player leaves the lobby through fn_main.
    /// </summary>
    public void EscProcess()
    {
        bool childesc = false;
        foreach (CChildUI child in m_dicChildUI.Values)
        {
            childesc = child.Escape();
            if (childesc)
            {
                break;
            }
        }
        if (childesc)
        {
            return;
        }
        
        fn_main();
    }

    // Call Per Frame
    private void Update()
    {
        CSingleton<CClient>.Instance.Update();
        UpdateUI();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            EscProcess();
        }

        // Scroll step, for example: with auto_scrollup = 25 and speed_scrollup = 10, rows move 10,
        // 10, then 5 over three frames. element_height rises by the same amount, so the next row
        // lands just below the last one.
        if (auto_scrollup > 0f)
        {
            // Moves at most speed_scrollup units per frame; when less than that remains, the step
            // is what remains, min(auto_scrollup, speed_scrollup).
            float visual_pos = ((auto_scrollup - speed_scrollup) > 0f) ? speed_scrollup : auto_scrollup;
            // Indexes up to max_count, so this relies on default_setting having filled the whole
            // pool.
            for (int i = 0; i< max_count; i++)
            {
                if (!list_element[i].go.activeSelf)
                {
                    continue;
                }
                list_element[i].go.transform.localPosition = new Vector2(0f, list_element[i].go.transform.localPosition.y + visual_pos);

                // A row is hidden once it rises past the window top plus its own bubble height.
                if (list_element[i].go.transform.localPosition.y > (window_height + list_element[i].sprite.height))
                {
                    list_element[i].go.SetActive(false);
                }
            }
            auto_scrollup -= visual_pos;
            element_height += visual_pos;
        }
    }

    /// <summary>
    /// Polls the countdown at the fixed timestep, and only while SetTimer has armed it.
    /// </summary>
    private void FixedUpdate()
    {
        if (!m_bUsingTimer)
        {
            return;
        }

        CheckTimer();
    }

    /// <summary>
    /// Grows the chat panel on tall screens. For example, iheight = 1400 gives floor(1400 ×
    /// 0.68359375) = 957, which is capped to 850. A height of 1024 or less keeps the prefab's size.
    /// </summary>
    private void resize_scroll()
    {
        int iheight = Mathf.CeilToInt(CalcScreenHeight(600));
        if (iheight <= 1024)                     //  768:1024
        {
            return;
        }

        UIPanel scroll = (UIPanel)GetUI("chat_panel");
        if (scroll == null)
        {
            return;
        }

        float fratio = 0.68359375f;     // 768:1024
        int isize = Mathf.FloorToInt(iheight * fratio);

        if (isize > 850)
        {
            isize = 850;
        }
        scroll.SetRect(0f, 0f, 560f, isize);
    }

    /// <summary>
    /// The marquee child is added first so its singleton exists before NewMarquee is called.
    /// </summary>
    private void display_marquee()
    {
        AddChildUI(CChildUI.EChildID.marquee);

        CSingletonMono<CChildMarqueeUI>.Instance.NewMarquee("_news", "Welcome To Galaxxy Fashion Attack!", 0.1f, 10f, Vector2.zero, new Vector2(600f, 46f), "news_marquee");
    }

    /// <summary>
    /// Sets the countdown to idle_lobby_time minus the seconds since room creation, on the
    /// server-corrected clock. For example, a room created at 12:00:00, local time 12:00:02 and
    /// time_span 1 give a real time of 12:00:03, so diff = 3 and the wait is 7 s. A wait of zero or
    /// less makes CheckTimer end the countdown at its next call.
    /// </summary>
    private void SettingStartGameInfo()
    {
        RemoteClass.CRoom room = pGameControl.pNetRoomInfo;
        if (room == null)
        {
            return;
        }

        if (room.users != null)
        {
            EditUILabelText("player_count", SbString(room.users.Count, "/", 4));
        }

        // If makeinfo is null, the exception is caught and logged, the timer stays unset, and the
        // loading popup is still closed below.
        try
        {
            DateTime.TryParse(room.makeinfo.time, out room_time);
            DateTime real_time = DateTime.Now.AddSeconds(time_span);
            TimeSpan span = real_time - room_time;
            int diff = (int)span.TotalSeconds;

            float waittime = idle_lobby_time - diff;

            SetTimer(waittime);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("e.Message : " + e.Message);
        }

        CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);
    }

    /// <summary>
    /// Only the ready state is handled. The menu button is disabled and the countdown is set up.
    /// </summary>
    private void UpdateRoomState()
    {
        RemoteClass.CRoom room = pGameControl.pNetRoomInfo;
        if (room == null)
        {
            return;
        }

        roomstate state = ((roomstate)room.status);
        if (state == roomstate.ready)
        {
            SetUIButtonEnabled("btn_lobby_menu", false);
            SettingStartGameInfo();
        }
    }

    /// <summary>
    /// Shows the player count and the start button for the room's creator only. Every client runs
    /// the full-room check, but only the creator's client matches it, so one client requests the
    /// ready state when the fourth user joins.
    /// </summary>
    private void UpdateRoomInfo()
    {
        RemoteClass.CRoom room = pGameControl.pNetRoomInfo;
        if (room == null)
        {
            return;
        }

        EditUILabelText("player_count", SbString(room.users.Count, "/", 4));

        if (room.makeinfo != null)
        {
            bool startready = (room.makeinfo.userID == pUserControl.UserID);
            ActiveUI("btn_start", startready);

            if (startready && room.users.Count == 4)
            {
                SetUIButtonEnabled("btn_start", false);
                CSingletonMono<CNetwork>.Instance.setRoomState(room.roomID, 1);
            }
        }

        CheckedRoomUser(room);

        CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);
    }

    /// <summary>
    /// Builds a map of the current users, where the first entry wins for a duplicate id. It posts a
    /// leave line for each old user now missing and a join line for each new user, skipping the
    /// local user, then replaces dic_user with the new map.
    /// </summary>
    private void CheckedRoomUser(RemoteClass.CRoom room)
    {
        lock (_lock)
        {
            Dictionary<Guid, string> dic = new Dictionary<Guid, string>();

            for (int i = 0; i < room.users.Count; ++i)
            {
                if (dic.ContainsKey(room.users[i].userID))
                {
                    continue;
                }
                dic.Add(room.users[i].userID, room.users[i].userNick);
            }

            string text = string.Empty;
            foreach (KeyValuePair<Guid, string> pair in dic_user)
            {
                if (pair.Key.Equals(pUserControl.UserID))
                {
                    continue;
                }
                if (!dic.ContainsKey(pair.Key))
                {
                    text = SbString(pair.Value, " ", pLangControl.GetText(10291));//"has fled from the game.";
                    add_list_scroll(text);
                }
            }

            foreach (KeyValuePair<Guid, string> pair in dic)
            {
                if (pair.Key.Equals(pUserControl.UserID))
                {
                    continue;
                }
                if (!dic_user.ContainsKey(pair.Key))
                {
                    text = SbString(pair.Value, " ", pLangControl.GetText(10290));//"has joined this game.";
                    add_list_scroll(text);
                }
            }
            
            dic_user = dic;
        }
    }

    // Call Function
    private void SetTimer(float time)
    {
        m_bUsingTimer = true;
        m_fTimeStamp = Time.time + time;
    }

    /// <summary>
    /// When the time runs out, this disarms the timer, shows the theme's category popup if a theme
    /// is set, and schedules fn_gamestart 3.3 s later. Below 6 s the big countdown runs, and
    /// wait_second shows the floor, so 4.7 s shows "4".
    /// </summary>
    private void CheckTimer()
    {
        m_fTimeLeft = m_fTimeStamp - Time.time;

        if (m_fTimeLeft <= 0f)
        {
            m_bUsingTimer = false;
            m_iVisualTime = 6;
            
            Theme theme = pGameControl.theme;
            if (theme != null)
            {
                pVisualControl.AddPopupUI("prefabs/lobby/", "popup_category", CChildUI.EChildID.none, "Anchor");
                EditUILabelText("category_goes_here", theme.code_name);
            }

            Invoke("fn_gamestart", 3.3f);
            return;
        }

        if (m_fTimeLeft < 6f)
        {
            display_count_timer();
        }

        EditUILabelText("wait_second", Mathf.FloorToInt(m_fTimeLeft).ToString());
    }

    /// <summary>
    /// For example, when m_iVisualTime is 6 and the time left is 5.9, the floor is 5: the tween
    /// restarts, the labels show 5 and a blip plays 0.2 s later. Nothing more happens until the
    /// floor drops to 4.
    /// </summary>
    private void display_count_timer()
    {
        int int_visual_time = Mathf.FloorToInt(m_fTimeLeft);

        // m_iVisualTime starts at 6 for each countdown and only decreases until it ends. Each
        // whole second shown triggers the tween and the blip once.
        if (m_iVisualTime > int_visual_time)
        {
            m_iVisualTime = int_visual_time;

            pTweenControl.reset_to_play("timer_group");

            EditUILabelText("txt_timer_counter", m_iVisualTime.ToString());
            EditUILabelText("txt_timer_impact", m_iVisualTime.ToString());

            StartCoroutine(play_fx_oneshot(0.2f, "sfx_sounds_blip1"));
        }
    }

    /// <summary>
    /// Builds the chat pool. A view height of 700 puts the first row at y = 350 and sets
    /// window_limit to -350. If the panel is missing, this returns with the pool left empty.
    /// </summary>
    private void default_setting()
    {
        UIPanel scroll = (UIPanel)GetUI("chat_panel");
        if (scroll == null)
        {
            return;
        }

        Transform grid = GetUI("chat_grid").transform;

        window_height = scroll.GetViewSize().y;
        element_height = window_height * 0.5f;
        window_limit = -1 * element_height;

        for (int i = 0; i < max_count; ++i)
        {
            chat_element element = new chat_element();
            element.key = SbString("_", i);

            // Each copy is registered under its key, so its children can later be found by name
            // plus suffix.
            GameObject obj = UnityEngine.Object.Instantiate(CAssetControl.Load<GameObject>(SbString("prefabs/gesture/", "element_chatbase")));
            element.go = obj;
            AddDynamicUI(obj.transform, "chat_grid", element.key);

            element.sprite = (UISprite)GetUI(SbString("element_chat_bg", element.key));
            element.label = (UILabel)GetUI(SbString("element_chat_text", element.key));
            // Every row comes from the same prefab, so the values captured last hold the bubble
            // layout that is restored on rows showing other users' messages.
            chat_pivot_bg1 = element.sprite.pivot;
            chat_pivot_txt1 = element.label.pivot;
            chat_pos_bg1 = element.sprite.transform.localPosition;
            chat_pos_txt1 = element.label.transform.localPosition;
            element.tran = obj.transform;

            element.go.transform.parent = grid;
            element.go.transform.localScale = Vector2.one;
            element.go.SetActive(false);

            list_element.Add(element);
        }
    }

    /// <summary>
    /// Writes a system line into the next slot. It hides the chat and icon groups, uses a fixed
    /// 500×50 bubble and a 55-unit step. If the stack drops below window_limit, the overshoot
    /// replaces auto_scrollup. For example, an element_height of -380 against a limit of -350 gives
    /// a scroll of 30.
    /// </summary>
    private void add_list_scroll(string message)
    {
        lock (_lock)
        {
            ActiveUI(SbString("element_chat_group", list_element[index].key), false, false);
            ActiveUI(SbString("element_icon_group", list_element[index].key), false, false);
            ActiveUI(SbString("element_system_group", list_element[index].key), true);

            int min_height = 50;

            list_element[index].label.text = string.Empty;
            list_element[index].sprite.width = 500;
            list_element[index].sprite.height = min_height;

            // Placed at the current stack position before element_height moves down for the next
            // row.
            list_element[index].tran.localPosition = new Vector2(0f, element_height);
            list_element[index].go.SetActive(true);

            EditUILabelText(SbString("system_text", list_element[index].key), message);

            element_height = element_height - (min_height + element_spacing);
            
            float fCheck = Mathf.Abs(element_height) - (Mathf.Abs(window_limit));
            if (fCheck > 0f)
            {
                auto_scrollup = fCheck;
            }

            index++;
            if (index >= max_count)
            {
                index = 0;
            }
        }
    }

    /// <summary>
    /// Writes a user message into the next slot. A gesture id found in Table.Gesture shows that
    /// image instead of a text bubble. Otherwise the bubble is sized from the printed text: a
    /// 200×60 print with fontSize 24 gives a height of floor(60+48−24) = 84 and a width of
    /// floor(200+60−24)+10 = 246.
    /// </summary>
    private void add_list_scroll(Guid userid, string nick, int icon, byte color, string text, int gesture = 0)
    {
        lock (_lock)
        {
            int min_height = 50;
            int element_width = 260;
            bool is_gesture = Table.Gesture.ContainsKey(gesture);
            
            ActiveUI(SbString("element_chat_group", list_element[index].key), true, false);
            ActiveUI(SbString("element_icon_group", list_element[index].key), true, false);
            ActiveUI(SbString("element_system_group", list_element[index].key), false);
            
            ActiveUI(SbString("element_chat_gesture", list_element[index].key), is_gesture);
            ActiveUI(SbString("element_chat_bg", list_element[index].key), !is_gesture);

            if (!is_gesture)
            {
                // The text is set first, because printedSize measures the label's current text.
                list_element[index].label.text = text;

                int calc_height = Mathf.FloorToInt(list_element[index].label.printedSize.y + element_base_height - list_element[index].label.fontSize);
                if (calc_height > min_height)
                {
                    min_height = calc_height;
                }
                element_width = Mathf.FloorToInt(list_element[index].label.printedSize.x + element_base_width - list_element[index].label.fontSize) + 10;
            }
            else
            {
                list_element[index].label.text = string.Empty;
                EditUISprite(SbString("element_chat_gesture", list_element[index].key), Table.Gesture[gesture].image);
            }

            list_element[index].sprite.width = element_width;
            list_element[index].sprite.height = min_height;
            list_element[index].tran.localPosition = new Vector2(0f, element_height);
            list_element[index].go.SetActive(true);

            EditUILabelText(SbString("element_nick_user", list_element[index].key), nick);

            if (Table.Icon.ContainsKey(icon))
            {
                EditUISprite(SbString("element_icon_user", list_element[index].key), Table.Icon[icon].sprite);
            }

            SetColor(SbString("element_icon_bg", list_element[index].key), pDataControl.GetColor(color));
            SetColor(SbString("element_nick_bg", list_element[index].key), pDataControl.GetColor(color));

            // The sender decides the bubble sprite, its pivots and the side of the icon. The slot
            // may have shown the other kind of message before, so every field is set each time.
            if (!pUserControl.UserID.Equals(userid))
            {
                list_element[index].sprite.spriteName = "chat_bubble_02";
                list_element[index].sprite.pivot = chat_pivot_bg1;
                list_element[index].sprite.transform.localPosition = chat_pos_bg1;
                list_element[index].label.pivot = chat_pivot_txt1;
                list_element[index].label.transform.localPosition = chat_pos_txt1;
                SetLocalPosition(SbString("element_icon_group", list_element[index].key), icon_pos_my);
                SetLocalPosition(SbString("element_chat_group", list_element[index].key), Vector2.zero);
                SetLocalPosition(SbString("element_chat_gesture", list_element[index].key), gesture_pos_my);
            }
            else
            {
                list_element[index].sprite.spriteName = "chat_bubble_01";
                list_element[index].sprite.pivot = UIWidget.Pivot.TopRight;
                list_element[index].sprite.transform.localPosition = chat_pos_bg2;
                list_element[index].label.pivot = UIWidget.Pivot.TopRight;
                list_element[index].label.transform.localPosition = chat_pos_txt2;
                SetLocalPosition(SbString("element_icon_group", list_element[index].key), icon_pos_fr);
                SetLocalPosition(SbString("element_chat_group", list_element[index].key), text_pos);
                SetLocalPosition(SbString("element_chat_gesture", list_element[index].key), gesture_pos_fr);
            }

            // The row step is at least element_fixed_height, so an 84-unit bubble still moves the
            // stack by 96 + 5.
            min_height = ( element_fixed_height > min_height) ? element_fixed_height : min_height;
            element_height = element_height - (min_height + element_spacing);
            
            float fCheck = Mathf.Abs(element_height) - (Mathf.Abs(window_limit));
            if (fCheck > 0f)
            {
                auto_scrollup = fCheck;
            }

            index++;
            if (index >= max_count)
            {
                index = 0;
            }
        }
    }

    /// <summary>
    /// Closes each of the three lobby popups by its clone name.
    /// </summary>
    private void ClosePopupAll()
    {
        RemovePopupUI("child_gestures(Clone)");
        RemovePopupUI("child_playerlist(Clone)");
        RemovePopupUI("child_friendinfo(Clone)");
    }

    /// <summary>
    /// Blank or whitespace-only input is ignored, but the untrimmed value is sent. Only the first
    /// message sent in this lobby advances the lobby chat quest.
    /// </summary>
    private void fn_send_message()
    {
        if (uiinput == null)
            return;

        if (string.IsNullOrEmpty(uiinput.value.Trim()))
        {
            return;
        }

        CSingletonMono<CNetwork>.Instance.chatMessage(uiinput.value);
        uiinput.value = string.Empty;

        if (quest_send)
        {
            return;
        }
        quest_send = true;

        pQuestControl.process_ment_lobby();
    }

    /// <summary>
    /// Looks the input up again and clears both its value and its placeholder.
    /// </summary>
    private void fn_clean_chat()
    {
        Component com = GetUI("input_chat");
        if (com == null)
        {
            return;
        }

        uiinput = com.GetComponent<UIInput>();

        uiinput.defaultText = string.Empty;
        uiinput.value = string.Empty;
    }

    /// <summary>
    /// Toggles the player list. Other lobby popups are closed before it opens.
    /// </summary>
    private void fn_players()
    {
        if (GetActiveUI("child_playerlist(Clone)"))
        {
            RemovePopupUI("child_playerlist(Clone)");
            return;
        }

        ClosePopupAll();
        AddChildUI(CChildUI.EChildID.playerlist);
    }

    /// <summary>
    /// Toggles the gesture picker and switches the button background when it opens.
    /// </summary>
    private void fn_gesture()
    {
        if (GetActiveUI("child_gestures(Clone)"))
        {
            RemovePopupUI("child_gestures(Clone)");
            return;
        }

        ClosePopupAll();
        AddChildUI(CChildUI.EChildID.gestures);
        EditUISprite("btn_gestures_bg", "chat_button_gestures_02");
    }

    /// <summary>
    /// Single play loads the game scene at once. Multiplayer needs a room id, shows a loading popup
    /// and sends the sync data with state 2; the scene then loads in onResponseGameStart.
    /// </summary>
    private void fn_gamestart()
    {
        if (!pGameControl.bMultiplay)
        {
            StartCoroutine(LoadSceneAsync(CDefine.strSceneGame, 0f));
        }
        else
        {
            if (pGameControl.GetRoomID() == Guid.Empty)
            {
                return;
            }

            CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(this);
            List<RemoteClass.RoomDataSync> syncdata = pGameControl.MakeNetSyncData();
            CSingletonMono<CNetwork>.Instance.setRoomStart(pGameControl.GetRoomID(), 2, syncdata);
        }
    }

    /// <summary>
    /// For each user's scores, a copy is taken before ResetScore and then written back with
    /// SetScore, so the values survive the reset.
    /// </summary>
    private void fn_single()
    {
        List<Guid> listkey = pGameControl.UserKeyList(!pGameControl.bMultiplay);
        for (int i = 0; i < listkey.Count; ++i)
        {
            Dictionary<Guid, byte> dicbak = new Dictionary<Guid, byte>(pGameControl.GetScore(listkey[i], false));

            pGameControl.ResetScore(listkey[i]);

            foreach (Guid key in dicbak.Keys)
            {
                pGameControl.SetScore(listkey[i], key, dicbak[key]);
            }
        }

        StartCoroutine(LoadSceneAsync(CDefine.strSceneGame, 0f));
    }

    private void fn_profile_info(Guid userid)
    {
        
    }

    public void fn_ui_close(string ui)
    {
        RemovePopupUI(ui);
    }

    private void fn_lobbymenu()
    {
        AddChildUI(CChildUI.EChildID.gamemenu);
    }

    /// <summary>
    /// Only the room's creator can request the ready state. The button is disabled so the request
    /// is sent once.
    /// </summary>
    private void fn_start()
    {
        RemoteClass.CRoom room = pGameControl.pNetRoomInfo;
        if (room == null)
        {
            return;
        }

        if (room.makeinfo == null)
        {
            return;
        }

        if (room.makeinfo.userID != pUserControl.UserID)
        {
            return;
        }

        SetUIButtonEnabled("btn_start", false);
        CSingletonMono<CNetwork>.Instance.setRoomState(room.roomID, 1);
    }

    /// <summary>
    /// In local mode this goes straight to the main scene. Otherwise the move-server callback is
    /// registered before goLogin, so the reply loads the main scene and closes the loading popup.
    /// </summary>
    private void fn_main()
    {
        if (pUserControl.ModeLocal)
        {
            StartCoroutine(LoadSceneAsync(CDefine.strSceneMain, 0f));
            return;
        }

        CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(this);

        CSingletonMono<CNetwork>.Instance.onResponseMoveServer = () =>
        {
            CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this);
            StartCoroutine(LoadSceneAsync(CDefine.strSceneMain, 0f));
        };
        CSingletonMono<CNetwork>.Instance.goLogin();
    }

    /// <summary>
    /// Waits, then plays the named source if it was loaded. An unknown name is skipped without
    /// sound.
    /// </summary>
    private IEnumerator play_fx_oneshot(float fdelay, string name)
    {
        yield return new WaitForSeconds(fdelay);

        if (!m_dicFx.ContainsKey(name))
        {
            yield break;
        }

        pSoundControl.PlayOneShot(m_dicFx[name]);
    }

    // Tutorial
    private void fn_process_tutorial()
    {
        CTutorialControl pTuto = (CTutorialControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_TUTORIAL_CONTROL);
        pTuto.NextTutorial();
    }

    /// <summary>
    /// Shows a fake 1/4 count and rebinds the start button to fn_single.
    /// </summary>
    private void ActionTutorial_20()
    {
        EditUILabelText("player_count", "1/4");
        EditButtonTrigger("btn_start", this, "fn_single");
        ActiveUI("btn_start", true);
    }

    /// <summary>
    /// Needs exactly three other users, or it advances at once through WhiteTrigger. Otherwise it
    /// stages joins at 0 s and 0.5 s (2/4, 3/4), a gesture at 0.2 s and two messages at 1 s and 1.5
    /// s, then lets t_white advance after 2 s.
    /// </summary>
    private void ActionTutorial_23()
    {
        m_listTutorial = pGameControl.UserKeyList(!pGameControl.bMultiplay);
        m_listTutorial.Remove(pUserControl.UserID);
        if (m_listTutorial.Count != 3)
        {
            WhiteTrigger();
            return;
        }

        StartCoroutine(chat_event_join(0f, m_listTutorial[0], 2));
        StartCoroutine(chat_event_tutorial(0.2f, m_listTutorial[0], string.Empty, 1));
        StartCoroutine(chat_event_join(0.5f, m_listTutorial[1], 3));
        StartCoroutine(chat_event_tutorial(1f, m_listTutorial[1], "sup guys", 0));
        StartCoroutine(chat_event_tutorial(1.5f, m_listTutorial[0], "yo", 0));

        Invoke("WhiteTrigger", 2f);
    }

    /// <summary>
    /// Uses the list saved by ActionTutorial_23 to bring in the third user (4/4) and a message.
    /// </summary>
    private void ActionTutorial_25()
    {
        if (m_listTutorial.Count != 3)
        {
            WhiteTrigger();
            return;
        }

        StartCoroutine(chat_event_join(0f, m_listTutorial[2], 4));
        StartCoroutine(chat_event_tutorial(1f, m_listTutorial[2], "hey", 0));

        Invoke("WhiteTrigger", 2f);
    }

    /// <summary>
    /// Binds t_white so the next tap starts the game countdown.
    /// </summary>
    private void ActionTutorial_29()
    {
        EditButtonTrigger("t_white", this, "TutorialGameStart");
    }

    /// <summary>
    /// Binds t_white to the next tutorial step.
    /// </summary>
    private void WhiteTrigger()
    {
        EditButtonTrigger("t_white", this, "fn_process_tutorial");
    }

    /// <summary>
    /// Advances the tutorial, locks the start button and arms the full idle_lobby_time countdown.
    /// CheckTimer then calls fn_gamestart when it ends.
    /// </summary>
    private void TutorialGameStart()
    {
        fn_process_tutorial();
        SetUIButtonEnabled("btn_start", false);

        SetTimer(idle_lobby_time);
    }

    /// <summary>
    /// After the delay, posts a join line for a known user and sets the shown count. Unknown users
    /// are skipped.
    /// </summary>
    private IEnumerator chat_event_join(float delay, Guid userid, int count)
    {
        yield return new WaitForSeconds(delay);

        CUserInfo pUserInfo = pGameControl.GetUserInfo(userid);
        if (pUserInfo == null)
        {
            yield break;
        }

        string message = SbString(pUserInfo.Nick, " ", pLangControl.GetText(10290));
        add_list_scroll(message);
        EditUILabelText("player_count", SbString(count, "/4"));
    }

    /// <summary>
    /// After the delay, posts a scripted chat line or gesture as if the given user had sent it.
    /// </summary>
    private IEnumerator chat_event_tutorial(float delay, Guid userid, string message, int gesture)
    {
        yield return new WaitForSeconds(delay);

        CUserInfo pUserInfo = pGameControl.GetUserInfo(userid);
        if (pUserInfo == null)
        {
            yield break;
        }

        add_list_scroll(userid, pUserInfo.Nick, pUserInfo.IconIndex, pUserInfo.RoundColor, message, gesture);
    }
}

/// <summary>
/// Pairs a user id with a GameObject. It carries data only and has no behaviour.
/// </summary>
public class StructListener
{
    public Guid userid;
    public GameObject listenObject;
}
