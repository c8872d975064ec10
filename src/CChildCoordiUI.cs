/*
 * Runs the outfit screen, where the local player browses inventory by menu and sub-group and puts
 * items on. Start builds the popup and sizes its scroll panels. It then fills the fixed menu list,
 * wires the buttons and opens the base menu with the popup hidden. Picking an item goes through
 * SetHistory and then equip_item, which strips conflicting layers, equips the item, adds linked
 * trigger items, redraws the player and shows the color choices. fn_SelectColor and fn_SelectSkin
 * swap variants, UpdateModeSetting slides the panels in or out, and the static menu_index and
 * subMenuIndex keep the last menu across instances.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs an item with its Num as index and a 0 or 1 order byte set from _inven in the constructor.
/// </summary>
public class OrderItem
{
    public int index;
    public byte order;
    public Item item;

    public OrderItem(bool _inven, Item _item)
    {
        index = _item.Num;
        item = _item;
        order = (byte)((_inven) ? 1 : 0);   // inven 없으면 0, 있으면 1
    }
}

public class CountItem
{
    public int have;
    public int total;
}

public class CChildCoordiUI : CChildUI
{
    /// <summary>
    /// Static, so the chosen sub-group outlives this component and is shared by every instance;
    /// fn_coordi_update reopens it.
    /// </summary>
    private static int subMenuIndex = 1;
    /// <summary>
    /// Slide position in listMenu. Only fn_refreshSub moves it, so jumps from the quick menu or
    /// fn_move_menu leave it where the last slide put it.
    /// </summary>
    private static int menu_index = 0;
    private static readonly string m_str_key = "player_group";
    /// <summary>
    /// Offsets the menu and inventory panels tween to when the screen closes, and back from when it
    /// opens.
    /// </summary>
    private static readonly Vector2 menu_pos = new Vector2(0f, -240f);
    private static readonly Vector2 inven_pos = new Vector2(-280f, 0f);
    /// <summary>
    /// Scale a newly selected menu icon grows to, starting from 1.
    /// </summary>
    private static readonly Vector2 scale_select = new Vector2(1.3f, 1.3f);
    
    private Transform player_trans;
    private e_menu select_menu = e_menu.menu_base;

    /// <summary>
    /// Stack of items that were worn before each change; fn_history pops the newest and equips it.
    /// </summary>
    private List<Item>      listHistory = new List<Item>();  // History
    /// <summary>
    /// Pairs a menu with a sub-group number; the order of listMenu is the order for sliding and for
    /// the quick-menu buttons.
    /// </summary>
    private struct st_menu { public e_menu menu; public byte group; public st_menu(e_menu _menu, byte _group) { menu = _menu; group = _group; } }
    private List<st_menu>   listMenu = new List<st_menu>();     // base
    /// <summary>
    /// Player group positions and scales keyed 0 to 4, filled in Start; UpdateModeSetting reads key
    /// 0.
    /// </summary>
    private Dictionary<byte, Vector2> m_dicV2Pos = new Dictionary<byte, Vector2>(); // Pos
    private Dictionary<byte, Vector2> m_dicV2Scale = new Dictionary<byte, Vector2>(); // scale

	private CVisualControl pVisualControl;
	private CTweenControl pTweenControl;
	private CDataControl pDataControl;
	private CGameControl pGameControl;
	private CUserControl pUserControl;

	/// <summary>
	/// Called after each item pick in fn_SelectItem, when set.
	/// </summary>
	public System.Action event_tutorial;


	// Init
	public override bool Escape() { return false; }
	void OnDestroy() { }
    void Awake() { }

    void Start()
    {
        // The controls are only fetched here, so every other method needs Start to have run first.
        pVisualControl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
        pTweenControl = (CTweenControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_TWEEN_CONTROL);
        pDataControl = (CDataControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_DATA_CONTROL);
        pGameControl = (CGameControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_GAME_CONTROL);
        pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);

        // UI Create
        if (m_CUI.GetUI("child_coordi(Clone)") == null)
            pVisualControl.AddPopupUI("prefabs/game/", "child_coordi", CChildUI.EChildID.coordi);
        else
            m_CUI.SetPopupChildID("child_coordi(Clone)", CChildUI.EChildID.coordi);

        resize_scroll();

        // The rest of the setup needs the player group. Without it Start stops here, leaving
        // listMenu empty and player_trans null, and the slide and mode methods depend on both.
        Component pTown = m_CUI.GetUI(m_str_key);
        if (pTown == null) return;
        player_trans = pTown.transform;
        pTweenControl.load_tween(m_str_key);
        pTweenControl.load_tween("coordi_menu", true);
        pTweenControl.load_tween("coordi_inven", true);

        listHistory.Clear();
        m_dicV2Pos.Clear();
        m_dicV2Scale.Clear();
        // Key 0 gives the pose (140,-20) at scale 0.9 used when the screen opens; the scale is
        // also used on close.
        m_dicV2Pos.Add(0, new Vector2(140f, -20f));
        m_dicV2Pos.Add(1, new Vector2(140f, -380f));
        m_dicV2Pos.Add(2, new Vector2(140f, -160f));
        m_dicV2Pos.Add(3, new Vector2(140f, -20f));
        m_dicV2Pos.Add(4, new Vector2(115f, 380f));
        m_dicV2Scale.Add(0, new Vector2(0.9f, 0.9f));
        m_dicV2Scale.Add(1, new Vector2(1.5f, 1.5f));
        m_dicV2Scale.Add(2, new Vector2(1.3f, 1.3f));
        m_dicV2Scale.Add(3, new Vector2(0.9f, 0.9f));
        m_dicV2Scale.Add(4, new Vector2(1.5f, 1.5f));

        listMenu.Clear();
        // Twelve entries. fn_refreshSub wraps through them, and fn_popup_menu binds the quick
        // buttons to them in this order.
        listMenu.Add(new st_menu(e_menu.menu_base, 1));
        listMenu.Add(new st_menu(e_menu.menu_base, 4));
        listMenu.Add(new st_menu(e_menu.menu_base, 2));
        listMenu.Add(new st_menu(e_menu.menu_outers, 1));
        listMenu.Add(new st_menu(e_menu.menu_outers, 2));
        listMenu.Add(new st_menu(e_menu.menu_outers, 3));
        listMenu.Add(new st_menu(e_menu.menu_outers, 4));
        listMenu.Add(new st_menu(e_menu.menu_inners, 1));
        listMenu.Add(new st_menu(e_menu.menu_shoes, 1));
        listMenu.Add(new st_menu(e_menu.menu_others, 1));
        listMenu.Add(new st_menu(e_menu.menu_others, 4));
        listMenu.Add(new st_menu(e_menu.menu_others, 2));

        m_CUI.ActiveUI("btn_switch_custom", false, true);
        m_CUI.EditButtonTrigger("btn_section_prev", this, "fn_refreshSub", true);
        m_CUI.EditButtonTrigger("btn_section_next", this, "fn_refreshSub", false);
        m_CUI.EditButtonTrigger("btn_popup_menu", this, "fn_popup_menu");

        // Set to a different menu first, so that CoordiMenuSelected sees a change and plays the
        // select tween on the base icon.
        select_menu = e_menu.menu_body;
        fn_refreshInven(e_menu.menu_base, 1);

        // The popup starts hidden; UpdateModeSetting(true) shows it.
        m_CUI.ActiveUI("child_coordi(Clone)", false, false);
    }

    private void resize_scroll()
    {
        // Only screens taller than 1024 units, as measured by CalcScreenHeight with 600, get
        // taller panels; smaller ones keep the prefab layout.
        int uiheight = Mathf.CeilToInt(m_CUI.CalcScreenHeight(600));
        if (uiheight <= 1024) return;

        UIPanel coordi = (UIPanel)m_CUI.GetUI("coordi_item_panel");
        UIPanel draw = (UIPanel)m_CUI.GetUI("draw_item_panel");
        if (coordi == null || draw == null) return;

        // 0.6152344 is about 630/1024, so a height of 1024 would give exactly 630, the base the
        // offsets below are measured from. For example, uiheight 1100 gives floor(676.76) = 676.
        float fscale = 0.6152344f;
        int height = Mathf.FloorToInt(uiheight * fscale);
        // The cap is reached from a uiheight of about 1220 upward.
        if (height > 750) height = 750;
        m_CUI.EditUISpriteSize("coordi_inven_bg", 266, height);
        m_CUI.EditUISpriteSize("draw_inven_bg", 266, height);
        coordi.SetRect(0f, 0f, 224f, height - 30);  // 224 ~ 254 이동폭.
        draw.SetRect(0f, 0f, 224f, height - 30);

        // menu 위치
        int calcUIHeight = Mathf.FloorToInt(((height - 630) / 2));
        Vector2 v2 = new Vector2(-186f, 310 + calcUIHeight);
        m_CUI.SetLocalPosition("section_group", v2);

        Vector2 v3 = new Vector2(-50f, 305 + calcUIHeight);
        m_CUI.SetLocalPosition("coordi_item_grid", v3);
        m_CUI.SetLocalPosition("draw_item_grid", v3);

        Vector2 v4 = new Vector2(164f, 66 + calcUIHeight);
        m_CUI.SetLocalPosition("color_group", v4);

        // refresh UI
        m_CUI.UIReuseRemoveCellAll("coordi_item_grid");
        m_CUI.UIReuseRemoveCellAll("draw_item_grid");
    }

    /// <summary>
    /// Equips one item for the local user and updates everything that depends on it. It records no
    /// history, so callers that want undo call SetHistory first.
    /// </summary>
    private void equip_item(Item item)
    {
        // ScrollItem
        if (pGameControl.bMultiplay) CSingletonMono<CNetwork>.Instance.setEquipItem(item.Num);

        e_layer layer = (e_layer)item.classification;   // 여기까지 옴 무조건 layer
        // Conflicting layers are cleared before EquipItem, so the new item never shares the body
        // with them.
        overlap_layer(layer);   // 2개 이상 못입는거 벗는 로직
        pGameControl.EquipItem(pUserControl.UserID, layer, item.Num);

        // Redraws the item grid so that its worn marks follow the change.
        m_CUI.UIReuseGridUpdateMultiColumn("coordi_item_grid");
        process_trigger(item);  // 기능 발생 조건.
        UpdatePlayer(item);     // ItemGroup
        CheckItemGroup(item);
        if (item.classification == 10)  // skin
            fn_SelectSkin(item.skin);
    }

    /// <summary>
    /// After equipping, puts on each item the trigger table links to this one, skipping none and
    /// reverse triggers and any linked item that is missing or already worn.
    /// </summary>
    private void process_trigger(Item item)
    {
        // Triggers fire only if the selected item is worn after equip_item; if that call took it
        // off, nothing is added.
        bool canTUse = pGameControl.EquipCheck(pUserControl.UserID, item);
        if (!canTUse) return;

        List<ItemTrigger> listIT = pDataControl.GetTrigger(item.Num);
        if (listIT == null) return;
        if (listIT.Count == 0) return;

        for (int x = 0; x < listIT.Count; x++)
        {
            e_trigger type = (e_trigger)listIT[x].trigger;
            if (type == e_trigger.none || type == e_trigger.reverse) continue;

            // ItemTrigger 처리
            Item redress = pDataControl.GetItem(listIT[x].trigger_event);
            if (redress == null) continue;

            // Equipping a worn item again would take it off.
            bool canRUse = !pGameControl.EquipCheck(pUserControl.UserID, redress);
            if (!canRUse) continue;

            // Linked items go straight to EquipItem, so they skip overlap_layer, their own
            // triggers and the color panel.
            e_layer res_layer = (e_layer)redress.classification;
            pGameControl.EquipItem(pUserControl.UserID, res_layer, redress.Num);
            UpdatePlayer(redress);
        }
    }

    /// <summary>
    /// Runs only for layers that the overlap table flags, and takes off whatever is worn in each of
    /// the listed layers.
    /// </summary>
    private void overlap_layer(e_layer layer)
    {
        bool overlap = pDataControl.CheckOverlap(layer);
        if (!overlap) return;
        List<short> slayer = pDataControl.GetOverlap(layer);

        for (int x = 0; x < slayer.Count; x++)
        {
            e_layer inLayer = (e_layer)slayer[x];
            int index = pGameControl.GetEquip(pUserControl.UserID, inLayer);
            // Empty or unknown slots skip the visual step but are still cleared by UnEquipLayer
            // below.
            if (!Table.Item.ContainsKey(index)) continue;
            pVisualControl.EquipItem(pUserControl.UserID, string.Empty, Table.Item[index], false);
        }
        pGameControl.UnEquipLayer(pUserControl.UserID, slayer);    // User보관는 빼고 실행
    }

    private void fn_refreshSub(bool left)   // left는 곧 bPrev
    {
        // Wraps both ways. With 12 entries, stepping left from 0 gives 11 and stepping right from
        // 11 gives 0.
        menu_index += (left) ? -1 : 1;
        if (menu_index < 0) menu_index = listMenu.Count - 1;
        else if (menu_index >= listMenu.Count) menu_index = 0;

        fn_refreshInven(listMenu[menu_index].menu, listMenu[menu_index].group);
    }

    /// <summary>
    /// Undo: pops the newest entry and equips it through equip_item, which pushes nothing, so
    /// repeated undos walk back through the stack. An empty stack does nothing.
    /// </summary>
    private void fn_history()   // icon 뒤로가기 버튼
    {
        int count = listHistory.Count - 1;
        if (count < 0) return;
        Item item = listHistory[count];
        listHistory.RemoveAt(count);
        equip_item(item);
    }

    private void fn_refreshInven(e_menu menu, int sub)
    {
        // Must run before select_menu changes, since it compares the old value to decide whether
        // to play the icon tween.
        CoordiMenuSelected(menu);
        select_menu = menu;
        subMenuIndex = sub;

        // The color group stays hidden until an item that has a color group is picked.
        m_CUI.ActiveUI("color_group", false, true);
        m_CUI.EditUISprite("category_section_bg", m_CUI.SbString(new object[] { "item_category_", select_menu, "_", subMenuIndex }));

        int cate = pDataControl.GetCategory(menu, sub);
        m_CUI.EditUILabelText("txt_category", cate);
		// A null list leaves the previous grid contents in place.
		List<int> listindex = pUserControl.GetInvenItem((byte)menu, (byte)sub);
        if (listindex != null)
            ResetScrollItem(listindex);
    }

    private void fn_SelectItem(Item item)   // item selected
    {
        // History comes first, so it captures what the layer held before the change.
        SetHistory(item);
        equip_item(item);

        if (event_tutorial != null) event_tutorial.Invoke();
    }

    /// <summary>
    /// item_index is the group's base item and only gives the layer; sub_index is the color variant
    /// that is equipped. Unlike equip_item, this skips overlap, triggers and the skin check.
    /// </summary>
    private void fn_SelectColor(int item_index, int sub_index)  // color selected
    {
        Item item = pDataControl.GetItem(item_index);
        if (item == null) return;
        Item sub = pDataControl.GetItem(sub_index);
        if (sub == null) return;

        SetHistory(sub);
        if (pGameControl.bMultiplay) CSingletonMono<CNetwork>.Instance.setEquipItem(sub_index);
        e_layer layer = (e_layer)item.classification;   // 여기까지 옴 무조건 layer
        pGameControl.EquipItem(pUserControl.UserID, layer, sub.Num);

        UpdatePlayer(sub);
        List<ItemGroup> listIG = pDataControl.GetItemGroup(item.Num);
        // Moves the select mark to the new color and rebinds each other owned color so the player
        // can switch again.
        for (int x = 0; x < listIG.Count; x++)
        {
            int num = x + 1;
            m_CUI.ActiveUI(m_CUI.SbString(new object[] { "btn_select_color", num }), listIG[x].sub_index == sub_index, true);
			bool has_sub = pUserControl.CheckInvenItem(listIG[x].sub_index);
            bool bCan = has_sub && (listIG[x].sub_index != sub_index);
            if (!bCan) continue;
            m_CUI.EditButtonTrigger(m_CUI.SbString(new object[] { "btn_color", num }), this, "fn_SelectColor", new object[] { listIG[x].item_index, listIG[x].sub_index });
        }
    }

    private void fn_SelectSkin(byte skin_index)
    {
        #region Only One Skin
        // A skin that is already applied returns at once, so picking it again changes nothing.
        byte current_skin = pGameControl.GetSkinIndex(pUserControl.UserID);
        if (current_skin == skin_index) return;    // skin적용부터
        pGameControl.SetSkinIndex(pUserControl.UserID, skin_index);

        // Items with parts_menu 0 are body parts and are always equipped. Menu parts replace a
        // worn item only when that item belongs to another skin.
        List<Item> listitem = pDataControl.GetSkinList(skin_index);
        for (int x = 0; x < listitem.Count; x++)
        {
            e_layer layer = (e_layer)listitem[x].classification;
            if (listitem[x].parts_menu == 0)   // body
            {
                if (pGameControl.bMultiplay) CSingletonMono<CNetwork>.Instance.setEquipItem(listitem[x].Num);
                pGameControl.EquipItem(pUserControl.UserID, layer, listitem[x].Num);
                UpdatePlayer(listitem[x]);
            }
            else if (listitem[x].parts_menu > 0)     // 메뉴인 친구들
            {
                int index = pGameControl.GetEquip(pUserControl.UserID, layer);
                Item item = pDataControl.GetItem(index);
                if (item == null) continue;

                // Worn items with skin 0 are kept. For example, moving from skin 1 to skin 2
                // replaces a worn skin-1 item but leaves a skin-0 item; empty slots are skipped
                // above.
                if (item.skin > 0 && item.skin != skin_index)
                {
                    if (pGameControl.bMultiplay) CSingletonMono<CNetwork>.Instance.setEquipItem(listitem[x].Num);
                    pGameControl.EquipItem(pUserControl.UserID, layer, listitem[x].Num);
                    UpdatePlayer(listitem[x]);
                }
            }
        }
        m_CUI.UIReuseGridUpdateMultiColumn("coordi_skin_grid");
        #endregion
    }

    private void fn_popup_menu()
    {
        // Tapping the panel background closes the popup, and each quick button jumps straight to
        // one listMenu entry.
        pVisualControl.AddPopupUI("prefabs/game/", "popup_quick_menu", CChildUI.EChildID.none);
        m_CUI.EditButtonTrigger("quick_category_panel", m_CUI, "fn_ui_close", "popup_quick_menu(Clone)");
        for (int x = 0; x < listMenu.Count; x++)
            m_CUI.EditButtonTrigger(m_CUI.SbString(new object[] { "btn_quick_", x + 1 }), this, "fn_quick_menu", listMenu[x].menu, listMenu[x].group);
    }

    private void fn_quick_menu(e_menu menu, int sub)
    {
        // The popup is removed before the grid reloads.
        m_CUI.RemovePopupUI("popup_quick_menu(Clone)");
        fn_refreshInven(menu, sub);
    }

    private void CoordiMenuSelected(e_menu select)
    {
        // Icons are numbered from 1 after the non-none values of e_menu, in the order
        // Enum.GetValues returns them, which is by underlying value.
        int index = 1;
        foreach (e_menu result in System.Enum.GetValues(typeof(e_menu)))
        {
            if (result == e_menu.none) continue;
            if (result == select)
            {
                // The chosen icon gets its _select sprite and, only when the menu changed, a 0.5s
                // tween from scale 1 to 1.3. The others get _base and scale 1.
                m_CUI.EditUISprite(m_CUI.SbString(new object[] { "menu", index, "_icon" }), m_CUI.SbString(new object[] { "menu", index, "_select" }));

                // tween도 이때 한번이면 될듯
                if (select_menu != select)
                    pTweenControl.scale_tween("coordi_menu", Vector2.one, scale_select, 0.5f, m_CUI.SbString(new object[] { "menu", index, "_icon" }));
            }
            else
            {
                m_CUI.EditUISprite(m_CUI.SbString(new object[] { "menu", index, "_icon" }), m_CUI.SbString(new object[] { "menu", index, "_base" }));
                m_CUI.SetLocalScale(m_CUI.SbString(new object[] { "menu", index, "_icon" }), Vector2.one);
            }
            index++;
        }
    }

    private void ResetScrollItem(List<int> list)
    {
        // Nothing happens while the inventory panel is absent.
        if (m_CUI.GetUI("coordi_inven") == null) return;    // notselect exception

        // The grid data is reset and cleared, then cell x is added holding item index list[x].
        m_CUI.UIReuseGridInitData("coordi_item_grid");
        m_CUI.UIReuseGridClearItem("coordi_item_grid", false);
        string ELEMENT = "_elm";

        int count = list.Count;
        int showcount = m_CUI.UIReuseCountCell("coordi_item_grid");
        for (int x = 0; x < count; x++)
        {
            m_CUI.UIReuseGridAddItem("coordi_item_grid", new CReuseCellData(x, list[x]), false);
            // Cell objects are made only for the first showcount positions and only when missing,
            // so repeated refreshes reuse existing cells.
            if (x < showcount && m_CUI.GetUI(m_CUI.SbString(new object[] { "element_coordiitem(Clone)", x, ELEMENT })) == null)
            {
                UIReuseScrollViewCell scellitem = m_CUI.UIReuseGridGetScrollViewCell("coordi_item_grid", x);
                m_CUI.AddDynamicUI(scellitem, "coordi_item_grid", m_CUI.SbString(new object[] { x, ELEMENT }));
                scellitem.SetIndex(x.ToString());
            }
        }
        m_CUI.UIReuseGridUpdateAllCellData("coordi_item_grid");
    }

    private void UpdatePlayer(Item item)
    {
        // Reads the equip state after the change, so the model shows the item only if it ended up
        // worn.
        bool active = pGameControl.EquipCheck(pUserControl.UserID, item);
        pVisualControl.EquipItem(pUserControl.UserID, string.Empty, item, active);
    }

    /// <summary>
    /// Color
    /// </summary>
    /// <param name="item"></param>
    private void CheckItemGroup(Item item)
    {
        // The panel is shown only for a non-empty group; a null list and an empty list both hide
        // it.
        bool has = pDataControl.CheckItemGroup(item.Num);
		List<ItemGroup> listitem = null;
		if (has) {
			listitem = pDataControl.GetItemGroup(item.Num);
			if (listitem == null)
			{
				has = false;
			}
			else if (listitem.Count == 0)
			{
				has = false;
			}
		}

        m_CUI.ActiveUI("color_group", has, true);
        if (!has) return;

        // There are six buttons. Positions past the group's count hide their button, so a group of
        // 3 shows buttons 1 to 3, and a group over 6 shows only its first 6.
        for (int x = 0; x < 6; x++)
        {
            int num = x + 1;
			if (listitem.Count > x) {
				m_CUI.ActiveUI(m_CUI.SbString(new object[] { "btn_color", num }), true, true);
				m_CUI.EditUISprite(m_CUI.SbString(new object[] { "btn_img_color", num }), listitem[x].sprite);
				m_CUI.ActiveUI(m_CUI.SbString(new object[] { "btn_select_color", num }), listitem[x].sub_index == item.Num, true);

				// exception
				bool has_index = pUserControl.CheckInvenItem(listitem[x].sub_index);
				bool bCan = has_index && (listitem[x].sub_index != item.Num);

				// Unowned colors are disabled and covered by group_close. Only owned colors other
				// than the current item get a trigger.
				m_CUI.SetUIButtonEnabled(m_CUI.SbString(new object[] { "btn_color", num }), has_index, true);
				m_CUI.ActiveUI(m_CUI.SbString(new object[] { "group_close", num }), !has_index, true);
				if (!bCan) continue;

				m_CUI.EditButtonTrigger(m_CUI.SbString(new object[] { "btn_color", num }), this, "fn_SelectColor", new object[] { listitem[x].item_index, listitem[x].sub_index });
			} else {
				m_CUI.ActiveUI(m_CUI.SbString(new object[] { "btn_color", num }), false, true);
			}
        }
    }

    private void ActiveCoordi()
    {
        // Called by name through Invoke from UpdateModeSetting.
        m_CUI.ActiveUI("child_coordi(Clone)", false, false);
    }
    #region Event
    public void UpdateSlideInput(bool left)
    {
        fn_refreshSub(left);
    }

    public void UpdateModeSetting(bool active)
    {
        // On close, the hide is delayed 0.25s so the 0.15s slide-out can finish. The player
        // returns to the origin at scale 0.9. Both branches need Start to have filled player_trans
        // and the dictionaries.
        if (!active)
        {
            Invoke("ActiveCoordi", 0.25f);
            m_CUI.ActiveUI("trans_container", true, true);
            pTweenControl.position_tween("coordi_menu", Vector2.zero, menu_pos, 0.15f, "coordi_menu", -1);
            pTweenControl.position_tween("coordi_inven", Vector2.zero, inven_pos, 0.15f, "coordi_inven", -1);
            pTweenControl.position_tween(m_str_key, player_trans.localPosition, Vector2.zero, 0.2f);
            pTweenControl.scale_tween(m_str_key, player_trans.localScale, m_dicV2Scale[0], 0.2f);
        }
        else
        {
            // Opening cancels a pending hide, so closing and quickly reopening does not hide the
            // reopened popup.
            CancelInvoke("ActiveCoordi");
            m_CUI.ActiveUI("trans_container", false, true);
            m_CUI.ActiveUI("child_coordi(Clone)", true, false);
            pTweenControl.position_tween("coordi_menu", menu_pos, Vector2.zero, 0.15f, "coordi_menu", -1);
            pTweenControl.position_tween("coordi_inven", inven_pos, Vector2.zero, 0.15f, "coordi_inven", -1);
            m_CUI.UIReuseGridUpdateAllCellData("coordi_item_grid");
            pTweenControl.position_tween(m_str_key, player_trans.localPosition, m_dicV2Pos[0], 0.2f);
            pTweenControl.scale_tween(m_str_key, player_trans.localScale, m_dicV2Scale[0], 0.2f);
        }
    }

    /// <summary>
    /// Pushes what is worn now in the new item's layer, so that fn_history can put it back.
    /// </summary>
    public void SetHistory(Item item) // 변화
    {
        Item last_item = item;

        // 이전 item정보 불러오기.
        e_layer layer = (e_layer)item.classification;
        int index = pGameControl.GetEquip(pUserControl.UserID, layer);
        // For an empty slot, the five listed base layers use their base equip item. For any other
        // layer last_item stays the selected item, so undo equips that item again.
        if (!Table.Item.ContainsKey(index))
        {
            // 벗겨지는 것들 때문에 필요
            if (layer == e_layer.layer_skin_head || layer == e_layer.layer_face || layer == e_layer.layer_hair || layer == e_layer.layer_underwear_bragier || layer == e_layer.layer_underwear_pants)
                last_item = pDataControl.GetItemBaseEquip(layer); // 대신 난 이걸 선택한 경우
        }
        else
            last_item = Table.Item[index];

        // A missing base item means nothing is pushed.
        if (last_item == null) return;
        listHistory.Add(last_item);
    }

    // 켜졌을 때 coordi update 외부에서 원할 때 실행
    public void fn_coordi_update()
    {
        // Reloads the grid for the last menu and sub-group.
        fn_refreshInven(select_menu, subMenuIndex);
    }

    public void fn_coordi_dressroom(List<int> list)
    {
        // Bulk equip is local only; in multiplayer it does nothing. An item already worn is left
        // on: equipping it again would take it off.
        if (pGameControl.bMultiplay) { return; }
        // Each item goes through equip_item, so overlap, triggers and colors apply, but no history
        // is recorded. Unknown indices are skipped.
        for (int i = 0; i < list.Count; i++)
        {
            Item item = pDataControl.GetItem(list[i]);
            if (item == null || pGameControl.EquipCheck(pUserControl.UserID, item)) continue;
            equip_item(item);
        }
    }

    public void fn_move_menu(e_menu menu, int sub)
    {
        // Jumps to the given menu without moving menu_index.
        fn_refreshInven(menu, sub);
    }
    #endregion
}
