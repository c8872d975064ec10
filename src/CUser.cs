/*
 * Holds the local account: login details, currency, owned items, icons and stickers, quests,
 * friends, friend requests, mute and poke lists, finished tutorials and the ad timer.
 * UpdateNetUserInfo copies a server snapshot into these fields, replacing the inventory, icons,
 * stickers and friend list. Friend requests and online access arrive separately through
 * UpdateNetFriendReq and UpdateNetFriendAccess. The user id, login fields, quest-removal day, ad
 * time and server snapshot are static, so every CUser instance shares them and the latest
 * constructor or update wins.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RemoteClass;

public class CUser  
{
    /// <summary>
    /// Static, and overwritten by each constructor with a fresh Guid until UpdateNetUserID sets the
    /// server id.
    /// </summary>
    static System.Guid m_userid;
    static bool m_bLoginSelect  = false;
    static bool m_bModeLocal    = false;
    static byte m_btLoginType = 0;
    /// <summary>
    /// Today's yyMMdd number taken once when the class is first used, so it does not roll over
    /// while the app stays open unless iQuestRemove is set.
    /// </summary>
    static int m_iQuestRemove = int.Parse(System.DateTime.Now.ToString("yyMMdd"));
    /// <summary>
    /// Starts when the class is first used, so CheckAdsTime stays false for the first 10 minutes
    /// after that.
    /// </summary>
    static DateTime m_dtAdsTime = DateTime.Now;
    static RemoteClass.SCUserInfo   m_pNetUserInfo;

    /// <summary>
    /// Both start at the offset itself, so iGold and iPowder read 0 before any update.
    /// </summary>
    int m_iGold = CDefine.ANTI_CHEAT_I, m_iPowder = CDefine.ANTI_CHEAT_I;
    byte m_btTicket = CDefine.ANTI_CHEAT_BT;
    public string strID = string.Empty;

    public CUserInfo pUserInfo;
    public List<int_dbyte> listItem = new List<int_dbyte>();
    public List<CQuest> pQuests = new List<CQuest>();
    public int iQuestDate;
    public List<CUserInfo> pFriends = new List<CUserInfo>();
    public List<CUserInfo> pRequests = new List<CUserInfo>();
    public List<int> listIcon = new List<int>();
    public List<int> listSticker = new List<int>();

    List<System.Guid> m_listMute = new List<Guid>();

    Dictionary<int, bool> m_dicView = new Dictionary<int, bool>();
    // CMenu.EMenu
    Dictionary<byte, dic_intlist> m_dicInven = new Dictionary<byte, dic_intlist>();
    /// <summary>
    /// Created in the constructor; the ResetPoke wrappers also recreate it if it is null.
    /// </summary>
    CPoke pPoke;

    public List<Byte> listTutorial = new List<Byte>();

    public CUser()
    {
        m_userid        = System.Guid.NewGuid();
        pUserInfo       = new CUserInfo(m_userid);
        pPoke           = new CPoke();
    }
    public void OnDestroy()
	{

	}
    public void UpdateModeLocal()
    {
        m_bModeLocal = true;
    }
    public void UpdateNetUserID(Guid userid)
    {
        m_userid        = userid;
        pUserInfo.UserID = userid;
    }
    public void UpdateLoginInfo(byte logintype, string loginid)
    {
        strID               = loginid;
        m_btLoginType       = logintype;
        m_bLoginSelect      = true;
    }
    public void UpdateNetUserInfo(RemoteClass.SCUserInfo pNetUser)
    {
        // Kept as the static snapshot that pNetUserInfo returns.
        m_pNetUserInfo      = pNetUser;
        // User Data Syncron
        pUserInfo.SetDataSync(pNetUser.userinfo);
        // User Asset
        iGold               = pNetUser.userassets.gold;
        iPowder             = pNetUser.userassets.powder;
        btTicket            = pNetUser.userassets.ticket;
        // User UseItem
        ResetInvenItem();
        // ResetInvenItem above also emptied listIcon and listSticker, so these loops replace the
        // lists instead of appending to the previous snapshot.
        for (int i = 0; i < pNetUser.useritem.Count; i++)
            AddInvenItem(pNetUser.useritem[i].itemindex, pNetUser.useritem[i].itemmenu, pNetUser.useritem[i].itempart);
        // User Icon
        for (int i = 0; i < pNetUser.usericon.Count; i++)
            listIcon.Add(pNetUser.usericon[i]);
        // User Sticker
        for (int i = 0; i < pNetUser.usersticker.Count; i++)
            listSticker.Add(pNetUser.usersticker[i]);

        // Friend Information
        SettingFriendInfo(pNetUser.friendinfo);
    }
    public void UpdateNetFriendReq(List<RemoteClass.UserDataSync> list)
    {
        // The request list is rebuilt from the given list each time, so requests missing from it
        // disappear.
        pRequests.Clear();

        for(int i = 0; i < list.Count; i++)
        {
            CUserInfo user = new CUserInfo(list[i].userID);
            user.SetDataSync(list[i]);
            pRequests.Add(user);
        }
    }
    /// <summary>
    /// Marks each friend and pending request as accessed only when its id appears in the given
    /// list. Every other one is set back to false.
    /// </summary>
    public void UpdateNetFriendAccess(List<RemoteClass.SCAccess> list)
    {
        // A copy, so AddRange leaves pFriends unchanged; the CUserInfo objects themselves are
        // shared, so the flag lands on the originals. The work grows with friends times access
        // entries.
        List<CUserInfo> users = new List<CUserInfo>(pFriends);
        users.AddRange(pRequests);
        for (int i = 0; i < users.Count; i++)
        {
            bool bAccess = false;
            for(int j = 0; j < list.Count; j++)
            {
                if (users[i].UserID == list[j].userID)
                {
                    bAccess = true;
                    break;
                }
            }

            users[i].m_bAccess = bAccess;
        }
    }
    public void UpdateQuest(int index, int questdate)
    {
        // The date is stored even when the quest is already held and nothing is added.
        iQuestDate                      = questdate;
        // 퀘스트 이미 있는지 체크, 있으면 리턴
        if (CheckHaveQuest(index))
            return;

        // 퀘스트 가지고 있는 객체 저장     
        pQuests.Add(new CQuest(index));
    }
    /// <summary>
    /// Keeps the caller's CQuest object itself, so its count is shared with the caller.
    /// </summary>
    public void UpdateQuest(CQuest quest)
    {
        if (CheckHaveQuest(quest.m_iQuestIndex))
            return;

        // 퀘스트 가지고 있는 객체 저장     
        pQuests.Add(quest);
    }
    /// <summary>
    /// Quests are unique by index, so removing the first match removes the only one; an unknown
    /// index does nothing.
    /// </summary>
    public void RemoveQuest(int _index)
    {
        int _num = -1;
        for(int i=0; i< pQuests.Count; i++)
        {
            if(pQuests[i].m_iQuestIndex == _index)
            {
                _num = i;
                break;
            }
        }

        if (_num >= 0)
        {
            pQuests.RemoveAt(_num);
        }
    }
    public void ResetRank()
    {
        pUserInfo.ResetRank();
    }
    bool CheckHaveQuest(int index)
    {
        bool bHave = false;
        // 가지고 있는 퀘스트인지 체크
        for (int i = 0; i < pQuests.Count; i++)
        {
            if (pQuests[i].m_iQuestIndex == index)
            {
                bHave = true;
                break;
            }
        }

        return bHave;
    }
    public void ResetInvenItem()
    {
        listItem.Clear();
        m_dicInven.Clear();
        listIcon.Clear();
        listSticker.Clear();
    }
    /// <summary>
    /// Ownership is checked by item index alone, whatever menu or part it was added under.
    /// </summary>
    public bool CheckInvenItem(int index)
    {
        return listItem.Exists(x => x.index == index);
    }
    /// <summary>
    /// Each index is stored once, both in the flat listItem and in the lists grouped by menu and
    /// then part. Example: AddInvenItem(7, 2, 3) creates m_dicInven[2].sublist[3] = [7] if missing;
    /// a later call with 7 and any menu changes nothing.
    /// </summary>
    public void AddInvenItem(int index, byte menu, byte part)
    {
        if (CheckInvenItem(index))
            return;

        int_dbyte newitem = new int_dbyte(index, menu, part);
        // 전체 리스트에 넣음
        listItem.Add(newitem);

        // 인벤토리에 넣음
        if (!m_dicInven.ContainsKey(menu))
            m_dicInven.Add(menu, new dic_intlist());
        if (!m_dicInven[menu].sublist.ContainsKey(part))
            m_dicInven[menu].sublist.Add(part, new List<int>());

        m_dicInven[menu].sublist[part].Add(index);
    }
    /// <summary>
    /// Shared empty result; callers must not add to it, since every empty lookup returns this same
    /// list.
    /// </summary>
    static readonly List<int> empty_int_list = new List<int>();
    /// <summary>
    /// 인벤토리에서 menu, sub에 속하고 인벤토리에 표시되는 아이템 목록을 반환
    /// </summary>
    /// <param name="menu">CMenu.EMenu</param>
    /// <param name="sub">Part</param>
    /// <returns></returns>
    public List<int> GetInvenItems(byte menu, int sub)
    {
        if (!m_dicInven.ContainsKey(menu)) return empty_int_list;
        if (!m_dicInven[menu].sublist.ContainsKey(sub)) return empty_int_list;

        List<int> _tmplist = new List<int>();

        // Drops indexes without a row in Table.Item and rows with view_inventory off; the result
        // is a new list the caller may change.
        for(int i = 0; i < m_dicInven[menu].sublist[sub].Count; i++)
        {
            if (!Table.Item.ContainsKey(m_dicInven[menu].sublist[sub][i])) continue;

            if (!Table.Item[m_dicInven[menu].sublist[sub][i]].view_inventory) continue;

            _tmplist.Add(m_dicInven[menu].sublist[sub][i]);
        }

        return _tmplist;
    }
    /// <summary>
    /// Inserts or overwrites the view flag for the item index.
    /// </summary>
    public void UpdateItemView(int index, bool view)
    {
        if(!m_dicView.ContainsKey(index))
        {
            m_dicView.Add(index, view);
        }
        else
        {
            m_dicView[index] = view;
        }
    }
    public bool CheckInvenIcon(int index)
    {
        return listIcon.Exists(x => x == index);
    }

    public bool CheckInvenSticker(int index)
    {
        return listSticker.Exists(x => x == index);
    }
    public void SettingFriendInfo(List<RemoteClass.UserDataSync> friendlist)
    {
        pFriends.Clear();
        // A null list leaves the friends empty rather than failing.
        if (friendlist == null) return;
        for (int i = 0; i < friendlist.Count; i++)
        {
            CUserInfo user = new CUserInfo(friendlist[i].userID);
            user.SetDataSync(friendlist[i]);
            pFriends.Add(user);
        }
    }
    /// <summary>
    /// Hands the saved poke date to CPoke, which clears the pokes and returns true only when today
    /// is later than that date.
    /// </summary>
    public bool ResetPoke(int poke)
    {
        if (pPoke == null) pPoke = new CPoke();
        return pPoke.ResetPoke(poke);
    }
    public bool ResetPoke()
    {
        if (pPoke == null) pPoke = new CPoke();
        return pPoke.ResetPoke();
    }
    public void AddPoke(System.Guid userid)
    {
        pPoke.AddPoke(userid);
    }
    public bool CheckPoke(System.Guid userid)
    {
        return pPoke.CheckPoke(userid);
    }
    public void ResetMute()
    {
        m_listMute.Clear();
    }
    /// <summary>
    /// Duplicates are ignored, so each id appears at most once; ProcessMute keeps the same rule.
    /// </summary>
    public void AddMute(System.Guid userid)
    {
        if (CheckMute(userid))
            return;

        m_listMute.Add(userid);
    }
    public bool CheckMute(System.Guid userid)
    {
        bool bCheck = false;

        for(int i=0; i < m_listMute.Count; i++)
        {
            if (!m_listMute[i].Equals(userid)) continue;

            bCheck = true;
            break;
        }
        
        return bCheck;
    }
    /// <summary>
    /// Toggles the id: an unmuted id is added, a muted one removed.
    /// </summary>
    public void ProcessMute(System.Guid userid)
    {
        if (!CheckMute(userid))
            m_listMute.Add(userid);
        else
            m_listMute.Remove(userid);
    }
    /// <summary>
    /// Records a tutorial group once; repeats are ignored.
    /// </summary>
    public void ClearTutorial(byte group)
    {
        if (listTutorial.Contains(group))
            return;

        listTutorial.Add(group);
    }
    /// <summary>
    /// True once 10 or more minutes have passed since dtAdsTime; an update 9 minutes ago gives
    /// false, 10 minutes ago gives true.
    /// </summary>
    public bool CheckAdsTime()
    {
        return ((TimeSpan)(DateTime.Now - dtAdsTime)).TotalMinutes >= 10 ? true : false;
    }
    public void UpdateAdsTime()
    {
        dtAdsTime = DateTime.Now;
    }
    public List<Guid> listPoke
    {
        get { return pPoke.listPoke; }
    }
    public int iPokeDate
    {
        get { return pPoke.iPokeDate; }
    }
    public System.Guid UserID
    {
        get { return m_userid; }
    }
    public bool bModeLocal
    {
        get { return m_bModeLocal; }
    }
    public bool bLoginSelect
    {
        get { return m_bLoginSelect; }
        set { m_bLoginSelect = value; }
    }
    public byte btLoginType
    {
        get { return m_btLoginType; }
        set { m_btLoginType = value; }
    }
    public int iGold
    {
        // Example: setting iGold to 50 stores 50 + ANTI_CHEAT_I, and the getter subtracts the
        // offset back.
        get { return m_iGold - CDefine.ANTI_CHEAT_I; }
        set { m_iGold = CDefine.ANTI_CHEAT_I + value; }
    }
    public int iPowder
    {
        get { return m_iPowder - CDefine.ANTI_CHEAT_I; }
        set { m_iPowder = CDefine.ANTI_CHEAT_I + value; }
    }
    public Byte btTicket
    {
        // The byte casts wrap around, so any value from 0 to 255 survives the set and get.
        get { return (byte)(m_btTicket - CDefine.ANTI_CHEAT_BT); }
        set { m_btTicket = (byte)(CDefine.ANTI_CHEAT_BT + value); }
    }
    public int iQuestRemove
    {
        // A yyMMdd day number; it starts at the day the class was first used.
        get { return m_iQuestRemove; }
        set { m_iQuestRemove = value; }
    }
    public DateTime dtAdsTime
    {
        get { return m_dtAdsTime; }
        set { m_dtAdsTime = value; }
    }
    public RemoteClass.SCUserInfo pNetUserInfo
    {
        get { return m_pNetUserInfo; }
    }
    public int FriendCount
    {
        get { return pFriends.Count; }
    }
    public int RequestCount
    {
        get { return pRequests.Count; }
    }
    public int Questcount
    {
        get { return pQuests.Count; }
    }
    public List<System.Guid> listMute
    {
        get { return m_listMute; }
    }
    public Dictionary<int, bool> dicView
    {
        get { return m_dicView; }
    }
}
