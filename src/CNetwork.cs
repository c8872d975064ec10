/*
 * Keeps one persistent client connection to a set of game servers (login, lobby, room) and turns
 * typed request calls into remote calls on the proxy. Server replies arrive on the stub and are
 * passed to public Action fields that the UI subscribes to. Nearly every request goes through
 * ExceptionConnect, which runs it at once when the link is up and on the right server, otherwise
 * defers it until a reconnect or offers a server move through a popup. Shared state is the current
 * server tag, the last ConnectionInfo, the recovery flag and the single pending onSystemHandle
 * delegate. FixedUpdate must keep pumping NetLoop for any of this to progress.
 */
using UnityEngine;

using System;
using System.Net.Sockets;
using System.Collections.Generic;

using Rmi;
using ZNet;
using RemoteClass;

/// <summary>
/// A MonoBehaviour that survives scene loads and owns the CoreClientNet; the UI drives it by
/// calling the request methods and assigning the onResponse fields.
/// </summary>
public class CNetwork : MonoBehaviour
{
    //------------------------------------------------------------------------
    // 접속 상태
    //------------------------------------------------------------------------
    public enum ConnectState : byte
    {
        /// <summary>
        /// Starting value; it stays until the first connect result arrives through
        /// server_connect_result_handler.
        /// </summary>
        Idle = 0,
        /// <summary>
        /// Set when server_connect_result_handler reports success.
        /// </summary>
        Success = 1,
        /// <summary>
        /// Set when server_connect_result_handler reports failure.
        /// </summary>
        Failed = 2,
        Reocovery = 3,
        /// <summary>
        /// Set by server_leave_handler when the link drops without a server move.
        /// </summary>
        Disconnect = 4,
        /// <summary>
        /// Set in OnApplicationQuit; TryConnect and RecoveryConnect refuse to reconnect once this
        /// is set.
        /// </summary>
        Leave = 5,
    }

    //----------------------------------------------------------------------
    // 서버 정보
    //------------------------------------------------------------------------
    public enum Server
    {
        /// <summary>
        /// Default before any server join; ExceptionConnect treats a None requirement as 'any
        /// server is fine'.
        /// </summary>
        None = 0,
        /// <summary>
        /// Values 1 to 3 double as the ids given to MoveToServer, so Login is 1, Lobby 2 and Room
        /// 3, e.g. ExceptionMove(Server.Lobby) calls MoveToServer(2).
        /// </summary>
        Login = 1,
        Lobby = 2,
        Room = 3,
    }

    //------------------------------------------------------------------------
    // 프로토콜 관련
        //------------------------------------------------------------------------
    private CoreClientNet m_Core;
    /// <summary>
    /// Outgoing calls are made through proxy and incoming replies land on stub; both are created
    /// once in Awake and reattached to every new CoreClientNet.
    /// </summary>
    private Proxy proxy;
    private Stub stub;

    //------------------------------------------------------------------------
    // 서버 관련
        //------------------------------------------------------------------------
    ConnectionInfo connectionInfo;

    /// <summary>
    /// Server addresses are static, so they are shared by every instance and filled in Awake;
    /// ChangeStateTag compares joined addresses against them to set server_now.
    /// </summary>
    private static ZNet.NetAddress server_login = new ZNet.NetAddress();
    private static ZNet.NetAddress server_lobby = new ZNet.NetAddress();
    /// <summary>
    /// Every room server address that ChangeStateTag should treat as Server.Room; Awake appends one
    /// entry each time it runs.
    /// </summary>
    private static List<ZNet.NetAddress> server_room = new List<ZNet.NetAddress>();
    /// <summary>
    /// True between recovery_start_handler and recovery_end_handler; while set, ExceptionConnect
    /// and OnApplicationPause do not start another reconnect.
    /// </summary>
    private static bool m_bRecovery = false;

    /// <summary>
    /// The single deferred action run after a join, a connect result or the end of recovery.
    /// Assigning it replaces any earlier one, so only the latest deferred request survives, and it
    /// stays assigned after it runs.
    /// </summary>
    Action onSystemHandle;

