/*
 * Builds in-memory lookups from the game data tables and answers queries about quests, themes,
 * items, menus, collections, messages, ranks and scratch events. LoadTableData runs once per
 * instance. It copies several tables into static lists, then runs a fixed series of setting
 * methods that group table rows into dictionaries keyed by layer, menu, tab, group or style. Only
 * then does it mark itself loaded and notify the client. The getters read these shared structures
 * and return null, 0, -1, an empty list or a fallback code when a key is missing. The random
 * pickers expect their source list to hold at least one entry. The file also defines small holders
 * for menu contents, active scratch events and chat lines.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using OPTIMIZER.POOLER;
using ZNet;

#region [ 메뉴 아이템 ]
// 메뉴 아이템
public class CMenuItems
{
    /// <summary>
    /// Item numbers of one menu in table order across all of its sub parts, filled by MakeMenuItem.
    /// </summary>
    public List<int>                                            menulist = new List<int>();
    /// <summary>
    /// The same item numbers split by sub part. Each list is created just before its first item is
    /// added, so no list stored here is empty.
    /// </summary>
    public Dictionary<int, List<int>>                           sublist = new Dictionary<int, List<int>>();
}
#endregion

#region [ 스크래치 구조체 ]
/// <summary>
/// One scratch event that was active when ScratchSetting ran. group is the table row number cast to
/// byte, and dates is a display string holding the start and end day.
/// </summary>
[Serializable]
public class ScratchGroup
{
    public byte     group;
    public string   title;
    public string   atlas;
    public string   sprite;
    public string   dates;
}
#endregion

#region[ 채팅 데이터 ]
/// <summary>
/// One chat line with the sender's id, nick, icon and color index; the constructor copies each
/// argument into the field of the same name.
/// </summary>
public struct UserChat
{
    public Guid     userid;
    public string   nick;
    public int      icon;
    public byte   color;
    public string   text;
    public int      gesture;
    public UserChat(Guid _userid, string _nick, int _icon, byte _color, string _text, int _gesture)
    {
        userid = _userid;
        nick = _nick;
        icon = _icon;
        color = _color;
        text = _text;
        gesture = _gesture;
    }
}
#endregion

/// <summary>
/// The lookup fields are static, so every instance reads and fills the same collections, while
/// m_isLoad belongs to each instance.
/// </summary>
public class CDataControl : CControl
{
    /// <summary>
    /// Keys of every quest whose questgroup is not 4, filled by QuestSetting and drawn from by
    /// MakeQuest.
    /// </summary>
    private static List<int>                                m_listQuestNormal = new List<int>();

    private static List<Theme>                              m_listTheme = new List<Theme>();
    private static List<Icon>                               m_listIcon = new List<Icon>();
    private static List<Sound>                              m_listSound = new List<Sound>();
    private static List<Color32>                            m_listColorSet = new List<Color32>();
    private static List<Gesture>                            m_listGestures = new List<Gesture>();
    private static List<Overlap>                            m_listOverlap = new List<Overlap>();

    private static List<Quest>                              m_listQuest = new List<Quest>();
    private static List<Cash>                               m_listCash = new List<Cash>();
    /// <summary>
    /// Item keys that GetGachaItems can draw: visible in the inventory, not base equipment, and not
    /// on the body or head skin layer.
    /// </summary>
    private static List<int>                                m_listGacha = new List<int>();
    private static List<Rank>                               m_listRank = new List<Rank>();            

    private static List<Item>                               m_listInven = new List<Item>();
    private static List<ItemSets>                           m_listItemSet = new List<ItemSets>();
    private static List<ScratchGroup>                       m_listScratch = new List<ScratchGroup>();
    private static List<Color32>                            m_listPaintColor = new List<Color32>();
    private static List<StickerGroup>                       m_listStickerGroup = new List<StickerGroup>();
    /// <summary>
    /// Stickers grouped by their Group value, each list created on the first sticker of that group.
    /// </summary>
    private static Dictionary<int, List<Sticker>>            m_dicSticker = new Dictionary<int, List<Sticker>>();

    /// <summary>
    /// The first base_equip item met per layer, in table order; later base_equip items on the same
    /// layer are ignored.
    /// </summary>
    private static Dictionary<e_layer, Item>                m_dicBaseEquip = new Dictionary<e_layer, Item>();
    /// <summary>
    /// The first classname met per layer, taken from any item whether or not it is shown in the
    /// inventory.
    /// </summary>
    private static Dictionary<e_layer, string>              m_dicCategory = new Dictionary<e_layer, string>();
    /// <summary>
    /// Inventory-visible item keys per layer. A list is only created right before a key is added,
    /// so every stored list is non-empty, which GetRandomItem relies on.
    /// </summary>
    private static Dictionary<e_layer, List<int>>           m_dicLayer = new Dictionary<e_layer, List<int>>();
    private static Dictionary<e_collect, List<int>>         m_dicCollect = new Dictionary<e_collect, List<int>>();
    private static Dictionary<e_menu, CMenuItems>           m_dicMenuItem = new Dictionary<e_menu, CMenuItems>();
    /// <summary>
    /// Items grouped by skin number; items with skin 0 are left out.
    /// </summary>
    private static Dictionary<byte, List<Item>>             m_dicSkinItem = new Dictionary<byte, List<Item>>();
    /// <summary>
    /// Messages grouped by Tab, each list holding at least one message, which GetMessageRandom
    /// relies on.
    /// </summary>
    private static Dictionary<byte, List<Message>>          m_dicMessage = new Dictionary<byte, List<Message>>();
    private static Dictionary<int, List<ItemGroup>>          m_dicGroup = new Dictionary<int, List<ItemGroup>>();
    private static Dictionary<int, List<ItemTrigger>>        m_dicTrigger = new Dictionary<int, List<ItemTrigger>>();
    /// <summary>
    /// Item styles grouped by their Quest value cast to int.
    /// </summary>
    private static Dictionary<int, List<ItemStyle>>         m_dicStyle = new Dictionary<int, List<ItemStyle>>();

    /// <summary>
    /// A single list handed out by every GetCollectList miss, so anything a caller adds to it shows
    /// up in all later misses.
    /// </summary>
    private static readonly List<int>          empty_int_list = new List<int>();
    /// <summary>
    /// The list position is the collect value: GetCollectType(0) gives 10202, GetCollectType(11)
    /// gives 10214, and any value from 12 up gives 10219.
    /// </summary>
    private static readonly List<int>          list_type = new List<int>() { 10202, 10203, 10204, 10205, 10206, 10207, 10208, 10209, 10210, 10211, 10213, 10214 }; // 컬렉션 타입 코드맵
    /// <summary>
    /// The list position is the rare value: 0 gives 10215, 3 gives 10218, and 4 or more gives
    /// 10219.
    /// </summary>
    private static readonly List<int>          list_rare = new List<int>() { 10215, 10216, 10217, 10218 }; // 컬렉션 레어 코드맵

    private bool                                            m_isLoad = false;

    public CDataControl(CControl.EControlID eControlID, float fUpdateTime) : base(eControlID, fUpdateTime) { }

    public override void        OnDestroy ()
    {

    }

    public override void        Init()
    {

    }

    public override void        OnLoadControl()
    {

    }

    public override void        Update()
    {

    }

    #region [ 데이터 ]

    /// <summary>
    /// Fills every lookup from Table in one pass. The steps build separate collections, and this
    /// method owns the call to each of them.
    /// </summary>
    public void LoadTableData()
    {
        // Once loading has finished, further calls return at once and the client is not notified a
        // second time.
        if (m_isLoad)
            return;

        m_listTheme = Table.Theme.Values.ToList();
        m_listIcon = Table.Icon.Values.ToList();
        m_listSound = Table.Sound.Values.ToList();
        m_listQuest = Table.Quest.Values.ToList();
        m_listCash = Table.Cash.Values.ToList();
        m_listRank = Table.Rank.Values.ToList();
        m_listItemSet = Table.ItemSets.Values.ToList();

        QuestSetting();
        ItemKeySetting();
        MakeMenuItem(1);
        ItemGroupSetting();
        TriggerSetting();
        ColorSetting();
        MessageSetting();
        StickerSetting();
        GestureSetting();
        OverlapSetting();
        ScratchSetting();
        StyleSetting();

        // The flag is set only after every setting step has returned, so IsLoad never reports true
        // for a partly built state.
        m_isLoad = true;

        // The client learns that this control is ready only after all lookups exist.
        CSingleton<CClient>.Instance.AddControlLoadComplete();
    }

    /// <summary>
    /// The pool comes from QuestSetting, so quests in group 4 are never picked here.
    /// </summary>
    public int                                      MakeQuest()
    {
        // A quest key drawn from the normal pool, which must be non-empty.
        return m_listQuestNormal[CRand.GetRandom(0, m_listQuestNormal.Count)];
    }

    /// <summary>
    /// Returns null for an unknown key rather than reading the table.
    /// </summary>
    public Quest                                    GetQuest(int index)
    {
        if (false == Table.Quest.ContainsKey(index))
            return null;

        return Table.Quest[index];
    }

    /// <summary>
    /// Picks a theme from the list copied in LoadTableData; the list must hold at least one theme.
    /// </summary>
    public Theme                                    MakeTheme()
    {
        return m_listTheme[CRand.GetRandom(0, m_listTheme.Count)];
    }

    public Theme                                    GetTheme(int index)
    {
        if (false == Table.Theme.ContainsKey(index))
            return null;

        return Table.Theme[index];
    }

    /// <summary>
    /// Returns the code_class of the first item listed under the menu and sub part. It returns 0 if
    /// the menu, the sub part or the item is missing, or if the sub part list is empty.
    /// </summary>
    public int                                      GetCategory(e_menu menu, int sub)
    {
        if (false == m_dicMenuItem.ContainsKey(menu))
            return 0;

        if (false == m_dicMenuItem[menu].sublist.ContainsKey(sub))
            return 0;

        if (m_dicMenuItem[menu].sublist[sub].Count == 0)
            return 0;

        Item item = GetItem(m_dicMenuItem[menu].sublist[sub][0]);
        if (item == null)
            return 0;

        return item.code_class;
    }

    /// <summary>
    /// Returns the largest sub part key of the menu, with a floor of 1. Keys {2, 5, 3} give 5; a
    /// missing menu or keys {0} give 1.
    /// </summary>
    public int                                      GetMenuItemMaxSubIndex(e_menu menu)
    {
        int index = 1;

        if (false == m_dicMenuItem.ContainsKey(menu))
            return index;

		foreach (var iter in m_dicMenuItem[menu].sublist)
		{
            if (index < iter.Key)
            {
                index = iter.Key;
            }
		}

		return index;
    }

    /// <summary>
    /// Walks down from sub - 1 to 1 and returns the first existing sub part. With keys {1, 3} and
    /// sub 4 it returns 3. If nothing exists below, or the menu is missing, sub comes back
    /// unchanged.
    /// </summary>
    public int                                      GetMenuItemPrevSubIndex(e_menu menu, int sub)
    {
        int index = sub;

        if (false == m_dicMenuItem.ContainsKey(menu))
            return index;

        for (int prev = index - 1; prev >= 1; --prev)
		{
            if (m_dicMenuItem[menu].sublist.ContainsKey(prev))
			{
                index = prev;
                break;
            }
		}
        
        return index;
    }

    /// <summary>
    /// Walks up from sub + 1 to the menu's largest key and returns the first existing sub part.
    /// With keys {1, 3, 6} and sub 3 it returns 6. At the top it returns sub unchanged.
    /// </summary>
    public int                                      GetMenuItemNextSubIndex(e_menu menu, int sub)
    {
        int index = sub;

        if (false == m_dicMenuItem.ContainsKey(menu))
            return index;

        int max = GetMenuItemMaxSubIndex(menu);
        for (int next = index + 1; next <= max; ++next)
        {
            if (m_dicMenuItem[menu].sublist.ContainsKey(next))
            {
                index = next;
                break;
            }
        }

        return index;
    }

    /// <summary>
    /// Returns a random inventory-visible item key of the layer, or 0 when the layer has no items.
    /// </summary>
    public int                                      GetRandomItem(e_layer layer)
    {
        if (false == m_dicLayer.ContainsKey(layer))
            return 0;

        return m_dicLayer[layer][CRand.NewRandom(0, m_dicLayer[layer].Count)];
    }

    /// <summary>
    /// Draws from Count + 1 slots. A draw equal to Count maps to 0, so "no item" is one more
    /// outcome next to each item key of the layer.
    /// </summary>
    public int                                      GetRandomItemAddNull(e_layer layer)
    {
        if (false == m_dicLayer.ContainsKey(layer))
            return 0;

        int random = CRand.NewRandom(0, m_dicLayer[layer].Count + 1);
        if (m_dicLayer[layer].Count <= random)
            return 0;

        return m_dicLayer[layer][random];
    }

    /// <summary>
    /// A missing collect value returns the shared empty list, never null.
    /// </summary>
    public List<int>                                GetCollectList(e_collect collect)
    {
        if (false == m_dicCollect.ContainsKey(collect))
            return empty_int_list;

        return m_dicCollect[collect];
    }

    /// <summary>
    /// Maps 1 to 5 onto the listed menus. Every other byte, 0 included, maps to menu_body.
    /// </summary>
    public e_menu                                   GetMenu(byte menu)
    {
        switch (menu)
        {
            case 1:     return e_menu.menu_base;
            case 2:     return e_menu.menu_inners;
            case 3:     return e_menu.menu_outers;
            case 4:     return e_menu.menu_shoes;
            case 5:     return e_menu.menu_others;
        }
        return e_menu.menu_body;
    }

    /// <summary>
    /// Maps 1 to 5 onto the listed parts. Every other byte maps to parts_body.
    /// </summary>
    public e_parts                                  GetPart(byte part)
    {
        switch (part)
        {
            case 1:     return e_parts.parts_hair;
            case 2:     return e_parts.parts_top;
            case 3:     return e_parts.parts_bottoms;
            case 4:     return e_parts.parts_shoes;
            case 5:     return e_parts.parts_accessory;
        }
        return e_parts.parts_body;
    }

    /// <summary>
    /// Looks the key up in the item table and returns null if it is absent.
    /// </summary>
    public Item                                     GetItem(int itemindex)
    {
        if (false == Table.Item.ContainsKey(itemindex))
            return null;

        return Table.Item[itemindex];
    }

    public Item                                     GetItemBaseEquip(e_layer layer)
    {
        if (false == m_dicBaseEquip.ContainsKey(layer))
            return null;

        return m_dicBaseEquip[layer];
    }

    /// <summary>
    /// A plain enum cast with no range check, so any short becomes an e_layer value even when no
    /// named member matches.
    /// </summary>
    public e_layer                                  GetLayer(short classification)
    {
        return (e_layer)classification;
    }

    /// <summary>
    /// Returns null, not an empty list, for a skin with no items.
    /// </summary>
    public List<Item>                               GetSkinList(byte skinIndex)
    {
        if (false == m_dicSkinItem.ContainsKey(skinIndex))
            return null;

        return m_dicSkinItem[skinIndex];
    }

    public List<Message>                            GetMessageTab(byte tab)
    {
        if (false == m_dicMessage.ContainsKey(tab))
            return null;

        return m_dicMessage[tab];
    }

    /// <summary>
    /// Returns the code_name of a uniformly chosen message on the tab, with Unity's exclusive upper
    /// bound, or -1 when the tab has no messages.
    /// </summary>
    public int                                      GetMessageRandom(byte tab)
    {
        if (false == m_dicMessage.ContainsKey(tab))
            return -1;

        return m_dicMessage[tab][UnityEngine.Random.Range(0, m_dicMessage[tab].Count)].code_name;
    }

    /// <summary>
    /// Rebuilds the menu map from scratch, so it can be called again. Only inventory-visible items
    /// are placed; each goes into the flat menu list and into its sub part list.
    /// </summary>
    public void                                     MakeMenuItem(byte skin_index)
    {
        m_dicMenuItem.Clear();

        foreach (KeyValuePair<int, Item> iter in Table.Item)
        {
            if (false == iter.Value.view_inventory)
                continue;

            e_menu menu = GetMenu(iter.Value.parts_menu);
            if (false == m_dicMenuItem.ContainsKey(menu))
                m_dicMenuItem.Add(menu, new CMenuItems());

            if (false == m_dicMenuItem[menu].sublist.ContainsKey(iter.Value.sub_part))
                m_dicMenuItem[menu].sublist.Add(iter.Value.sub_part, new List<int>());

            m_dicMenuItem[menu].menulist.Add(iter.Value.Num);
            m_dicMenuItem[menu].sublist[iter.Value.sub_part].Add(iter.Value.Num);
        }
    }

    /// <summary>
    /// Groups item group rows by item_index; the keys found here decide CheckItemGroup.
    /// </summary>
    private void                                    ItemGroupSetting()
    {
        m_dicGroup.Clear();

        foreach (ItemGroup iter in Table.ItemGroup.Values)
        {
            if (false == m_dicGroup.ContainsKey(iter.item_index))
                m_dicGroup.Add(iter.item_index, new List<ItemGroup>());

            m_dicGroup[iter.item_index].Add(iter);
        }
    }

    /// <summary>
    /// Groups trigger rows by their index field.
    /// </summary>
    private void                                    TriggerSetting()
    {
        m_dicTrigger.Clear();

        foreach (ItemTrigger iter in Table.ItemTrigger.Values)
        {
            if (false == m_dicTrigger.ContainsKey(iter.index))
                m_dicTrigger.Add(iter.index, new List<ItemTrigger>());

            m_dicTrigger[iter.index].Add(iter);
        }
    }

    /// <summary>
    /// True when any overlap row has the same classification as the layer's numeric value.
    /// </summary>
    public bool                                     CheckOverlap(e_layer layer)
    {
        bool bResult = false;
        short classification = (short)layer;

        for (int i = 0; i < m_listOverlap.Count; ++i)
        {
            if (m_listOverlap[i].Classification == classification)
            {
                bResult = true;
                break;
            }
        }

        return bResult;
    }

    /// <summary>
    /// Collects the Hide value of every overlap row matching the layer, in list order. The result
    /// is a new list, empty when nothing matches.
    /// </summary>
    public List<short>                              GetOverlap(e_layer layer)
    {
        short classification = (short)layer;
        List<short> list = new List<short>();

        for (int i = 0; i < m_listOverlap.Count; ++i)
        {
            if (m_listOverlap[i].Classification == classification)
            {
                list.Add(m_listOverlap[i].Hide);
            }
        }

        return list;
    }

    /// <summary>
    /// Makes three independent draws from the gacha pool, so one key can appear more than once. The
    /// pool must not be empty.
    /// </summary>
    public List<int> GetGachaItems()
    {
        List<int> list = new List<int>();

        for (int i = 0; i < 3; ++i)
        {
            list.Add(m_listGacha[CRand.GetRandom(0, m_listGacha.Count)]);
        }

        return list;
    }

    public bool                                     CheckItemGroup(int index)
    {
        return m_dicGroup.ContainsKey(index);
    }

    /// <summary>
    /// Treats 0 as "no set" before consulting the table, even if the table has a key 0.
    /// </summary>
    public bool                                     CheckItemSet(int index)
    {
        if (0 == index)
            return false;

        return Table.ItemSets.ContainsKey(index);
    }

    public List<ItemGroup>                          GetItemGroup(int index)
    {
        if (false == m_dicGroup.ContainsKey(index))
            return null;

        return m_dicGroup[index];
    }

    /// <summary>
    /// Casts the enum to byte and looks it up in list_type; values past the end give 10219.
    /// </summary>
    public int                                      GetCollectType(e_collect coll)
    {
        byte index = (byte)coll;

        if (list_type.Count <= index)
            return 10219;

        return list_type[index];
    }

    public int                                      GetCollectType(byte coll)
    {
        if (list_type.Count <= coll)
            return 10219;

        return list_type[coll];
    }

    /// <summary>
    /// Same lookup as GetCollectType, on the four-entry rare list.
    /// </summary>
    public int                                      GetCollectRare(byte rare)
    {
        if (list_rare.Count <= rare)
            return 10219;

        return list_rare[rare];
    }

    /// <summary>
    /// After ColorSetting there are six colors, so indexes 0 to 5 return a palette entry and 6 or
    /// more return opaque white.
    /// </summary>
    public Color32                                  GetColor(byte color)
    {
        if (m_listColorSet.Count <= color)
            return new Color32((byte)255, (byte)255, (byte)255, (byte)255);

        return m_listColorSet[color];
    }

    public List<ItemTrigger>                        GetTrigger(int index)
    {
        if (false == m_dicTrigger.ContainsKey(index))
            return null;

        return m_dicTrigger[index];
    }

    /// <summary>
    /// Scans the raw item group table in order and returns the first row whose sub_index matches,
    /// or null.
    /// </summary>
    public ItemGroup                                GetGroupBySub(int index)
    {
        foreach (ItemGroup iter in Table.ItemGroup.Values)
        {
            if (iter.sub_index == index)
                return iter;
        }

        return null;
    }

    public List<ItemStyle>                          GetItemSytles(int style)
    {
        if (false == m_dicStyle.ContainsKey(style))
            return null;

        return m_dicStyle[style];
    }

    /// <summary>
    /// False when the style has no rows; otherwise true if any row of the style names the item.
    /// </summary>
    public bool                                     CheckItemStyle(int style, int item)
    {
        if (false == m_dicStyle.ContainsKey(style))
            return false;

        return m_dicStyle[style].Exists(x => x.Item == item);
    }

    public bool                                     CheckCashItem(string code_google)
    {
        return m_listCash.Exists(x => x.code_google == code_google);
    }

    /// <summary>
    /// Returns the first cash row with the given store code, or null when none matches.
    /// </summary>
    public Cash                                     FindCashItem(string code_google)
    {
        return m_listCash.Find(x => x.code_google == code_google);
    }

    /// <summary>
    /// Picks the highest rank Num whose Point is at most the given points. With ranks 1 (0), 2
    /// (100) and 3 (300), 150 points gives rank 2. If no rank qualifies, the search key stays 0 and
    /// the result is the row keyed 0, or null.
    /// </summary>
    public Rank                                     GetRankToPoint(int point)
    {
        int index = 0;

        foreach (Rank iter in Table.Rank.Values)
        {
            if ((iter.Point <= point) && (index <= iter.Num))
            {
                index = (byte)iter.Num;
            }
        }

        if (false == Table.Rank.ContainsKey(index))
            return null;

        return Table.Rank[index];
    }

    /// <summary>
    /// Gives the point threshold of the rank after index. For the top rank there is no index + 1,
    /// so its own Point comes back. index must be a rank key.
    /// </summary>
    public int GetNextPoint(int index)
    {
        int point = Table.Rank[index].Point;

        if (true == Table.Rank.ContainsKey(index + 1))
            point = Table.Rank[index + 1].Point;

        return point;
    }

    #endregion

    #region [ 테이블 key 별 정리 ]
    /// <summary>
    /// Adds every quest key except those whose questgroup is 4, clearing the pool first.
    /// </summary>
    private void                                    QuestSetting()
    {
        m_listQuestNormal.Clear();

        foreach (int iter in Table.Quest.Keys)
        {
            if (Table.Quest[iter].questgroup == 4)
                continue;
            m_listQuestNormal.Add(iter);
        }
    }

    /// <summary>
    /// One pass over the item table fills several lookups at once: the inventory list, category
    /// names, base equipment, skin groups, layer and collect lists, and the gacha pool.
    /// </summary>
    private void                                    ItemKeySetting()
    {
        m_dicLayer.Clear();
        m_dicBaseEquip.Clear();
        m_dicCollect.Clear();

        foreach (KeyValuePair<int, Item> iter in Table.Item)
        {
            e_layer layer = (e_layer)iter.Value.classification;
            e_collect collect = (e_collect)iter.Value.category;

            // Only items both owned by default and shown in the inventory go into the inventory
            // list.
            if (true == iter.Value.have_item && true == iter.Value.view_inventory)
            {
                m_listInven.Add(iter.Value);
            }

            // The category name is recorded before the visibility check, so hidden items can name
            // a layer.
            if (false == m_dicCategory.ContainsKey(layer))
                m_dicCategory.Add(layer, iter.Value.classname);

            // Only the first base_equip item per layer is kept; the check keeps Add from hitting a
            // duplicate key.
            if (true == iter.Value.base_equip && false == m_dicBaseEquip.ContainsKey(layer))
                m_dicBaseEquip.Add(layer, iter.Value);

            if (0 < iter.Value.skin)
            {
                if (false == m_dicSkinItem.ContainsKey(iter.Value.skin))
                    m_dicSkinItem.Add(iter.Value.skin, new List<Item>());

                m_dicSkinItem[iter.Value.skin].Add(iter.Value);
            }

            // Everything below is for inventory-visible items only; skin grouping above also
            // covers hidden items.
            if (false == iter.Value.view_inventory)
                continue;

            if (false == m_dicLayer.ContainsKey(layer))
                m_dicLayer.Add(layer, new List<int>());

            m_dicLayer[layer].Add(iter.Key);

            if (false == m_dicCollect.ContainsKey(collect))
                m_dicCollect.Add(collect, new List<int>());

            m_dicCollect[collect].Add(iter.Key);

            // Base equipment is left out of the gacha pool but stays in the layer and collect
            // lists.
            if (iter.Value.base_equip == true)
                continue;

            // Body and head skin items are also kept out of the gacha pool.
            if(layer == e_layer.layer_skin_body || layer == e_layer.layer_skin_head)
                continue;

            m_listGacha.Add(iter.Key);
        }
    }

    /// <summary>
    /// Sets a fixed six-entry palette used by GetColor; every entry is fully opaque.
    /// </summary>
    private void ColorSetting()
    {
        m_listColorSet.Clear();

        m_listColorSet.Add(new Color32(184, 60, 73, 255));
        m_listColorSet.Add(new Color32(184, 130, 60, 255));
        m_listColorSet.Add(new Color32(110, 171, 72, 255));
        m_listColorSet.Add(new Color32(60, 184, 171, 255));
        m_listColorSet.Add(new Color32(60, 114, 184, 255));
        m_listColorSet.Add(new Color32(103, 72, 171, 255));
        

    }

    /// <summary>
    /// Groups message rows by Tab, clearing the map first.
    /// </summary>
    private void MessageSetting()
    {
        m_dicMessage.Clear();

        foreach (Message iter in Table.Message.Values)
        {
            if (false == m_dicMessage.ContainsKey(iter.Tab))
                m_dicMessage.Add(iter.Tab, new List<Message>());

            m_dicMessage[iter.Tab].Add(iter);
        }
    }

    /// <summary>
    /// Groups stickers by Group and copies every sticker group row into a flat list; the two
    /// collections are filled independently.
    /// </summary>
    private void                                    StickerSetting()
    {
        m_listStickerGroup.Clear();
        m_dicSticker.Clear();

        foreach(Sticker iter in Table.Sticker.Values)
        {
            if( false == m_dicSticker.ContainsKey(iter.Group))
                m_dicSticker.Add(iter.Group, new List<Sticker>() );

            m_dicSticker[iter.Group].Add(iter);
        }

        foreach(StickerGroup iter in Table.StickerGroup.Values)
        {
            m_listStickerGroup.Add(iter);
        }
    }

    private void GestureSetting()
    {
        m_listGestures.Clear();

        foreach(Gesture iter in Table.Gesture.Values)
        {
            m_listGestures.Add(iter);
        }
    }

    private void OverlapSetting()
    {
        m_listOverlap.Clear();

        foreach(Overlap iter in Table.Overlap.Values)
        {
            m_listOverlap.Add(iter);
        }
    }

    /// <summary>
    /// Keeps only scratch rows whose period contains the current local time, start and end
    /// included.
    /// </summary>
    private void ScratchSetting()
    {
        m_listScratch.Clear();

        foreach(Scratch iter in Table.Scratch.Values)
        {
            DateTime datestart = new DateTime(2000, 1, 1);
            DateTime dateend = new DateTime(2000, 1, 1);

            // When a string fails to parse, TryParse sets the out value to DateTime.MinValue,
            // replacing the value set above. An unreadable start therefore counts as already
            // begun, and an unreadable end counts as already over.
            DateTime.TryParse(iter.date_start, out datestart);
            DateTime.TryParse(iter.date_end, out dateend);

            // A negative Compare means now is earlier than the start, so the event has not begun.
            int result1 = DateTime.Compare(DateTime.Now, datestart);
            if( 0 > result1)
            {
                // 날짜가 안됨.
                continue;
            }

            // A negative Compare means the end is earlier than now, so the event is over; an end
            // equal to now is still kept.
            int result2 = DateTime.Compare(dateend, DateTime.Now);
            if( 0 > result2)
            {
                // 날짜 지남.
                continue;
            }

            ScratchGroup scratchgroup = new ScratchGroup();
            scratchgroup.group = (byte)iter.Num;
            scratchgroup.title = iter.title;
            scratchgroup.atlas = iter.atlas;
            scratchgroup.sprite = iter.sprite;
            // Produces a text such as "05/03/2024 ~ 20/03/2024", day first, from the parsed
            // values.
            scratchgroup.dates = datestart.ToString("dd/MM/yyyy") + " ~ " + dateend.ToString("dd/MM/yyyy");

            m_listScratch.Add(scratchgroup);
        }
    }

    /// <summary>
    /// Groups item styles by Quest cast to int, which is the key GetItemSytles and CheckItemStyle
    /// look up.
    /// </summary>
    private void StyleSetting()
    {
        m_dicStyle.Clear();

        foreach(ItemStyle iter in Table.ItemStyle.Values)
        {
            if (false == m_dicStyle.ContainsKey((int)iter.Quest))
                m_dicStyle.Add((int)iter.Quest, new List<ItemStyle>());

            m_dicStyle[(int)iter.Quest].Add(iter);
        }
    }
    #endregion

    #region [ 프로퍼티 ]

    /// <summary>
    /// These properties hand out the stored collections themselves, so any change a caller makes
    /// alters the shared data.
    /// </summary>
    public bool                                             IsLoad { get { return m_isLoad; } }
    public List<Icon>                                       listIcon { get { return m_listIcon; } }
    public List<Sound>                                      listSound { get { return m_listSound; } }

    public List<Color32>                                    listColorSet { get { return m_listColorSet; } }
    public List<Gesture>                                    listGestures => m_listGestures;
    public List<Overlap>                                    listOverlap => m_listOverlap;
    public List<Quest>                                      listQuest => m_listQuest;
    public List<Cash>                                       listCash => m_listCash;
    public List<int>                                        listGacha => m_listGacha;
    public List<Rank>                                       listRank => m_listRank;

    public List<Item>                                       listInven => m_listInven;
    public List<ItemSets>                                   listItemSet => m_listItemSet;
    public List<ScratchGroup>                               listScratch => m_listScratch;
    public List<Color32>                                    listPaintColor => m_listPaintColor;
    public List<StickerGroup>                               listStickerGroup => m_listStickerGroup;
    public Dictionary<int, List<Sticker>>                    dicSticker => m_dicSticker;

    public Dictionary<e_layer, Item>                        dicBaseEquip => m_dicBaseEquip;
    public Dictionary<e_layer, string>                      dicCategory => m_dicCategory;

    #endregion
};
