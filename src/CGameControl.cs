using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the current room's players, equipment, stickers and scores, and builds sync data that
/// fills empty seats with bots. Every accessor dereferences m_pGameData, so OnLoadControl must run
/// before any of them.
/// </summary>
public class CGameControl : CControl
{
    #region state level
    //방 정보를 담고 있는 클래스(게임 로직에서만 사용)
    private CGameData m_pGameData;           
    //유저 목록 추출을 위해 임시 저장
    private List<string> m_botcopy = new List<string>();

    //생성자
    public CGameControl(EControlID eControlID, float fUpdateTime)
        : base(eControlID, fUpdateTime) { }
    //소멸
    public override void OnDestroy() { }
    //초기화
    public override void Init() 
    {
        CSingleton<CClient>.Instance.AddControlLoadComplete();
    }
    #endregion
    ///////////////////////////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// 게임 시작 첫 로딩시 실행하는 함수
    /// </summary>
    public override void OnLoadControl()
    {
        #region 싱글 플레이 시 데이터 생성
        // The room data is created only once and is never replaced, so state carries over between
        // games until ResetUserData clears it.
        if(m_pGameData == null)
        {
            m_pGameData = new CGameData();
        }
        #endregion
    }
    //업데이트
    public override void Update() { }
    ///////////////////////////////////////////////////////////////////////////////////////////////

    #region game info
    /// <summary>
    /// 유저의 아이템 장착 여부 확인
    /// </summary>
    /// <param name="userid">유저의 GUID</param>
    /// <param name="item">확인할 아이템</param>
    public bool EquipCheck(Guid userid, Item item)
    {
        // The item's classification is cast straight to a layer here, while UpdateNetSyncData maps
        // it through GetLayer; the two paths only agree if classification values equal the layer
        // values.
        e_layer layer = (e_layer)item.classification;
        return m_pGameData.EquipCheck(userid,layer,item.Num);
    }
    
    /// <summary>
    /// 유저의 레이어 장착아이템 확인하기
    /// </summary>
    /// <param name="userid">유저의 GUID</param>
    /// <param name="layer">확인할 레이어</param>
    /// <returns>장착된 아이템</returns>
    public int GetEquip(Guid userid, e_layer layer)
    {
        return m_pGameData.GetEquip(userid, layer);
    }

    /// <summary>
    /// 해당 레이어에 아이템 장착하기
    /// </summary>
    /// <param name="userid">유저의 GUID</param>
    /// <param name="layer">장착할 레이어</param>
    /// <param name="item">장착할 아이템</param>
    public void EquipItem(Guid userid,e_layer layer,int item)
    {
        m_pGameData.EquipItem(userid, layer, item);
    }

    /// <summary>
    /// 레이어 장비 탈착하기
    /// 중복 탈착하는 레이어의 경우, 여러개를 제거할 수 있으니, 후반에 리턴아이템을 넣어 주의하도록 한다
    /// </summary>
    /// <param name="userid">유저의 GUID</param>
    /// <param name="list">제거할 레이어 목록</param>
    public void UnEquipLayer(Guid userid, List<short> list)
    {
        m_pGameData.UnEquipLayer(userid, list);
    }

    /// <summary>
    /// UI에서 캐릭터 표시하기 위해 꺼내갈 때
    /// </summary>
    public Dictionary<e_layer,int> UserEquip(Guid userid)
    {
        return m_pGameData.UserEquip(userid);
    }
    //장착된 수
    public int GetEquipCount(Guid userid)
    {
        return m_pGameData.GetEquipCount(userid);
    }

    //유저가 사용중인 스킨번호
    public byte GetSkinIndex(Guid userid)
    {
        return m_pGameData.GetSkinIndex(userid);
    }
    //유저가 사용중인 스킨번호 저장하기
    public void SetSkinIndex(Guid userid, byte skinindex)
    {
        m_pGameData.SetSkinIndex(userid, skinindex);
    }