    //------------------------------------------------------------------------
    // 내부 핸들러
        //------------------------------------------------------------------------
    public Action<SCUserInfo, int> onResponseUserInfo;
    /// <summary>
    /// Each onResponse field holds one subscriber; the stub handlers below check it for null and
    /// skip the call when nothing is assigned.
    /// </summary>
    public Action<Guid, bool, int> onResponseLogin;
    public Action<int> onResponseCreate;
    public Action<int> onResponseUserUpdate;
    public Action<List<CRoom>> onResponseRoomList;
    public Action<CRoom> onResponseRoomInfo;
    public Action<byte, string> onResponseRoomState;
    /// <summary>
    /// Raised on every server join and by goLogin when already on login; ExceptionMove overwrites
    /// it with its own delegate.
    /// </summary>
    public Action onResponseMoveServer;
    public Action<CRoom, List<RoomDataSync>> onResponseGameStart;
    public Action<Guid, int> onResponseEquipItem;
    public Action<Guid, Guid, byte> onResponseScore;
    public Action<int, byte, int> onResponseGameResult;
    public Action<Guid, RemoteClass.Sticker> onResponseSticker;
    public Action<Guid, int> onResponseRemoveSticker;
    public Action<UserChat> onResponseChatMessage;
    public Action<int> onResponseReturn;
    public Action<string> onResponseServerTime;
    public Action<List<UserDataSync>> onResponseFriendReqList;
    public Action<int, Guid, bool> onResponseFriendProcess;
    public Action<Guid> onResponseFriendRequest;
    public Action<Guid> onResponseFriendPoke;
    public Action<int> onResponseFriendReport;
    public Action<List<SCAccess>> onResponseFriendAccess;
    public Action<int, int, UserReward, UserAssets> onResponseDailyRank;
    public Action<int, int, string> onResponseCashKey;
    public Action<int, int, UserAssets> onResponseCashProcess;
    public Action<int, SCScratch, UserAssets, List<SCGacha>> onResponseGachaResult;
    public Action<int, UserAssets, List<UserItem>> onResponseBuyProcess;
    public Action<int, int, UserAssets> onResponseQuestReward;
    public Action<int> onResponseUserTrans;
    /// <summary>
    /// Which server the current link is on, set only by ChangeStateTag; if a joined address matches
    /// none of the known ones, the previous value stays.
    /// </summary>
    [HideInInspector]public Server server_now;
    /// <summary>
    /// Not read or written anywhere in this class.
    /// </summary>
    [HideInInspector]public Server server_tag;
    /// <summary>
    /// Connection state as last reported by the core's handlers; network_status asks the core
    /// directly instead of reading this field.
    /// </summary>
    [HideInInspector]public ConnectState network_connected = ConnectState.Idle;

    //------------------------------------------------------------------------
    // 기본함수
        //------------------------------------------------------------------------
    public void Init()
    {

    }

    /// <summary>
    /// Marks the component as leaving before releasing the link, so later reconnect attempts are
    /// refused.
    /// </summary>
    void OnApplicationQuit() {
        network_connected = ConnectState.Leave;

        // Awake creates the proxy and stub but m_Core exists only after NetworkConnect, hence the
        // null check.
        if (m_Core != null) {
            m_Core.Leave();
        }
    }

    /// <summary>
    /// Fills the static addresses and builds the proxy and stub before Start calls NetworkConnect,
    /// which needs both.
    /// </summary>
    void Awake()
    {
        // The GAME_SERVER_ADDRESS environment variable overrides the fixed fallback address; all
        // three server kinds share this IP and differ only by port.
        string ip = Environment.GetEnvironmentVariable("GAME_SERVER_ADDRESS") ?? "203.0.113.10";
        server_login.m_ip = ip;
        server_login.m_port = 20000;
        server_lobby.m_ip = ip;
        server_lobby.m_port = 22000;

        // Only one room address is registered here, on port 25000.
        ZNet.NetAddress _room = new ZNet.NetAddress();
        _room.m_ip = ip;
        _room.m_port = 25000;

        server_room.Add(_room);

        // Proxy 생성
        proxy = new Proxy();
        stub = new Stub();

        // Keeps this component alive across scene loads so the link and its handlers persist.
        DontDestroyOnLoad(this);
    }

    // Use this for initialization
    void Start()
    {
        // On the first call server_now is None, so NetworkConnect takes its Connect branch to the
        // login server.
        NetworkConnect();        
    }

