/*
 * Describes one player: profile fields, rank and rank points, the equipped item per layer, placed
 * stickers, scores by player id and interests by slot. SetDataSync copies a server UserDataSync
 * into the profile and then recalculates the rank from Table.Rank. Equipping is checked against
 * Table.Item, and a layer holding 0 counts as empty. The dictionaries are handed out directly
 * through properties, so callers edit the live data.
 */
using UnityEngine;
using System.Collections.Generic;
using RemoteClass;
using System;

public class CUserInfo 
{
    /// <summary>
    /// Set by CUser.UpdateNetFriendAccess to whether this id is in the server's access list.
    /// </summary>
    public bool m_bAccess;

    byte m_rank, m_age, m_color;
    int m_rankPoint;
    bool m_bAutobot;

    string m_gender = string.Empty;
    string m_about  = string.Empty;
    string m_strNick        = string.Empty;
    int    m_iconIndex        = 101;
    int    m_backIndex        = 1;
    byte   m_skinIndex        = 1;
    System.Guid m_gUserid  = System.Guid.Empty;

    Dictionary<int, int_vector2> m_dicSticker   = new Dictionary<int, int_vector2>();                       // instanceid, {index, pos}
    Dictionary<e_layer, int>    m_dicEquip      = new Dictionary<e_layer, int>();                           // layer, itemid
    Dictionary<System.Guid, byte> m_dicScore      = new Dictionary<System.Guid, byte>();                  // playerid, score
    Dictionary<byte, string> m_insterests = new Dictionary<byte, string>();