    //유저의 부착된 스티커 목록 출력
    public Dictionary<int,int_vector2> UserSticker(Guid userid)
    {
        return m_pGameData.UserSticker(userid);
    }
    //유저 스티커 등록하기(UI시)
    public void AddSticker(Guid userid, int instanceid, int index, Vector2 v2pos)
    {
        m_pGameData.AddSticker(userid, instanceid, index, v2pos);
    }
    //유저 스티커 정보
    public int GetIndexSticker(Guid userid, int instanceid)
    {
        return m_pGameData.GetIndexSticker(userid, instanceid);
    }
    //유저 스티커 삭제(UI시)
    public void RemoveSticker(Guid userid, int instanceid)
    {
        m_pGameData.RemoveSticker(userid, instanceid);
    }
    public bool CheckSticker(Guid userid, int instanceid)
    {
        return m_pGameData.CheckSticker(userid, instanceid);
    }
    #endregion

    #region game mode
    //게임시작시 호출, 스코어 초기화
    public void ResetScore(Guid userid)
    {
        m_pGameData.ResetScore(userid);
    }
    
    //set score, index -> x, value -> y, 유저의 스코어 설정
    public void SetScore(Guid userid, Guid playerid, byte score)
    {
        m_pGameData.SetScore(userid, playerid , score);   
    }
    
    //스코어 추출하기
    public Dictionary<Guid /*receipt*/,byte> GetScore(Guid userid, bool autobot = false)
    {
        if (!m_pGameData.dicUser.ContainsKey(userid))
        {
            return null;
        }
        // With autobot set, players who are not bots get null, so callers can't tell that apart
        // from an unknown id.
        if(autobot && !m_pGameData.dicUser[userid].bAutobot)
        {
            return null;
        }
        // The live score dictionary is returned, not a copy, so edits by the caller change the
        // stored scores.
        return m_pGameData.dicUser[userid].dicScore;
    }
    
    //내가 포스팅에 기록한 유저의 점수 출력하기
    public byte GetScore(Guid userid,Guid myid)
    {
        if(!m_pGameData.dicUser.ContainsKey(myid))
        {
            return 0;
        }
        if(!m_pGameData.dicUser[myid].dicScore.ContainsKey(userid))
        {
            return 0;
        }
        return m_pGameData.dicUser[myid].dicScore[userid];
    }
    
    //게임에 참여한 플레이어 정보 순서대로 추출
    public List<Guid> GetGamePlayers()
    {
        // The order is the dictionary's key order, which is the order in which users were added by
        // the last sync.
        return m_pGameData.dicUser.Keys.ToList<Guid>();
    }
    #endregion

    #region network session
    /// <summary>
    /// 방장 체크
    /// </summary>
    public bool CheckNetStartGame()
    {
        CUserControl user = (CUserControl)CSingleton<CClient>.Instance.Control(EControlID.CI_START_INIT);
        if (m_pGameData.pNetRoomInfo == null)
        {
            return false;
        }
        // A null room means single play, so there is never a host there.
        return user.UserID == m_pGameData.pNetRoomInfo.makeinfo.userID;
    }
    