    /// <summary>
    /// Builds a new CoreClientNet every call, reattaches the same proxy and stub, and rebinds every
    /// handler. ExcetionReconnect calls it again, which first calls Leave on the old m_Core so its
    /// link is released before it is replaced.
    /// </summary>
    private void NetworkConnect()
    {
        // Releasing the old core before replacing it keeps two live links from coexisting.
        if (m_Core != null) {
            m_Core.Leave();
        }

        // 네트워크 객체 생성
        m_Core = new CoreClientNet();
        // Attach must come before the stub handlers are assigned and before connecting, so replies
        // already have somewhere to go.
        m_Core.Attach(proxy, stub);

        // A join updates the stored address and server tag first, so a deferred request in
        // onSystemHandle sees the new server_now when it runs.
        m_Core.server_join_handler = (ConnectionInfo info) =>
        {
            connectionInfo = info;
            // Decides server_now by matching info.addr against the static address list.
            ChangeStateTag(info.addr);
            if(onResponseMoveServer != null) onResponseMoveServer();
            if (onSystemHandle != null) onSystemHandle();
        };

        // A leave with info.moved set is part of a server move; any other leave counts as a
        // disconnect.
        m_Core.server_leave_handler = (ConnectionInfo info) =>
        {
            if (info.moved)
            {
                // 서버이동
                connectionInfo = info;
                ChangeStateTag(info.addr);
            }
            else
            {
                // 접속 종료
                network_connected = ConnectState.Disconnect;
                // With connectionInfo cleared, the next NetworkConnect or TryConnect uses Connect
                // to the login server rather than ReConnect.
                connectionInfo = null;
            }
        };

        m_Core.move_fail_handler = () =>
        {
            
        };

        // Both outcomes run onSystemHandle, but the deferred request inside it only proceeds when
        // network_status is true.
        m_Core.server_connect_result_handler = (bool isConnectSuccess) =>
        {
            if (isConnectSuccess == false)
            {
                network_connected = ConnectState.Failed;
            }
            else
            {
                network_connected = ConnectState.Success;
            }
            if (onSystemHandle != null) onSystemHandle();
        };

        // Shows the global loading popup while the core recovers the link on its own.
        m_Core.recovery_start_handler = () =>
        {
            m_bRecovery = true;
            CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading();
        };

        // When recovery ends, the loading popup closes, the server time is requested again, and
        // any deferred request is given a chance to run.
        m_Core.recovery_end_handler = () =>
        {
            m_bRecovery = false;

            CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading();

            // Sends a request only if connected and on the room server.
            getServerTime();

            if (onSystemHandle == null) return;
            onSystemHandle();
        };

        m_Core.message_handler = (ResultInfo result) =>
        {
        };

        // 리모트 등록
        stub.response_login = (remote, pkOption, userid, newuser, result) =>
        {
            // Every stub handler returns true, whether or not a subscriber exists.
            if (onResponseLogin == null) return true;
            onResponseLogin(userid, newuser, result);
            return true;
        };

        stub.response_user_create = (remote, pkOption, result) =>
        {
            if (onResponseCreate == null) return true;
            onResponseCreate(result);
            return true;
        };

        stub.response_user_update = (remote, pkOption, result) =>
        {
            if (onResponseUserUpdate == null) return true;
            onResponseUserUpdate(result);
            return true;
        };

        stub.response_friend_reqlist = (remote, pkOption, list) =>
        {
            if (onResponseFriendReqList == null) return true;
            onResponseFriendReqList(list);
            return true;
        };

        stub.response_friend_reqprocess = (remote, pkOption, result, friendid, process) =>
        {
            if (onResponseFriendProcess == null) return true;
            onResponseFriendProcess(result, friendid, process);
            return true;
        };

        stub.response_friend_reqfriend = (remote, pkOption, friendid) =>
        {
            if (onResponseFriendRequest == null) return true;
            onResponseFriendRequest(friendid);
            return true;
        };

        stub.response_friend_poke = (remote, pkOption, friendid) =>
        {
            if (onResponseFriendPoke == null) return true;
            onResponseFriendPoke(friendid);
            return true;
        };
        stub.response_friend_report = (remote, pkOption, result) =>
        {
            if (onResponseFriendReport == null) return true;
            onResponseFriendReport(result);
            return true;
        };

        stub.response_daily_rank = (remote, pkOption, result, point, reward, assets) =>
        {
            if (onResponseDailyRank == null) return true;
            onResponseDailyRank(result, point, reward, assets);
            return true;
        };

        // The server sends rooms keyed by Guid; only the values are kept, in the dictionary's
        // enumeration order, and the list is built even when nothing is subscribed.
        stub.response_room_list = (remote, pkOption, room_list) =>
        {
            List<CRoom> roomlist = new List<CRoom>();
            foreach(KeyValuePair<Guid, CRoom> roominfo in room_list)
            {
                roomlist.Add(roominfo.Value);
            }
            if (onResponseRoomList == null) return true;
            onResponseRoomList(roomlist);
            return true;
        };

        stub.response_room_info = (remote, pkOption, room_info) =>
        {
            if (onResponseRoomInfo == null) return true;
            onResponseRoomInfo(room_info);
            return true;
        };

        stub.response_room_state = (remote, pkOption, state, time_value) =>
        {
            if (onResponseRoomState == null) return true;
            onResponseRoomState(state, time_value);
            return true;
        };
        
        // Unlike the other handlers, this one always forwards the room data to the game control
        // after notifying the subscriber.
        stub.response_game_start = (remote, pkOption, room_info, roomdata) =>
        {
            if(onResponseGameStart != null) onResponseGameStart(room_info, roomdata);
            UpdateSyncData(roomdata);
            return true;
        };
        
        stub.response_equip_item = (remote, pkOption, userid, itemindex) =>
        {
            if (onResponseEquipItem == null) return true;
            onResponseEquipItem(userid, itemindex);
            return true;
        };

        stub.response_score = (remote, pkOption, myid, userid, score) =>
        {
            if (onResponseScore == null) return true;
            onResponseScore(myid, userid, score);
            return true;
        };

        stub.response_game_result = (remote, pkOption, result, get_score, total_score) =>
        {
            if (onResponseGameResult == null) return true;
            onResponseGameResult(result, get_score, total_score);
            return true;
        };
        
        stub.response_sticker = (remote, pkOption, userid, sticker) =>
        {
            if (onResponseSticker == null) return true;
            onResponseSticker(userid, sticker);
            return true;
        };

        stub.response_sticker_remove = (remote, pkOption, userid, instance) =>
        {
            if (onResponseRemoveSticker == null) return true;
            onResponseRemoveSticker(userid, instance);
            return true;
        };

        // Only the number is forwarded; the message string is dropped.
        stub.return_message = (remote, pkOption, num, message) =>
        {
            if (onResponseReturn == null) return true;
            onResponseReturn(num);
            return true;
        };

        // A text chat becomes a UserChat with gesture index 0.
        stub.response_chat_message = (remote, pkOption, userid, nick, icon, color, txt) =>
        {
            if (onResponseChatMessage == null) return true;
            UserChat userchat = new UserChat(userid, nick, icon, color, txt, 0);
            onResponseChatMessage(userchat);
            return true;
        };

        // A gesture shares the chat callback and is told apart by an empty text and a non-zero
        // index field.
        stub.response_chat_gesture = (remote, pkOption, userid, nick, icon, color, index) =>
        {
            if (onResponseChatMessage == null) return true;
            UserChat userchat = new UserChat(userid, nick, icon, color, string.Empty, index);
            onResponseChatMessage(userchat);
            return true;
        };

        stub.response_time_now = (remote, pkOption, time) =>
        {
            if (onResponseServerTime == null) return true;
            onResponseServerTime(time);
            return true;
        };

        stub.response_user_info = (remote, pkOption, user_info, result) =>
        {
            if (onResponseUserInfo == null) return true;
            onResponseUserInfo(user_info, result);
            return true;
        };

        stub.response_cash_key = (remote, pkOption, result, index, key) =>
        {
            if (onResponseCashKey == null) return true;
            onResponseCashKey(result, index, key);
            return true;
        };

        stub.response_cash_process = (remote, pkOption, result, index, assets) =>
        {
            if (onResponseCashProcess == null) return true;
            onResponseCashProcess(result, index, assets);
            return true;
        };

        stub.response_gacha_item = (remote, pkOption, result, scratch, assets, gacha) =>
        {
            if (onResponseGachaResult == null) return true;
            onResponseGachaResult(result, scratch, assets, gacha);
            return true;
        };
        
        stub.response_buy_item = (remote, pkOption, result, assets, Items) =>
        {
            if (onResponseBuyProcess == null) return true;
            onResponseBuyProcess(result, assets, Items);
            return true;
        };

        stub.response_quest_reward = (remote, pkOption, result, quest, assets) =>
        {
            if (onResponseQuestReward == null) return true;
            onResponseQuestReward(result, quest, assets);
            return true;
        };
        
        stub.response_friend_access = (remote, pkOption, list) =>
        {
            if (onResponseFriendAccess == null) return true;
            onResponseFriendAccess(list);
            return true;
        };
        stub.response_tran_login = (remote, pkOption, result) =>
        {
            if (onResponseUserTrans == null) return true;
            onResponseUserTrans(result);
            return true;
        };
        stub.response_alarm_server = (remote, pkOption, alarm) =>
        {
            return true;
        };

        // Reconnecting goes back to the last joined address when one is known; otherwise the
        // client starts again at the login server.
        if (server_now >= Server.Login && connectionInfo != null) {
            m_Core.ReConnect(connectionInfo.addr.m_ip, connectionInfo.addr.m_port);
        } else {
            m_Core.Connect(server_login.m_ip, server_login.m_port, 0, 0, true, false);
        }
    }