    public  CUserInfo(Guid userid)
    {
        m_gUserid = userid;
    }
    /// <summary>
    /// Equipping the item already on a layer takes it off (stores 0), unless its Table.Item row is
    /// necessary. Example: the layer holds 5; EquipItem(layer, 5) gives 0, or keeps 5 for a
    /// necessary item; EquipItem(layer, 8) gives 8. Items missing from Table.Item are ignored.
    /// </summary>
    public void EquipItem(e_layer layer,int item)
    {
        if (!Table.Item.ContainsKey(item)) return;

        if (!m_dicEquip.ContainsKey(layer))
            m_dicEquip.Add(layer, item);
        else if (m_dicEquip[layer] == item && !Table.Item[item].necessary)
            m_dicEquip[layer] = 0;
        else
            m_dicEquip[layer] = item;
    }
    /// <summary>
    /// Each Int16 is cast to e_layer; only layers already present are set to 0, and no layer is
    /// removed.
    /// </summary>
    public void UnEquipLayer(List<Int16> list)
    {
        for(int i=0; i< list.Count; i++)
        {
            e_layer _layer = (e_layer)list[i];

            if(m_dicEquip.ContainsKey(_layer))
            {
                m_dicEquip[_layer] = 0;
            }
        }
    }
    public Dictionary<int, int_vector2> UserSticker()
    {
        return m_dicSticker;
    }
    /// <summary>
    /// Inserts or replaces the sticker for the instance id with the given index and position.
    /// </summary>
    public void AddSticker(int instanceid, int index, Vector2 v2pos)
    {
        int_vector2 itemsticker;

        itemsticker = new int_vector2();
        itemsticker.index = index;
        itemsticker.pos = v2pos;

        if (!m_dicSticker.ContainsKey(instanceid))
            m_dicSticker.Add(instanceid, itemsticker);
        else
            m_dicSticker[instanceid] = itemsticker;
    }
    /// <summary>
    /// 0 means there is no sticker with that instance id.
    /// </summary>
    public int GetIndexSticker(int instanceid)
    {
        if (!m_dicSticker.ContainsKey(instanceid))
            return 0;

        return m_dicSticker[instanceid].index;
    }
    public void RemoveSticker(int instanceid)
    {
        if (!m_dicSticker.ContainsKey(instanceid))
            return;

        m_dicSticker.Remove(instanceid);
    }
    public bool CheckSticker(int instanceid)
    {
        return m_dicSticker.ContainsKey(instanceid);
    }
    public void SetScore(System.Guid userid, byte score)
    {
        if (!m_dicScore.ContainsKey(userid))
            m_dicScore.Add(userid, score);
        else
            m_dicScore[userid] = score;
    }
    public bool EquipCheck(e_layer layer, int item)
    {
        if (!m_dicEquip.ContainsKey(layer))
            return false;

        return m_dicEquip[layer] == item;
    }
    public void SetInsterest(byte index, string insterest)
    {
        if (!m_insterests.ContainsKey(index))
            m_insterests.Add(index, insterest);
        else
            m_insterests[index] = insterest;
    }
    /// <summary>
    /// Slots 1 to 6 are filled by SetDataSync; a missing slot reads as an empty string.
    /// </summary>
    public string GetInsterests(byte index)
    {
        if (!m_insterests.ContainsKey(index))
            return string.Empty;

        return m_insterests[index];
    }
    /// <summary>
    /// Negative points are ignored, so points never drop here; ResetRank is the only way down.
    /// </summary>
    public void AddPoint(int point)
    {
        if (point < 0) return;
        m_rankPoint += point;
    }
    /// <summary>
    /// Raises Rank to the highest row Num whose Point is within m_rankPoint; the Rank &lt;= Num
    /// test makes the result independent of table order and never lowers the rank. Example: rows 1,
    /// 2 and 3 needing 0, 100 and 200 points with 150 points give Rank 2; with Rank already 3 it
    /// stays 3.
    /// </summary>
    public void SetRank()
    {
        foreach(var item in Table.Rank.Values)
        {
            if(item.Point <= m_rankPoint && (Rank <= item.Num))
            {
                Rank = (byte)item.Num;
            }
        }
    }
    /// <summary>
    /// Falls back to the row with key 1 when the current rank has no row, for example rank 0 after
    /// ResetRank; that row must exist.
    /// </summary>
    public int GetRank()
    {
        if(Table.Rank.ContainsKey(Rank))
            return Table.Rank[Rank].code_rank;

        return Table.Rank[1].code_rank;
    }
    public void ResetRank()
    {
        m_rankPoint = 0;
        m_rank = 0;
    }
    /// <summary>
    /// Rank is not cleared first, so a sync with fewer points keeps the higher rank already held.
    /// </summary>
    public void SetDataSync(UserDataSync sync)
    {
        Nick          = sync.userNick;
        IconIndex 	  = sync.userIcon;
        RankPoint     = sync.userRank;
        Age           = sync.userAge;
        RoundColor    = sync.userColor;
        Gender        = sync.userGender;
        About         = sync.userAbout;
        SetInsterest(1, sync.userInst1);
        SetInsterest(2, sync.userInst2);
        SetInsterest(3, sync.userInst3);
        SetInsterest(4, sync.userInst4);
        SetInsterest(5, sync.userInst5);
        SetInsterest(6, sync.userInst6);
        SetRank();
    }
    public Dictionary<e_layer, int> dicEquip
    {
        get { return m_dicEquip; }
    }
    public Dictionary<Guid, byte> dicScore
    {
        get { return m_dicScore; }
    }
    public Dictionary<int, int_vector2> dicSticker
    {
        get { return m_dicSticker; }
    }
    public System.Guid UserID
    {
        get { return m_gUserid; }
        set { m_gUserid = value; }
    }
    public int IconIndex
    {
        get { return m_iconIndex; }
        set { m_iconIndex = value; }
    }
    public string Nick
    {
        get { return m_strNick; }
        set { m_strNick = value; }
    }
    public byte SkinIndex
    {
        get { return m_skinIndex; }
        set { m_skinIndex = value; }
    }
    public bool bAutobot
    {
        get { return m_bAutobot; }
        set { m_bAutobot = value; }
    }
    public int BackgroundIndex
    {
        get { return m_backIndex; }
        set { m_backIndex = value; }
    }
    public byte Rank
    {
        get { return m_rank; }
        set { m_rank = value; }
    }
    public byte Age
    {
        get { return m_age; }
        set { m_age = value; }
    }
    public byte RoundColor
    {
        get { return m_color; }
        set { m_color = value; }
    }
    public string Gender
    {
        get { return m_gender; }
        set { m_gender = value; }
    }
    public string About
    {
        get { return m_about; }
        set { m_about = value; }
    }
    public int RankPoint
    {
        get { return m_rankPoint; }
        set { m_rankPoint = value; }
    }
    public Dictionary<byte, string> Insterests
    {
        get { return m_insterests; }
    }
}