    //네트워크 플레이시 동기화 데이터 매칭
    public List<RemoteClass.RoomDataSync> MakeNetSyncData()
    {
        CUserControl user = (CUserControl)CSingleton<CClient>.Instance.Control(EControlID.CI_START_INIT);
        List<RemoteClass.RoomDataSync> dataset = new List<RemoteClass.RoomDataSync>();
        //생성된 유저정보
        List<CUserInfo> userset = new List<CUserInfo>();
        CUserInfo info = null;
        //유저 닉네임 목록 추출
        m_botcopy = new List<string>(m_botname);

        #region 유저정보 추출
        //멀티 플레이 완료 씬을 거칠 때 넘어온다.
        if (!m_pGameData.bMultiplay || m_pGameData.pNetRoomInfo == null)
        {
            info = new CUserInfo(user.UserID);

            CUserInfo _info = user.GetUserInfo();
            info.Nick = _info.Nick;
            info.IconIndex = _info.IconIndex;
            info.BackgroundIndex = _info.BackgroundIndex;
            info.bAutobot = false;

            userset.Add(info);

            for (byte i = 1; i < CDefine.iMaxUser; i++)
            {
                userset.Add(CreateAutoBot());
            }
        }
        else
        {
            // Network users fill the first seats in room order and bots fill the rest. If the room
            // lists more than iMaxUser users, the extra ones are dropped.
            for (byte i = 0; i < CDefine.iMaxUser; i++)
            {
                if (m_pGameData.pNetRoomInfo.users.Count > i)
                {
                    info = new CUserInfo(m_pGameData.pNetRoomInfo.users[i].userID);
                    info.Nick = m_pGameData.pNetRoomInfo.users[i].userNick;
                    info.IconIndex = m_pGameData.pNetRoomInfo.users[i].userIcon;
                    // Network users always get background 1, because the room user data carries no
                    // background.
                    info.BackgroundIndex = 1;
                    info.bAutobot = false;

                    userset.Add(info);
                }
                else
                {
                    userset.Add(CreateAutoBot());
                }
            }
        }
        #endregion

        #region 동기화 정보 생성
        for (byte i = 0; i < userset.Count; i++)
        {
            RemoteClass.RoomDataSync data = new RemoteClass.RoomDataSync();
            data.userid = userset[i].UserID;
            data.username = userset[i].Nick;
            data.usericon = userset[i].IconIndex;
            data.background = userset[i].BackgroundIndex;
            data.autobot = userset[i].bAutobot;
            // Only the item numbers are sent, without their layers. The receiver rebuilds each
            // layer from the item's classification.
            data.equip = userset[i].dicEquip.Values.ToList<int>();
            // The whole userset is passed so that each player gets a score for every other seat.
            // Scores are generated once, when the room is built.
            data.score = CreateAutoScore(userset[i].UserID, userset);

            dataset.Add(data);
        }
        #endregion

        return dataset;
    }
    #endregion

    /// <summary>
    /// 튜토리얼 완료 씬에서 통신 없을 시에 실행
    /// </summary>
    public List<RemoteClass.RoomDataSync> MakeTutorialData(Guid userid)
    {
        // Same as the single-player path of MakeNetSyncData, except that scores come from
        // CreateTutorialScore, which always rates userid with 10.
        CUserControl user = (CUserControl)CSingleton<CClient>.Instance.Control(EControlID.CI_START_INIT);
        List<RemoteClass.RoomDataSync> dataset = new List<RemoteClass.RoomDataSync>();
        //생성된 유저정보
        List<CUserInfo> userset = new List<CUserInfo>();
        CUserInfo info = null;
        //유저 닉네임 목록 추출
        m_botcopy = new List<string>(m_botname);

        #region 유저정보 추출
        info = new CUserInfo(user.UserID);

        CUserInfo _info = user.GetUserInfo();
        info.Nick = _info.Nick;
        info.IconIndex = _info.IconIndex;
        info.BackgroundIndex = _info.BackgroundIndex;
        info.bAutobot = false;

        userset.Add(info);

        for (byte i = 1; i < CDefine.iMaxUser; i++)
        {
            userset.Add(CreateAutoBot());
        }

        #endregion

        #region 동기화 정보 생성
        for (byte i = 0; i < userset.Count; i++)
        {
            RemoteClass.RoomDataSync data = new RemoteClass.RoomDataSync();
            data.userid = userset[i].UserID;
            data.username = userset[i].Nick;
            data.usericon = userset[i].IconIndex;
            data.background = userset[i].BackgroundIndex;
            data.autobot = userset[i].bAutobot;
            data.equip = userset[i].dicEquip.Values.ToList<int>();
            data.score = CreateTutorialScore(userset[i].UserID, userset,userid);

            dataset.Add(data);
        }
        #endregion

        return dataset;
    }

    #region network function
    //방에서 사용중인 닉네임을 추출합니다.
    public string GetNickInRoom(Guid userid)    
    {
        // Returns an empty string when the user is not in the network room, including in single
        // play.
        if (!CheckNetInRoom(userid))
        {
            return string.Empty;
        }
        string _result = string.Empty;
        for (int i = 0; i < m_pGameData.pNetRoomInfo.users.Count; i++)
        {
            RemoteClass.UserDataSync info = m_pGameData.pNetRoomInfo.users[i];
            if (!info.userID.Equals(userid))
            {
                continue;
            }
            _result = m_pGameData.pNetRoomInfo.users[i].userNick;
            break;
        }
        return _result;
    }
    #endregion
    
