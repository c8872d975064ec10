/*
 * Keeps the state of one game session: the players by id, single or multiplayer mode, game mode,
 * theme and the network room. Most methods look the user id up in the player dictionary and pass
 * the call on to that player's CUserInfo. An unknown id is ignored or answered with a fallback
 * value (false, 0, -1, null or skin 1) instead of throwing. NewUser and CollectionUser keep the
 * first entry for an id, so ResetUserData must run before a player can be replaced.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CGameData
{
    bool m_bMultiplay;
    CDefine.EGAME m_eGameMode;
    Dictionary<System.Guid, CUserInfo> m_dicUser = new Dictionary<Guid, CUserInfo>();
    Theme m_theme;
    RemoteClass.CRoom m_pNetRoomInfo;

    public CGameData()
    {

    }
    public void OnDestroy()
    {

    }
    public void ResetUserData()
    {
        m_dicUser.Clear();
    }
    /// <summary>
    /// A second call with an existing id is ignored, so the nick, icon, background and autobot flag
    /// passed that time are dropped.
    /// </summary>
    public void NewUser(System.Guid userid, string usernick, int usericon, int background, bool autobot)
    {
        if (m_dicUser.ContainsKey(userid)) return;

        CUserInfo user = new CUserInfo(userid);
        user.Nick = usernick;
        user.IconIndex = usericon;
        user.BackgroundIndex = background;
        user.bAutobot = autobot;

        m_dicUser.Add(userid, user);
    }
    /// <summary>
    /// Stores the caller's object itself, so later changes made through either reference are
    /// shared.
    /// </summary>
    public void CollectionUser(CUserInfo pUserInfo)
    {
        if (m_dicUser.ContainsKey(pUserInfo.UserID))
            return;

        m_dicUser.Add(pUserInfo.UserID, pUserInfo);
    }
    public void EquipItem(System.Guid userid, e_layer layer, int item)
    {
        if (!m_dicUser.ContainsKey(userid))
            return;

        m_dicUser[userid].EquipItem(layer, item);
    }

    public bool EquipCheck(System.Guid userid, e_layer layer, int item)
    {
        if (!m_dicUser.ContainsKey(userid))
            return false;

        return m_dicUser[userid].EquipCheck(layer, item);
    }
    /// <summary>
    /// Returns the player's live equipment dictionary, not a copy, so edits to it change the
    /// player; an unknown id gives null.
    /// </summary>
    public Dictionary<e_layer, int> UserEquip(System.Guid userid)
    {
        if (!m_dicUser.ContainsKey(userid))
            return null;

        return m_dicUser[userid].dicEquip;
    }
    /// <summary>
    /// -1 means either the user or the layer is unknown; a layer that is present but unequipped
    /// returns 0.
    /// </summary>
    public int GetEquip(System.Guid userid, e_layer layer)
    {
        if (!m_dicUser.ContainsKey(userid)) return -1;
        if (!m_dicUser[userid].dicEquip.ContainsKey(layer)) return -1;
        return m_dicUser[userid].dicEquip[layer];
    }
    /// <summary>
    /// Counts worn items, skipping the head and body skin, face and both underwear layers and any
    /// layer holding 0. Example: head skin 3, hat 12 and shoes 0 give a count of 1.
    /// </summary>
    public int GetEquipCount(System.Guid userid)
    {
        if (!m_dicUser.ContainsKey(userid)) return 0;

        int _count = 0;

        foreach(e_layer _layer in m_dicUser[userid].dicEquip.Keys)
        {
            if(_layer == e_layer.layer_skin_head || _layer == e_layer.layer_skin_body 
                || _layer == e_layer.layer_face || _layer == e_layer.layer_underwear_bragier || _layer == e_layer.layer_underwear_pants)
                continue;

            if(m_dicUser[userid].dicEquip[_layer] > 0)
                _count++;
        }

        return _count;
    }
    public void UnEquipLayer(System.Guid userid, List<Int16> list)
    {
        if (!m_dicUser.ContainsKey(userid))
            return;

        m_dicUser[userid].UnEquipLayer(list);
    }
    /// <summary>
    /// Unknown users get skin index 1, the same value CUserInfo starts with.
    /// </summary>
    public byte GetSkinIndex(System.Guid userid)
    {
        if (!m_dicUser.ContainsKey(userid))
            return (byte)1;

        return m_dicUser[userid].SkinIndex;
    }
    public void SetSkinIndex(System.Guid userid, byte skinindex)
    {
        if (!m_dicUser.ContainsKey(userid))
            return;

        m_dicUser[userid].SkinIndex = skinindex;
    }
    public Dictionary<int, int_vector2> UserSticker(System.Guid userid)
    {
        if (!m_dicUser.ContainsKey(userid))
            return null;

        return m_dicUser[userid].UserSticker();
    }

    public void AddSticker(System.Guid userid, int instanceid, int index, Vector2 v2pos)
    {
        if (!m_dicUser.ContainsKey(userid))
            return;

        m_dicUser[userid].AddSticker(instanceid, index, v2pos);
    }
    /// <summary>
    /// 0 is returned both for an unknown user and for an unknown sticker instance.
    /// </summary>
    public int GetIndexSticker(System.Guid userid, int instanceid)
    {
        if (!m_dicUser.ContainsKey(userid))
            return 0;

        return m_dicUser[userid].GetIndexSticker(instanceid);
    }
    public void RemoveSticker(System.Guid userid, int instanceid)
    {
        if (!m_dicUser.ContainsKey(userid))
            return;

        m_dicUser[userid].RemoveSticker(instanceid);
    }
    public bool CheckSticker(System.Guid userid, int instanceid)
    {
        if (!m_dicUser.ContainsKey(userid))
            return false;

        return m_dicUser[userid].CheckSticker(instanceid);
    }
    public void ResetScore(System.Guid userid)
    {
        if (!m_dicUser.ContainsKey(userid)) return;
        m_dicUser[userid].dicScore.Clear();
    }
    /// <summary>
    /// Stores score under playerid in this user's score map, replacing any earlier value; an
    /// unknown userid does nothing.
    /// </summary>
    public void SetScore(System.Guid userid, System.Guid playerid, byte score)
    {
        if (!m_dicUser.ContainsKey(userid)) return;
        m_dicUser[userid].SetScore(playerid, score);
    }
    public void ThemeUpdate(Theme _theme)
    {
        m_theme = _theme;
    }
    public void UpdateNetRoomInfo(RemoteClass.CRoom roominfo)
    {
        m_pNetRoomInfo = roominfo;
    }
    /// <summary>
    /// The status is written even when makeinfo is missing; only the time update is skipped then.
    /// </summary>
    public void UpdateNetRoomState(byte state, string time)
    {
        if (m_pNetRoomInfo == null) return;
        m_pNetRoomInfo.status = state;
        if (m_pNetRoomInfo.makeinfo == null) return;
        m_pNetRoomInfo.makeinfo.time = time;
    }
    public void SetMultiplay(bool multiplay)
    {
        m_bMultiplay = multiplay;
        // Single play has no network room, so a room left from an online game is dropped.
        if (!multiplay) m_pNetRoomInfo = null;
    }
    public void SetGameMode(CDefine.EGAME mode)
    {
        m_eGameMode = mode;
    }
    /// <summary>
    /// Guid.Empty stands for no room, which is also the case after SetMultiplay(false).
    /// </summary>
    public Guid GetRoomID()
    {
        if (m_pNetRoomInfo == null)
            return Guid.Empty;

        return m_pNetRoomInfo.roomID;
    }
    public bool bMultiplay
    {
        get { return m_bMultiplay; }
    }
    public CDefine.EGAME eGameMode
    {
        get { return m_eGameMode; }
    }
    public Theme theme
    {
        get { return m_theme; }
    }
    public Dictionary<System.Guid, CUserInfo> dicUser
    {
        get { return m_dicUser; }
    }
    public RemoteClass.CRoom pNetRoomInfo
    {
        get { return m_pNetRoomInfo; }
    }
}