    /// <summary>
    /// Pumps the core's network loop once per physics step; without it no connects, moves or
    /// replies progress.
    /// </summary>
    public void FixedUpdate()
    {
        if (m_Core == null) return;

        // 네트워크 루프
        m_Core.NetLoop();
    }

    /// <summary>
    /// Only resuming matters; pausing does nothing here.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (m_Core == null) return;

        if (!pause)
        {
            // Starts a fast recovery only when the link is down and no recovery is already
            // running.
            if (network_status() == false)
            {
                if (!m_bRecovery)
                    m_Core.FastRecovery();
            }

            // Runs on every resume, but getServerTime itself sends nothing unless connected and on
            // the room server.
            getServerTime();
        }
    }

    /// <summary>
    /// Reconnects using the existing core where possible; only when no core exists is a full
    /// NetworkConnect with fresh handlers done.
    /// </summary>
    public void TryConnect()
    {
        Debug.Log("TryConnect");
        if(network_status() == true) return;
        if (network_connected == ConnectState.Leave) return;

        if (m_Core == null)
        {
            NetworkConnect();
            return;
        }

        // Same address choice as the end of NetworkConnect, applied to the existing core.
        if (server_now >= Server.Login && connectionInfo != null)
        {
            m_Core.ReConnect(connectionInfo.addr.m_ip, connectionInfo.addr.m_port);
        }
        else
        {
            m_Core.Connect(server_login.m_ip, server_login.m_port, 0, 0, true, false);
        }
        Debug.Log("connnn");
    }

    /// <summary>
    /// Repeats the guards before delegating to TryConnect, which checks them again.
    /// </summary>
    public void RecoveryConnect()
    {
        if (network_status() == true) return;
        if (network_connected == ConnectState.Leave) return;
        TryConnect();
    }

    //=========================================================================
    // 로그인 서버
        //=========================================================================
    public void RequestLogin(string login_id, byte login_type)
    {
        // The empty-id check runs inside the deferred action, so while offline a reconnect is
        // attempted first and the popup appears only once the link is back.
        ExceptionConnect(Server.None, () =>
        {
            if (string.IsNullOrEmpty(login_id)) { ExceptionMessage(10265); return; }
            proxy.request_login(RemoteID.ToServer, CPackOption.Basic, login_id, login_type);
        });
    }

    /// <summary>
    /// The true result means only that the call returned; the server's answer arrives through
    /// onResponseCreate, and nothing is sent if the connection gate shows a popup instead.
    /// </summary>
    public bool RequestUserCreate(Guid userid, string usernick)
    {
        ExceptionConnect(Server.None, () =>
        {
            if (string.IsNullOrEmpty(usernick)) { ExceptionMessage(10266); return; }
            proxy.request_user_create(RemoteID.ToServer, CPackOption.Basic, userid, usernick);
        });
        return true;
    }

    public bool RequestUserInfo(Guid userid)
    {
        ExceptionConnect(Server.None, () =>
        {
            proxy.request_user_info(RemoteID.ToServer, CPackOption.Basic, userid);
        });
        return true;
    }

    public bool RequestUserUpdate()
    {
        // Requires the login server; on another server the user is offered a move instead of the
        // update being sent.
        ExceptionConnect(Server.Login, () =>
        {
            CUserControl userControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
            CUserInfo userInfo = userControl.GetUserInfo();
            if (userInfo == null) { ExceptionMessage(10267); return; }

            // Copies the local user profile into the sync object, including interest slots 1 to 6,
            // and sends it as one message.
            UserDataSync userinfo = new UserDataSync();
            userinfo.remoteID = RemoteID.Server;
            userinfo.userID = userInfo.UserID;
            userinfo.userNick = userInfo.Nick;
            userinfo.userIcon = userInfo.IconIndex;
            userinfo.userRank = userInfo.RankPoint;
            userinfo.userAge = userInfo.Age;
            userinfo.userColor = userInfo.RoundColor;
            userinfo.userGender = userInfo.Gender;
            userinfo.userInst1 = userInfo.GetInsterests(1);
            userinfo.userInst2 = userInfo.GetInsterests(2);
            userinfo.userInst3 = userInfo.GetInsterests(3);
            userinfo.userInst4 = userInfo.GetInsterests(4);
            userinfo.userInst5 = userInfo.GetInsterests(5);
            userinfo.userInst6 = userInfo.GetInsterests(6);
            userinfo.userAbout = userInfo.About;

            proxy.request_user_update(RemoteID.ToServer, CPackOption.Basic, userinfo);
        });
        return true;
    }

    public void RequestFriendReqList()
    {
        // Unlike the others, this returns silently when not on the login server instead of
        // offering a move.
        if (server_now != Server.Login) return;

        ExceptionConnect(Server.Login, () =>
        {
            CUserControl userControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
            CUserInfo userInfo = userControl.GetUserInfo();
            if (userInfo == null) { ExceptionMessage(10267); return; }

            proxy.request_friend_reqlist(RemoteID.ToServer, CPackOption.Basic, userInfo.UserID);
        });
    }

    public void RequestFriendAccess()
    {
        ExceptionConnect(Server.Login, () =>
        {
            CUserControl userControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
            CUserInfo userInfo = userControl.GetUserInfo();
            if (userInfo == null) { ExceptionMessage(10267); return; }

            proxy.request_friend_access(RemoteID.ToServer, CPackOption.Basic, userInfo.UserID);
        });
    }
    
    public void RequestFriendRequest(Guid friendid)
    {
        // This and RequestFriendReport need the room server, while processing friend requests
        // needs login.
        ExceptionConnect(Server.Room, () =>
        {
            CUserControl userControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
            CUserInfo userInfo = userControl.GetUserInfo();
            if (userInfo == null) { ExceptionMessage(10267); return; }
            proxy.request_friend_reqfriend(RemoteID.ToServer, CPackOption.Basic, userInfo.UserID, friendid);
        });
    }

    public void RequestFriendProcess(Guid userid, bool request)
    {
        ExceptionConnect(Server.Login, () =>
        {
            CUserControl userControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
            CUserInfo userInfo = userControl.GetUserInfo();
            if (userInfo == null) { ExceptionMessage(10267); return; }

            proxy.request_friend_reqprocess(RemoteID.ToServer, CPackOption.Basic, userInfo.UserID, userid, request);
        });
    }
    public void RequestFriendReport(Guid userid, string report)
    {
        ExceptionConnect(Server.Room, () =>
        {
            CUserControl userControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
            CUserInfo userInfo = userControl.GetUserInfo();
            // The local user is only checked for existence; the reported id sent is the caller's
            // userid argument.
            if (userInfo == null) { ExceptionMessage(10267); return; }

            proxy.request_friend_report(RemoteID.ToServer, CPackOption.Basic, userid, report);
        });
    }

    public void RequestQuestReward(int index)
    {
        ExceptionConnect(Server.Login, () =>
        {
            proxy.request_quest_reward(RemoteID.ToServer, CPackOption.Basic, index);
        });
    }

    //=========================================================================
    // 서버 이동
    //=========================================================================
    public void goLogin()
    {
        // Runs on any server; if already on login, subscribers get the move callback right away
        // without a real move.
        ExceptionConnect(Server.None, () =>
        {
            if (server_now == Server.Login)
            {
                if (onResponseMoveServer != null) onResponseMoveServer();
                return;
            }
            // 1 is the Login value of the Server enum.
            m_Core.MoveToServer(1);
        });
    }

    public void goLobby(CDefine.EGAME mode)
    {
        ExceptionConnect(Server.None, () =>
        {
            // Already in the lobby, so the mode goes straight to auto-match; after a real move,
            // the mode is not used here and the caller continues from onResponseMoveServer.
            if (server_now == Server.Lobby)
            {
                setRoomAutoMatch((byte)mode);
                return;
            }
            m_Core.MoveToServer(2);
        });
    }

    //=========================================================================
    // 로비 서버
        //=========================================================================
    public void setRoomJoin(Guid roomID, byte mode)
    {
        ExceptionConnect(Server.None, () =>
        {
            // An empty room id is refused here with a popup; auto-match uses that same empty id,
            // which is why it goes through setRoomAutoMatch instead.
            if (roomID == Guid.Empty) { ExceptionMessage(10268); return; }
            proxy.request_room_join(RemoteID.ToServer, CPackOption.Basic, roomID, mode);
        });
    }

    public void setRoomAutoMatch(byte mode)
    {
        ExceptionConnect(Server.Lobby, () =>
        {
            // Guid.Empty in place of a room id is how auto-match requests are sent.
            proxy.request_room_join(RemoteID.ToServer, CPackOption.Basic, Guid.Empty, mode);
        });
    }
    
    public void setRoomMake(int iIndex, byte mode)
    {
        ExceptionConnect(Server.None, () =>
        {
            // The make-info is built with an empty Guid, the chosen index and the mode.
            CRoomMakeInfo roommakeinfo = new CRoomMakeInfo();
            roommakeinfo.From(Guid.Empty, iIndex, mode);
            proxy.request_room_make(RemoteID.ToServer, CPackOption.Basic, roommakeinfo);
        });
    }

    public void setRoomState(Guid roomID, byte state)
    {
        ExceptionConnect(Server.Room, () =>
        {
            if (roomID == Guid.Empty) { ExceptionMessage(10268); return; }
            proxy.request_room_state(RemoteID.ToServer, CPackOption.Basic, roomID, state);
        });
    }
    
    public void setRoomStart(Guid roomID, byte status, List<RoomDataSync> roomdata)
    {
        ExceptionConnect(Server.None, () =>
        {
            if (roomID == Guid.Empty) { ExceptionMessage(10268); return; }
            proxy.request_room_start(RemoteID.ToServer, CPackOption.Basic, roomID, status, roomdata);
        });
    }
    
    public void setRoomOut()
    {
        ExceptionConnect(Server.None, () =>
        {
            proxy.request_room_out(RemoteID.ToServer, CPackOption.Basic);
        });
    }

    //=========================================================================
    // 게임 서버
        //=========================================================================
    public void setEquipItem(int itemindex)
    {
        ExceptionConnect(Server.None, () =>
        {
            proxy.request_equip_item(RemoteID.ToServer, CPackOption.Basic, itemindex);
        });
    }

    public void setUserScore(Guid userid, byte score)
    {
        ExceptionConnect(Server.None, () =>
        {
            proxy.request_score(RemoteID.ToServer, CPackOption.Basic, userid, score);
        });
    }

    /// <summary>
    /// roomid is accepted but only rank and score are sent.
    /// </summary>
    public void UpdateGameResult(Guid roomid, byte rank, byte score)
    {
        ExceptionConnect(Server.None, () =>
        {
            proxy.request_game_result(RemoteID.ToServer, CPackOption.Basic, rank, score);
        });
    }
    
    public void addSticker (int _instance, int _index, float _x, float _y) {

        ExceptionConnect(Server.None, () =>
        {
            // The sticker carries its instance, index and x/y position; removal later sends only
            // an index.
            RemoteClass.Sticker _sticker = new RemoteClass.Sticker();
            _sticker.instance = _instance;
            _sticker.index = _index;
            _sticker.x = _x;
            _sticker.y = _y;
            proxy.request_sticker(RemoteID.ToServer, CPackOption.Basic, _sticker);
        });
    }

    public void removeSticker(int index)
    {       
        ExceptionConnect(Server.None, () =>
        {
            proxy.request_sticker_remove(RemoteID.ToServer, CPackOption.Basic, index);
        });
    }

    public void chatMessage(string message)
    {
        ExceptionConnect(Server.None, () =>
        {
            // Empty chat text is dropped silently, with no popup and no message sent.
            if (string.IsNullOrEmpty(message)) return;

            proxy.request_chat_message(RemoteID.ToServer, CPackOption.Basic, message);
        });
    }
    public void chatGesture(int index)
    {
        ExceptionConnect(Server.None, () =>
        {
            proxy.request_chat_gesture(RemoteID.ToServer, CPackOption.Basic, index);
        });
    }
    public void syncMessage(Guid userid, string name, int icon, string message)
    {
        ExceptionConnect(Server.Room, () =>
        {
            if (string.IsNullOrEmpty(message)) return;

            proxy.sync_message(RemoteID.ToServer, CPackOption.Basic, userid, name, icon, message);
        });
    }

    //=========================================================================
    // 결제 관련
        //=========================================================================
    public void cashMakeKey(int index)
    {
        ExceptionConnect(Server.Login, () =>
        {
            proxy.request_cash_key(RemoteID.ToServer, CPackOption.Basic, index);
        });
    }

    public void cashProcess(int index, string key)
    {
        ExceptionConnect(Server.Login, () =>
        {
            proxy.request_cash_process(RemoteID.ToServer, CPackOption.Basic, index, key);
        });
    }

    //=========================================================================
    // 광고 가챠 관련 
    //=========================================================================
    public void gachaAds(byte group)
    {
        ExceptionConnect(Server.Login, () =>
        {
            proxy.request_gacha_adstime(RemoteID.ToServer, CPackOption.Basic, group);
        });
    }

    public void gachaProcess(byte group)
    {
        ExceptionConnect(Server.Login, () =>
        {
            proxy.request_gacha_item(RemoteID.ToServer, CPackOption.Basic ,group);
        });
    }

    //=========================================================================
    // 상점 관련
        //=========================================================================
    public void buyProcess(List<int> buyitem)
    {
        ExceptionConnect(Server.Login, () =>
        {
            proxy.request_buy_item(RemoteID.ToServer, CPackOption.Basic, buyitem);
        });
    }

    public void RequestDailyRank()
    {
        ExceptionConnect(Server.Login, () =>
        {
            proxy.request_daily_rank(RemoteID.ToServer, CPackOption.Basic);
        });
    }

    public void friendPoke(Guid friendid)
    {
        ExceptionConnect(Server.Room, () =>
        {
            proxy.request_friend_poke(RemoteID.ToServer, CPackOption.Basic, friendid);
        });
    }

    public void RequestBugReport(Guid userid, byte type, string bug)
    {
        ExceptionConnect(Server.None, () =>
        {
            proxy.bug_report(RemoteID.ToServer, CPackOption.Basic, userid, type, bug);
        });
    }

    public void RequestUserTrans(string guest_id, string google_id)
    {
        ExceptionConnect(Server.Login, () =>
        {
            proxy.request_tran_login(RemoteID.ToServer, CPackOption.Basic, guest_id, google_id);
        });
    }

    /// <summary>
    /// Skips quietly when offline or not in a room; it uses no connection gate, loading popup or
    /// deferral.
    /// </summary>
    public void getServerTime()
    {
        if (network_status() == false) return;
        if (server_now != Server.Room) return;

        proxy.request_time_now(RemoteID.ToServer, CPackOption.Basic);
    }

    //=========================================================================
    // 기타
    //=========================================================================
    public bool network_status()
    {
        if (m_Core == null) return false;
        return m_Core.IsNetworkConnect();
    }

    /// <summary>
    /// Matches login first, then lobby, then each room address; the first room match wins and the
    /// loop stops.
    /// </summary>
    void ChangeStateTag(NetAddress address)
    {
        if (CompareNetAddr(address, server_login))
        {
            server_now = Server.Login;
        }
        else if (CompareNetAddr(address, server_lobby))
        {
            server_now = Server.Lobby;
        }
		else
        {
            for (int i = 0; i < server_room.Count; ++i)
            {
                if (CompareNetAddr(address, server_room[i]))
                {
                    server_now = Server.Room;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Exact match on IP string and port, e.g. the same IP on port 22000 versus 25000 is treated as
    /// a different server.
    /// </summary>
    bool CompareNetAddr(NetAddress addr1, NetAddress addr2)
    {
        return addr1.m_ip == addr2.m_ip && addr1.m_port == addr2.m_port;
    }

    void UpdateSyncData(List<RoomDataSync> roomdata)
    {
        CGameControl gamecontrol = (CGameControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_GAME_CONTROL);
        if (gamecontrol == null) return;
        gamecontrol.UpdateNetSyncScore(roomdata);
    }

    /// <summary>
    /// Central gate for requests. Offline: a loading popup is shown, the request is parked in
    /// onSystemHandle, and unless recovery is running a reconnect starts with a one-second timeout.
    /// Online but on the wrong server: a move popup is shown. Otherwise the request runs at once.
    /// </summary>
    void ExceptionConnect(Server serv, System.Action handler)
    {
        if (network_status() == false)
        {
            // 로딩 UI 
            CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading();
            
            // Runs on the next join, connect result or recovery end; if the link is up by then, it
            // stops the pending timeout popup and sends the parked request.
            onSystemHandle = delegate ()
            {
                CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading();
                if (network_status() == true)
                {
                    CancelInvoke("ExceptionHandler");
                    // 접속되면 원하는 함수를 실행
                    handler();
                }
            };

            // During recovery no reconnect or timeout is started; recovery_end_handler will run
            // the parked request instead.
            if (m_bRecovery == false)
            {
                RecoveryConnect();
                // Unity calls ExceptionHandler by name after one second unless CancelInvoke above
                // stops it first.
                Invoke("ExceptionHandler", 1.0f);
            }
        }
        else if (serv != Server.None && serv != server_now)
        {
            ExceptionMatched(serv);
        }
        else
        {
            // 원하는 함수를 실행
            handler();
        }
    }

    /// <summary>
    /// Timeout path: replaces the loading popup with a retry prompt whose buttons call
    /// ExcetionReconnect or close the prompt by its clone name.
    /// </summary>
    void ExceptionHandler()
    {
        CVisualControl visualctrl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
        if (visualctrl == null) return;
        CUI ui = visualctrl.pUI;
        if (ui == null) return;

        CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(ui);
        visualctrl.AddPopupUI("global_prefabs/", "p_no_base", CChildUI.EChildID.none, "Anchor");

        ui.EditUILabelText("txt_no_base", 10258);
        ui.EditButtonTrigger("btn_no_base_ok", this, "ExcetionReconnect");
        ui.EditButtonTrigger("btn_no_base_no", this,
            "fn_ui_close", "p_no_base(Clone)");
    }

    /// <summary>
    /// Wrong-server path: shows a prompt whose confirm button calls ExceptionMove with the server
    /// the request needed.
    /// </summary>
    void ExceptionMatched(Server serv)
    {
        CVisualControl visualctrl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
        if (visualctrl == null) return;
        CUI ui = visualctrl.pUI;
        if (ui == null) return;

        CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(ui);
        visualctrl.AddPopupUI("global_prefabs/", "p_no_base", CChildUI.EChildID.none, "Anchor");

        ui.EditUILabelText("txt_no_base", 10264);
        // serv is passed through the button trigger so ExceptionMove knows which server to move
        // to.
        ui.EditButtonTrigger("btn_no_base_ok", this, "ExceptionMove", serv);
        ui.EditButtonTrigger("btn_no_base_no", this,
            "fn_ui_close", "p_no_base(Clone)");
    }

    /// <summary>
    /// Shows a one-button popup with the given message id; both the button and the background close
    /// it.
    /// </summary>
    void ExceptionMessage(int message)
    {
        CVisualControl visualctrl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
        if (visualctrl == null) return;
        CUI ui = visualctrl.pUI;
        if (ui == null) return;

        CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(ui);
        visualctrl.AddPopupUI("global_prefabs/", "p_ok_base", CChildUI.EChildID.none, "Anchor");

        ui.EditUILabelText("txt_ok_base", message);
        ui.EditButtonTrigger("btn_ok_base_ok", this, 
            "fn_ui_close", "p_ok_base(Clone)");
        ui.EditButtonTrigger("ok_base_bg", this, 
            "fn_ui_close", "p_ok_base(Clone)");
    }

    /// <summary>
    /// Retry button handler: swaps the prompt for a loading popup and rebuilds the connection from
    /// scratch.
    /// </summary>
    void ExcetionReconnect()
    {
        CVisualControl visualctrl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
        if (visualctrl == null) return;
        CUI ui = visualctrl.pUI;
        if (ui == null) return;

        CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(ui);
        ui.RemovePopupUI("p_no_base(Clone)", true);
        // Replaces onSystemHandle, so after this reconnect only the loading popup closes and the
        // earlier parked request is not sent.
        onSystemHandle = delegate ()
        {
            CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(ui);
        };
        NetworkConnect();
    }

    /// <summary>
    /// Confirm handler for the move prompt; the original request is not resent after the move.
    /// </summary>
    void ExceptionMove(Server serv)
    {
        CVisualControl visualctrl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
        if (visualctrl == null) return;
        CUI ui = visualctrl.pUI;
        if (ui == null) return;

        CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(ui);
        ui.RemovePopupUI("p_no_base(Clone)", true);
        // Assigns rather than adds, so any subscriber the UI had on onResponseMoveServer is
        // replaced by this popup-closing delegate.
        onResponseMoveServer = delegate()
        {
            CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(ui);
        };
        // The enum value is the move id, e.g. Server.Room becomes 3.
        m_Core.MoveToServer((int)serv);
    }

    /// <summary>
    /// Button target that removes the named popup from the current UI; it does nothing when no
    /// visual control or UI exists.
    /// </summary>
    void fn_ui_close(string ui)
    {
        CVisualControl visualctrl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
        if (visualctrl == null) return;
        CUI uitemp = visualctrl.pUI;
        if (uitemp == null) return;
        uitemp.RemovePopupUI(ui, true);
    }
}