    #region auto setting
    //자동으로 스코어를 생성합니다.(메이커포함 정수)
    private Dictionary<Guid, byte> CreateAutoScore(Guid userid,List<CUserInfo> users)
    {
        Dictionary<Guid, byte> scores = new Dictionary<Guid, byte>();
        for (int i = 0; i < users.Count; i++)
        {
            // Nobody scores themselves, so each dictionary holds at most Count - 1 entries.
            if(userid.Equals(users[i].UserID))
            {//본인제외
                continue;
            }
            //네트워크 시에 접속한 유저는 스코어 획득이 없도록 합니다.
            if (CheckNetInRoom(userid))
            {
                continue;
            }
            // Random.Range(int, int) excludes the upper bound, so this gives 0..8 plus 1, which is
            // 1..9.
            byte _isco = (byte)(UnityEngine.Random.Range(0, 9) + 1);
            scores.Add(users[i].UserID, _isco);
        }
        return scores;
    }

    //튜토리얼 시에 스코어 생성합니다.
    private Dictionary<Guid, byte> CreateTutorialScore(Guid userid, List<CUserInfo> users,Guid myid)
    {
        Dictionary<Guid, byte> scores = new Dictionary<Guid, byte>();
        for (int i = 0; i < users.Count; i++)
        {
            if (userid.Equals(users[i].UserID))
            {//본인제외
                continue;
            }
            //네트워크 시에 접속한 유저는 스코어 획득이 없도록 합니다.
            if (CheckNetInRoom(userid))
            {
                continue;
            }
            byte _isco = (byte)(UnityEngine.Random.Range(0, 9) + 1);
            if (users[i].UserID.Equals(myid))
            {
                // The player identified by myid always gets the top mark of 10 from every rater
                // that has one.
                _isco = 10;
            }
            scores.Add(users[i].UserID, _isco);
        }
        return scores;
    }

    //자동모드의 상대를 생성합니다.
    private CUserInfo CreateAutoBot()
    {
        CDataControl data = (CDataControl)CSingleton<CClient>.Instance.Control(EControlID.CI_DATA_CONTROL);
        
        CUserInfo info = new CUserInfo(Guid.NewGuid());
        #region 닉네임 생성
        // When the name pool is empty it is refilled from the full list. From then on names may
        // repeat within one room.
        if(m_botcopy.Count == 0 && m_botname.Count > 0)
        {
            m_botcopy = new List<string>(m_botname);
        }
        if (m_botcopy.Count == 0 && m_botname.Count == 0)
        {
            // Used only when the static name list itself is empty. It gives BOT_100 to BOT_998.
            info.Nick = pUI.SbString("BOT_", UnityEngine.Random.Range(100, 999));
        }
        else
        {
            int id = UnityEngine.Random.Range(0, m_botcopy.Count);  
            info.Nick = m_botcopy[id];
            m_botcopy.RemoveAt(id);
        }
        #endregion

        #region icon
        // Throws if data.listIcon is empty, because Range(0, 0) returns 0 and the list is then
        // indexed out of range.
        info.IconIndex = data.listIcon[UnityEngine.Random.Range(0, data.listIcon.Count)].Num;
        #endregion

        int item = 0;
        info.bAutobot = true;
        
        #region skin
        int skinitem = 0;
        // A skinset of 1 means no skin set gets applied. It stays 1 when no valid skin head item
        // is found.
        byte skinset = 1;
        skinitem = data.GetRandomItem(e_layer.layer_skin_head);
        Item item2 = data.GetItem(skinitem);
        if(item2 != null)
        {
            skinset = item2.skin;
            info.EquipItem(e_layer.layer_skin_head, skinitem);
        }
        #endregion

        //레이어별 랜덤 장착
        foreach (e_layer e in Enum.GetValues(typeof(e_layer)))
        {
            if(e == e_layer.layer_skin_head)
            {
                continue;
            }
            // A return of 0 means this layer is left empty. That is how a bot ends up with only
            // some layers filled.
            item = data.GetRandomItemAddNull(e);
            if(item == 0)
            {
                continue;
            }
            // Layers that overlap others first clear the conflicting layers, so that incompatible
            // items are never worn together.
            bool check = data.CheckOverlap(e);
            if (check)
            {
                List<short> removeitem = data.GetOverlap(e);
                info.UnEquipLayer(removeitem);
            }
            info.EquipItem(e, item);
        }
        // Skin-set items are equipped last, so on their layers they override the random picks
        // above. The head is skipped because it is already set.
        if(skinset != 1)
        {
            List<Item> listskin = data.GetSkinList(skinset);
            for(int i= 0; i< listskin.Count;i++)
            {
                e_layer layer = (e_layer)listskin[i].classification;
                if(layer == e_layer.layer_skin_head)
                {
                    continue;
                }
                info.EquipItem(layer, listskin[i].Num);
            }
        }

        return info;
    }

