/*
 * Tracks progress on the current user's quests by quest type and reports which ones changed. Each
 * process_* method uses list_quest_type to pick the user's quests whose table type matches,
 * optionally tests a further condition, then increments m_iCount and records the quest index in
 * the static update_quests list. display_quest_alarm later reads the distinct indices, fills one
 * alarm row per quest found in the data table, clears the list and saves the account. Because
 * update_quests is static, it is shared by all instances and keeps its entries until
 * ResetUpdateQuest runs.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 퀘스트 체크를 위한 기준점
/// </summary>
public class CQuestControl : CControl {

    //누적 퀘스트가 업데이트 되었는지 검출합니다.
    static List<int> update_quests = new List<int>();

    //생성자
    public CQuestControl(EControlID eControlID, float fUpdateTime)
        : base(eControlID, fUpdateTime) { }
    //소멸
    public override void OnDestroy() { }
    //초기화
    public override void Init()
    {
        CSingleton<CClient>.Instance.AddControlLoadComplete();
    }

    //업데이트
    public override void Update() { }
    public override void OnLoadControl() { }

    #region get/set
    //지금 업데이트 된 퀘스트 확인
    public HashSet<int> GetUpdateQuest()
    {
        // Returns a HashSet copy, so a quest that was incremented several times appears only once,
        // and callers cannot change the static list through it.
        return new HashSet<int>(update_quests);
    }
    //업데이트 된 퀘스트 리셋
    public void ResetUpdateQuest()
    {
        // display_quest_alarm calls this after showing the rows; without the call, the same quests
        // would be shown again on the next alarm.
        update_quests.Clear();
    }
    #endregion

    #region quest process
    //튜토리얼 모드 완료
    public void process_tutorial_mode()
    {
        //튜토리얼 모드 퀘스트
        e_questtype qtype = e_questtype.read_game_guide;

        //해당 유저가 사용중인 퀘스트를 리턴
        List<CQuest> quests = list_quest_type(qtype);

        for(int i= 0; i < quests.Count; i++)
        {
            // This changes the CQuest objects taken from the user control's GetQuestList, so it is
            // the user's own progress that advances.
            quests[i].m_iCount++;
            update_quests.Add(quests[i].m_iQuestIndex);
        }
    }

    //플레이 모드 완료
    public void process_play_mode()
    {
        // The game mode must already be set. Its byte value is offset by 101 to pick the quest
        // type, so a mode value of 2 selects type 103.
        CGameControl pGControl = (CGameControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_GAME_CONTROL);
        //모드별 퀘스트 예외를 스케일링 할 수 있도록 적용시킵니다.
        CDefine.EGAME mode = pGControl.GetGameMode();

        //allplay + mode = 101,102,103,104
        e_questtype qtype = (e_questtype)(101 + (byte)mode);
        //101,102,103,104
        List<CQuest> quests = list_quest_type(qtype);
        
        for (int i= 0; i <quests.Count; i++)
        {
            quests[i].m_iCount++;
            update_quests.Add(quests[i].m_iQuestIndex);
        }        
    }

    //소셜 퀘스트 - 친구 함께 플레이
    public void process_social_friend()
    {
        CGameControl gc = (CGameControl)CSingleton<CClient>.Instance.Control(EControlID.CI_GAME_CONTROL);

        //게임을 위해 임시로 생성된 퀘스트인지 체크하여 더 이상 진행 안하도록 조절
        List<CQuest> quests = list_quest_type(e_questtype.social_friend_play);
        // Returns early, before looking at friends, when the user has no quest of this type.
        if(quests.Count == 0)
        {
            return;
        }

        //사용자  친구 리스트가 게임목록에 있는지 확인한다.
        CUserControl uc = (CUserControl)CSingleton<CClient>.Instance.Control(EControlID.CI_START_INIT);
        List<System.Guid> listfriends = uc.FriendsGuid();
        List<System.Guid> listplays = gc.GetGamePlayers();

        // check becomes true once any friend's Guid equals a player key in the game data. The
        // break leaves only the inner loop, so the outer loop keeps scanning, but the result does
        // not change.
        bool check = false;
        for (int i = 0; i < listfriends.Count; i++)
        {
            for (int j = 0; j < listplays.Count; j++)
            {
                if (!listfriends[i].Equals(listplays[j]))
                {
                    continue;
                }
                check = true;
                break;
            }
        }

        if (!check)
        {
            return;
        }

        // Each call adds one increment per quest, however many friends took part in the game.
        for (int i = 0; i < quests.Count; i++)
        {
            quests[i].m_iCount++;
            update_quests.Add(quests[i].m_iQuestIndex);
        }
    }
   

    //소셜 퀘스트 - 인게임 멘션
    public void process_ment_ingame()
    {
        List<CQuest> quests = list_quest_type(e_questtype.social_ment_ingame);
        if (quests.Count == 0)
        {
            return;
        }
        for (int i = 0; i < quests.Count; i++)
        {
            quests[i].m_iCount++;
            update_quests.Add(quests[i].m_iQuestIndex);
        }
    }
    
    //소셜 퀘스트 - 로비에 멘션
    public void process_ment_lobby()
    {
        List<CQuest> quests = list_quest_type(e_questtype.social_ment_lobby);
        if (quests.Count == 0)
        {
            return;
        }
        for (int i = 0; i < quests.Count; i++)
        {
            quests[i].m_iCount++;
            update_quests.Add(quests[i].m_iQuestIndex);
        }

    }
    
    //소셜 퀘스트 - 찌르기 받기
    public void process_social_poke()
    {
        List<CQuest> quests = list_quest_type(e_questtype.social_get_poke);
        if (quests.Count == 0)
        {
            return;
        }
        for (int i = 0; i < quests.Count; i++)
        {
            quests[i].m_iCount++;
            update_quests.Add(quests[i].m_iQuestIndex);
        }
    }

    //스타일에 대한 퀘스트
    public void process_equip_type()
    {
        //조건에 맞는 스타일 인지 체크
        List<CQuest> quests = list_quest_type(e_questtype.style_equip_type);
        if (quests.Count == 0)
        {
            return;
        }

        CDataControl dc = (CDataControl)CSingleton<CClient>.Instance.Control(EControlID.CI_DATA_CONTROL);
        for (int i = 0; i < quests.Count; i++)
        {
            // Each quest is tested against its own table condition, so only the quests whose style
            // matches at least one equipped item advance.
            Quest q = dc.GetQuest(quests[i].m_iQuestIndex);

            //인덱스 데이터 체크
            if (!check_equip_style(q.condition))
            {
                continue;
            }

            quests[i].m_iCount++;
            update_quests.Add(quests[i].m_iQuestIndex);
        }        
    }
    
    //업데이트가 체크되면 호출되고, 만약 팝업이 실행되어 있으면 연기되어 호출된다.
    public void display_quest_alarm()
    {
        HashSet<int> quests = GetUpdateQuest();
        if(quests.Count == 0)
        {
            return;
        }
        CDataControl pDataControl = (CDataControl)CSingleton<CClient>.Instance.Control(EControlID.CI_DATA_CONTROL);
        CTweenControl pTweenControl = (CTweenControl)CSingleton<CClient>.Instance.Control(EControlID.CI_TWEEN_CONTROL);
        CVisualControl pVisual = (CVisualControl)CSingleton<CClient>.Instance.Control(EControlID.CI_VISUAL_CONTROL);
        CUserControl user = (CUserControl)CSingleton<CClient>.Instance.Control(EControlID.CI_START_INIT);

        // The popup is added before its rows are filled. Rows are then found by name with the
        // counter i starting at 1, such as alarm_item1 and alarm_item2.
        pVisual.AddPopupUI("prefabs/ui/", "alarm_items", CChildUI.EChildID.none, "Anchor_Top");

        //퀘스트 팝업
        byte i = 1;
        foreach (int q in quests)
        {
            Quest info = pDataControl.GetQuest(q);
            if(info == null)
            {
                // Indices missing from the data table are skipped without advancing i, so the
                // filled rows stay contiguous.
                continue;
            }
            // p is the user's current progress, shown next to the quest's clearcount as
            // "p/clearcount".
            int p = user.QuestProcess(q);

            // Removing the tween and loading it again before reset_to_play restarts the row's
            // animation each time an alarm is shown.
            pTweenControl.remove_tween(pUI.SbString("alarm_item", i));
            pTweenControl.load_tween(pUI.SbString("alarm_item", i), false, true);

            pUI.ActiveUI(pUI.SbString("alarm_item", i), true, true);
            pUI.EditUILabelText(pUI.SbString("txt_alarm_title", i), info.code_name);
            pUI.EditUILabelText(pUI.SbString("txt_alarm_count", i), pUI.SbString(p, "/", info.clearcount));

            pTweenControl.reset_to_play(pUI.SbString("alarm_item", i));

            ++i;
        }
        // The list is cleared only after the rows are filled, and the account save that follows
        // keeps the incremented counts.
        ResetUpdateQuest();

        //유저데이터 저장
        CSingleton<CFileControl>.Instance.SaveAccount();
    }
    #endregion

    #region system
    //장비의 스타일 리스트 중에 체크가 되는지 확인합니다.
    bool check_equip_style(int condition)
    {
        CDataControl dc = (CDataControl)CSingleton<CClient>.Instance.Control(EControlID.CI_DATA_CONTROL);
        CGameControl gc = (CGameControl)CSingleton<CClient>.Instance.Control(EControlID.CI_GAME_CONTROL);
        CUserControl uc = (CUserControl)CSingleton<CClient>.Instance.Control(EControlID.CI_START_INIT);

        // Uses the local user's equipped items keyed by layer, and returns true at the first item
        // whose style meets the condition.
        Dictionary<e_layer, int> attach_info = gc.UserEquip(uc.UserID);
        
        bool rs = false;
        foreach (int item in attach_info.Values)
        {
            if (!dc.CheckItemStyle(condition, item))
            {
                continue;
            }
            rs = true;
            break;
        }

        return rs;
    }
    //퀘스트 중에 해당 타입의 리스트를 추출해 옵니다.
    List<CQuest> list_quest_type(e_questtype type)
    {
        // Returns an empty list, never null, when the user has no quest list, so callers can read
        // Count safely.
        List<CQuest> rs = new List<CQuest>();

        CUserControl uc = (CUserControl)CSingleton<CClient>.Instance.Control(EControlID.CI_START_INIT);
        List<CQuest> listquest = uc.GetQuestList();

        if(listquest == null)
        {
            return rs;
        }
        //실제 사용중인 유저의 퀘스트를 반복문
        for (int i = 0; i < listquest.Count; i++)
        {
            //데이터 테이블에 퀘스트 인덱스가 체크
            if (!Table.Quest.ContainsKey(listquest[i].m_iQuestIndex))
            {
                // A quest index that is not in Table.Quest is skipped instead of causing a lookup
                // failure.
                continue;
            }
            //본 퀘스트의 타입이 같으면 추출
            if (Table.Quest[listquest[i].m_iQuestIndex].questtype != (int)type)
            {
                continue;
            }

            rs.Add(listquest[i]);
        }

        return rs;
    }
    #endregion
}