    //유저가 네트워크 세션 룸정보에 포함되어 있나 체크
    private bool CheckNetInRoom(Guid userid)
    {
        //싱글에선 체크하지 않도록 합니다.
        if(m_pGameData.pNetRoomInfo == null)
        {
            return false;
        }
        bool _check = false;
        for (int i = 0; i < m_pGameData.pNetRoomInfo.users.Count; i++)
        {
            RemoteClass.UserDataSync info = m_pGameData.pNetRoomInfo.users[i];
            if (info.userID.Equals(userid))
            {
                _check = true;
                break;
            }
        }
        return _check;
    }
    #endregion

    #region game data function
    //방입장시 이전의 방정보들은 초기화 후, 로컬에 동일정보를 저장에 사용하도록 한다.
    public void UpdateNetRoomInfo(RemoteClass.CRoom roominfo)
    {
        m_pGameData.UpdateNetRoomInfo(roominfo);

        CDataControl data = (CDataControl)CSingleton<CClient>.Instance.Control(EControlID.CI_DATA_CONTROL);
        m_pGameData.ThemeUpdate(data.GetTheme(roominfo.makeinfo.Index));

    }
    
    //현재 방의 진행정보를 수정
    public void UpdateNetRoomState(byte state, string time)
    {
        m_pGameData.UpdateNetRoomState(state, time);
    }

    //동기화 데이터 갱신
    public void UpdateNetSyncData(List<RemoteClass.RoomDataSync> listsync)
    {
        CDataControl data = (CDataControl)CSingleton<CClient>.Instance.Control(EControlID.CI_DATA_CONTROL);
        //장비 초기화
        m_pGameData.ResetUserData();

        for (int i = 0; i < listsync.Count; i++)
        {
            //기초 등록
            m_pGameData.NewUser(listsync[i].userid, listsync[i].username, listsync[i].usericon, listsync[i].background, listsync[i].autobot);
            
            //장착 아이템 정보
            for (int j = 0; j < listsync[i].equip.Count; j++)
            {
                Item item = data.GetItem(listsync[i].equip[j]);
                if (item == null)
                {
                    continue;
                }
                // Unknown item numbers are skipped silently, so a user may end up with fewer items
                // than were sent.
                e_layer layer = data.GetLayer(item.classification);
                
                m_pGameData.EquipItem(listsync[i].userid, layer, item.Num);
            }

            //플레이땐 이전의 스코어를 매칭
            foreach (KeyValuePair<Guid,byte> info in listsync[i].score)
            {
                // Scores sent in the sync are copied as they are. A bot's pre-generated ratings
                // arrive here.
                m_pGameData.SetScore(listsync[i].userid, info.Key, info.Value);
            }
        }
  
    }
    
    //동기화 데이터 스코어 갱신
    public void UpdateNetSyncScore(List<RemoteClass.RoomDataSync> listsync)
    {
        for (int i = 0; i < listsync.Count; i++)
        {
            //플레이땐 이전의 스코어를 매칭
            foreach (KeyValuePair<Guid, byte> info in listsync[i].score)
            {
                m_pGameData.SetScore(listsync[i].userid, info.Key, info.Value);
            }
        }
    }
    #endregion

    #region calc game
    /// <summary>
    /// 게임 득점에 대한 종합보고서 생성
    /// </summary>
    public Dictionary<Guid,byte> CalcTotalScore()
    {
        Dictionary<Guid, byte> result = new Dictionary<Guid, byte>();

        //유저->piont 로 정렬하여 참여한 유저
        foreach (CUserInfo user in m_pGameData.dicUser.Values)
        {
            foreach (KeyValuePair<Guid, byte> point in user.dicScore)
            {
                if (!result.ContainsKey(point.Key))
                {
                    result.Add(point.Key, point.Value);
                }
                else
                {
                    result[point.Key] += point.Value;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// 점수 합산이 정상적으로 되었는지 확인하기 위한 테스트용 텍스트
    /// </summary>
    public string TestTotalScoreText()
    {
        string _sresult = string.Empty;
        foreach (CUserInfo user in m_pGameData.dicUser.Values)
        {
            _sresult += user.UserID + "=============\n";
            foreach (KeyValuePair<Guid, byte> point in user.dicScore)
            {
                _sresult += point.Key + " : " + point.Value + "\n";
            }
        }

        return _sresult;
    }
    #endregion
    
    /// <summary>
    /// 해당 방의 테마가 변경되도록 설정합니다.
    /// </summary>
    /// <param name="_theme">변경할 테마</param>
    public void ThemeUpdate(Theme _theme)
    {
        m_pGameData.ThemeUpdate(_theme);    
    }
    
    /// <summary>
    /// 현재 게임이 싱글/멀티 플레이 선택
    /// </summary>
    public void SetMultiplay(bool multiplay = false)
    {
        m_pGameData.SetMultiplay(multiplay);
    }

    /// <summary>
    /// 지금 플레이중인 게임의 인원정원
    /// </summary>
    public void SetGameMode(CDefine.EGAME mode)
    {
        m_pGameData.SetGameMode(mode);
    }

    /// <summary>
    /// 게임 플레이 모드 추출
    /// </summary>
    public CDefine.EGAME GetGameMode()
    {
        return m_pGameData.eGameMode;
    }

    /// <summary>
    /// 게임플레이 모드를 바이트로 치환 추출(프로토콜 시용을 위해)
    /// </summary>
    public byte GetGameModeByte()
    {
        return (byte)m_pGameData.eGameMode;
    }

    /// <summary>
    /// SetScore시에 KEY값 리턴합니다.
    /// </summary>
    public List<Guid> UserKeyList(bool sort = false)
    {
        if(sort)
        {
            // With sort set, the keys come back in a random order (random sort keys), not a sorted
            // one.
            return m_pGameData.dicUser.Keys.ToList<Guid>().OrderBy(x => UnityEngine.Random.value).ToList<Guid>();
        }
        return m_pGameData.dicUser.Keys.ToList<Guid>();
    }

    /// <summary>
    /// 임시적 추출이지, data에서 저장된 것을 사용하지 마,
    /// </summary>
    public CUserInfo GetUserInfo(Guid userid)
    {
        if(!m_pGameData.dicUser.ContainsKey(userid))
        {
            return null;
        }
        // Returns the stored object itself, so changes made by the caller affect the room data.
        return m_pGameData.dicUser[userid];
    }

    /// <summary>
    /// 룸넘버 추출
    /// </summary>
    public Guid GetRoomID()
    {
        return m_pGameData.GetRoomID();
    }

    //유저 등록하기
    public void CollectionUser(CUserInfo pUserInfo)
    {
        m_pGameData.CollectionUser(pUserInfo);
    }

    /// <summary>
    /// 유저 리셋
    /// </summary>
    public void ResetUserData()
    {
        m_pGameData.ResetUserData();
    }

    #region properties
    //네트워크 방 정보
    public RemoteClass.CRoom pNetRoomInfo
    {
        get
        {
            return m_pGameData.pNetRoomInfo;
        }
    }
    //멀티 or 싱글
    public bool bMultiplay
    {
        get
        {
            return m_pGameData.bMultiplay;
        }
    }
    //현 게임방의 배경
    public Theme theme
    {
        get
        {
            return m_pGameData.theme;
        }
    }
    #endregion

    //BOT 네임을 꺼낼 때 사용
    static List<string> m_botname = new List<string> { "Lisa", "Angela", "Kim", "Mia", "Chloe", "Zoey", "Sarah", "Lucy", "Kaylee", "Hailey","Don","Jhon", "Stuck", "Ulala", "kkkkkkk", "fffffff","aaaaaaaa","asdfasdf","odjfosijf" };
    
}
