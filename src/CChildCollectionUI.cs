/*
 * Drives the collection screen: it lists the collectible items of each category, plus sticker
 * groups and profile icons, in reusable scroll grids. It previews a chosen item on a character and
 * lets the player buy it or its colour variants. Start loads the shared controls, builds the popup
 * and calls InitCollectData. That method fills dicItem and dicHave from the data tables and
 * inventory, then shows the current category through fn_select_menu and ActiveScroll. The search
 * text (item_search) and set filter (item_set) are shared state that each grid builder reads when
 * it rebuilds its list. A successful purchase rebuilds all of this and refreshes the open item
 * view through item_select.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CChildCollectionUI : CChildUI
{
	/// <summary>
	/// Search box found by Start; stays null if "input_search" is missing, and fn_search and
	/// ResetSearch then do nothing.
	/// </summary>
	UIInput uiinput;

	/// <summary>
	/// Trimmed text from the search box; empty means no name filter.
	/// </summary>
	private string item_search = string.Empty;
	/// <summary>
	/// Running counts added up by UpdateData across every category.
	/// </summary>
	private int item_total = 0;
	private int item_have = 0;
	/// <summary>
	/// Number of the item last opened in fn_collect_view, read again after a purchase to refresh
	/// its detail popup.
	/// </summary>
	private int item_select = 0;
	/// <summary>
	/// Item set number chosen in the filter popup; 0 means no set filter.
	/// </summary>
	private short item_set = 0;

	/// <summary>
	/// Category currently shown; it starts on hair and is redrawn whenever the search or filter
	/// changes.
	/// </summary>
	e_collect select_collect = e_collect.parts_hair;
	/// <summary>
	/// Items of each category, owned flag included, sorted by UpdateData; rebuilt by
	/// InitCollectData.
	/// </summary>
	Dictionary<e_collect, List<OrderItem>> dicItem = new Dictionary<e_collect, List<OrderItem>>();
	/// <summary>
	/// Total and owned counts for each category; UpdateData uses Add, so it must be cleared before
	/// a rebuild.
	/// </summary>
	Dictionary<e_collect, CountItem> dicHave = new Dictionary<e_collect, CountItem>();

	CVisualControl pVisualControl = null;
	CUserControl pUserControl = null;
	CDataControl pDataControl = null;
	CLanguageControl pLangControl = null;
	CTrackingControl pTrackControl = null;

	public override bool Escape()
	{
		return false;
	}

	/// <summary>
	/// Local positions for "player_group" that SetEquipItem picks by item category, so the
	/// previewed part sits in view.
	/// </summary>
	private static readonly Vector2 pos_hair = new Vector2(10, -260);
	private static readonly Vector2 pos_top = new Vector2(10, -140);
	private static readonly Vector2 pos_bottom = new Vector2(10, 50);
	private static readonly Vector2 pos_outer = new Vector2(10, -130);
	private static readonly Vector2 pos_socks = new Vector2(10, 232);
	private static readonly Vector2 pos_shoes = new Vector2(10, 238);
	private static readonly Vector2 pos_wrist = new Vector2(10, 60);
	private static readonly Vector2 pos_onepiece = new Vector2(10, -55);

	void OnDestroy()
	{
	}

	void Awake()
	{
	}

	void Start()
	{
		// The controls must be fetched before anything else, since every later step and handler
		// uses them.
		pVisualControl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
		pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
		pDataControl = (CDataControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_DATA_CONTROL);
		pLangControl = (CLanguageControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_LANG_CONTROL);
		pTrackControl = (CTrackingControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_TRACK_CONTROL);

		// Reuses an existing collection popup and only gives it the child ID; otherwise creates it
		// under the top anchor.
		if (m_CUI.GetUI("child_collection(Clone)") == null)
		{
			pVisualControl.AddPopupUI("prefabs/main/", "child_collection", EChildID.collection, "Anchor_Top");
		}
		else
		{
			m_CUI.SetPopupChildID("child_collection(Clone)", EChildID.collection);
		}

		m_CUI.EditUILabelText("txt_collect_gold", CDefine.InsertComma(pUserControl.GetGold()));
		m_CUI.EditUILabelText("txt_collect_dust", CDefine.InsertComma(pUserControl.GetPowder()));

		m_CUI.EditButtonTrigger("btn_collection_close", this, "fn_close_collect");
		m_CUI.EditButtonTrigger("btn_collection_option", this, "fn_option");
		m_CUI.EditButtonTrigger("btn_filter", this, "fn_open_filter");
		m_CUI.EditButtonTrigger("btn_show_all", this, "fn_show_all");

		resize_scroll();

		// Returns early when the search input is absent, so in that case InitCollectData and the
		// tracking event do not run.
		Component obj = m_CUI.GetUI("input_search");
		if (obj == null)
			return;
		uiinput = obj.GetComponent<UIInput>();
		uiinput.defaultText = string.Empty;
		uiinput.value = string.Empty;
		// Clearing first keeps exactly one fn_search handler on submit.
		uiinput.onSubmit.Clear();
		uiinput.onSubmit.Add(new EventDelegate(this, "fn_search"));

		this.InitCollectData();

		pTrackControl.track_event("Collection");
	}

	void resize_scroll()
	{
		// For screens of up to 1024 units nothing is resized, because the prefab layout already
		// fits a 854 list height.
		int screenHeight = Mathf.CeilToInt(m_CUI.CalcScreenHeight(600));
		if (screenHeight <= 1024)
			return;

		int listHeight;
		UIPanel pn_collection = (UIPanel)m_CUI.GetUI("collect_panel");
		if (pn_collection == null)
			return;

		// List height scales with the screen at 854/1024 and is capped at 1054. Example: screen
		// 1200 gives floor(1000.78) = 1000, and screen 1280 gives 1067, which is clamped to 1054.
		float ratio = (float)854 / (float)1024;
		listHeight = Mathf.FloorToInt(screenHeight * ratio);
		if (listHeight > 1054)
			listHeight = 1054;

		m_CUI.EditUISpriteSize("bg_collect_panel", 474, listHeight);
		m_CUI.EditUISpriteSize("bg_collect_round", (474 + 10), (listHeight + 10));

		// The three panels are clipped 34 units shorter than the background sprite of the same
		// list height.
		pn_collection.SetRect(0, 0, 460, listHeight - 34);

		UIPanel pn_sticker = (UIPanel)m_CUI.GetUI("sticker_panel");
		if (pn_sticker != null)
		{
			pn_sticker.SetRect(0, 0, 460, listHeight - 34);
		}

		UIPanel pn_profile = (UIPanel)m_CUI.GetUI("profile_panel");
		if (pn_profile != null)
		{
			pn_profile.SetRect(0, 0, 460, listHeight - 34);
		}

		// Half the extra height moves the groups down. The subtraction and halving are integer
		// division, so 1000 gives gap 73 and a group y of -(197+73) = -270.
		int gap = Mathf.FloorToInt((listHeight - 854) / 2);
		Vector2 v2Scroll1 = new Vector2(-112, 508);
		Vector2 v2Scroll2 = new Vector2(0, 508);
		Vector2 v2Scroll3 = new Vector2(-164, 508);
		m_CUI.SetLocalPosition("collect_grid", (Vector3)v2Scroll1);
		m_CUI.SetLocalPosition("profile_grid", (Vector3)v2Scroll3);
		m_CUI.SetLocalPosition("sticker_grid", (Vector3)v2Scroll2);

		v2Scroll1 = new Vector2(48, -(197 + gap));
		m_CUI.SetLocalPosition("group_collect_panel", (Vector3)v2Scroll1);
		m_CUI.SetLocalPosition("group_sticker_panel", (Vector3)v2Scroll1);
		m_CUI.SetLocalPosition("group_profile_panel", (Vector3)v2Scroll1);

		// The grids' existing cells are removed, so the next Init* call creates cells again for
		// the new panel size.
		m_CUI.UIReuseRemoveCellAll("collect_grid");
		m_CUI.UIReuseRemoveCellAll("profile_grid");
		m_CUI.UIReuseRemoveCellAll("sticker_grid");

	}


	/// <summary>
	/// Rebuilds all category data and rebinds every category button, then redraws the current
	/// category. It is used at start and after each purchase.
	/// </summary>
	void InitCollectData()
	{
		this.dicItem.Clear();
		this.dicHave.Clear();

		foreach (e_collect e in Enum.GetValues(typeof(e_collect)))
		{
			// e_collect.none is a placeholder and gets no list or button.
			if (e == e_collect.none)
				continue;

			this.dicItem.Add(e, new List<OrderItem>());
			this.UpdateData(e);
			// Each button name ends in the category's byte value, and the button passes its
			// category to fn_select_menu.
			this.m_CUI.EditButtonTrigger(this.m_CUI.SbString("btn_part_", (byte)e), this, "fn_select_menu", e);
		}

		this.fn_select_menu(this.select_collect);
	}

	/// <summary>
	/// Shows one of the three grid groups, sticker, profile or the shared item grid for every other
	/// category, then fills it.
	/// </summary>
	void ActiveScroll(e_collect menu)
	{
		m_CUI.ActiveUI("group_collect_panel", menu != e_collect.parts_sticker && menu != e_collect.parts_profile, true);
		m_CUI.ActiveUI("group_sticker_panel", menu == e_collect.parts_sticker, true);
		m_CUI.ActiveUI("group_profile_panel", menu == e_collect.parts_profile, true);

		switch (menu)
		{
			case e_collect.parts_sticker:
				InitSticker();
				break;
			case e_collect.parts_profile:
				InitProfile();
				break;
			default:
				InitScroll(menu);
				break;
		}
	}

	/// <summary>
	/// Fills "collect_grid" for one category. The set filter takes precedence, and the search text
	/// applies only when no set is chosen; with neither, the full sorted list is used.
	/// </summary>
	void InitScroll(e_collect menu)
	{
		if (!dicItem.ContainsKey(menu))
			return;

		m_CUI.UIReuseGridInitData("collect_grid");
		m_CUI.UIReuseGridClearItem("collect_grid", false);

		string str_tail = "_elm";
		string str_name = string.Empty;

		List<OrderItem> itemlist = new List<OrderItem>();
		if (string.IsNullOrEmpty(this.item_search) && this.item_set == 0)
		{
			itemlist = this.dicItem[menu];
		}
		else if (this.item_set > 0)
		{
			// Keeps only the items whose set number equals item_set.
			itemlist = this.dicItem[menu].FindAll(x => x.item.sets == this.item_set);
			
		}
		else
		{
			// find > search return items search_name
			for (int i = 0; i < this.dicItem[menu].Count; i++)
			{
				str_name = this.pLangControl.GetText(this.dicItem[menu][i].item.code_name);
				if (string.IsNullOrEmpty(str_name))
					continue;
				// Matching is a case-sensitive substring test on the localized name; items with no
				// text are skipped.
				if (!str_name.Contains(this.item_search))
					continue;

				itemlist.Add(this.dicItem[menu][i]);
			}
		}

		int cnt = itemlist.Count;
		int countCell = m_CUI.UIReuseCountCell("collect_grid");

		// Every item gets cell data, but cell objects are created only for the first countCell
		// rows and only if an object with that generated name is not already present.
		for (int i = 0; i < cnt; i++)
		{
			m_CUI.UIReuseGridAddItem("collect_grid", new CReuseCellData(i, itemlist[i]));

			if (i < countCell && m_CUI.GetUI(m_CUI.SbString("element_collect(Clone)", i, str_tail)) == null)
			{
				UIReuseScrollViewCell btn = m_CUI.UIReuseGridGetScrollViewCell("collect_grid", i);
				m_CUI.AddDynamicUI(btn, "collect_grid", m_CUI.SbString(i, str_tail));
				btn.SetIndex(i.ToString());
			}
		}

		m_CUI.UIReuseGridUpdateAllCellData("collect_grid");
	}

	/// <summary>
	/// Same filling pattern as InitScroll, over the sticker groups in the data control; the set
	/// filter is not applied here.
	/// </summary>
	void InitSticker()
	{
		m_CUI.UIReuseGridInitData("sticker_grid");
		m_CUI.UIReuseGridClearItem("sticker_grid", false);

		string str_tail = "_elm";
		string str_name = string.Empty;
		List<StickerGroup> itemlist = new List<StickerGroup>();
		if (string.IsNullOrEmpty(this.item_search))
		{
			// With no search the data control's own list is used directly, not a copy.
			itemlist = this.pDataControl.listStickerGroup;
		}
		else
		{
			// find > search return items search_name
			for (int i = 0; i < this.pDataControl.listStickerGroup.Count; i++)
			{
				str_name = this.pLangControl.GetText(this.pDataControl.listStickerGroup[i].code_name);
				if (string.IsNullOrEmpty(str_name))
					continue;
				if (!str_name.Contains(this.item_search))
					continue;

				itemlist.Add(this.pDataControl.listStickerGroup[i]);
			}
		}

		int cnt = itemlist.Count;
		int countCell = m_CUI.UIReuseCountCell("sticker_grid");

		for (int i = 0; i < cnt; i++)
		{
			m_CUI.UIReuseGridAddItem("sticker_grid", new CReuseCellData(i, itemlist[i]));

			if (i < countCell && m_CUI.GetUI(m_CUI.SbString("element_sticker(Clone)", i, str_tail)) == null)
			{
				UIReuseScrollViewCell btn = m_CUI.UIReuseGridGetScrollViewCell("sticker_grid", i);
				m_CUI.AddDynamicUI(btn, "sticker_grid", m_CUI.SbString(i, str_tail));
				btn.SetIndex(i.ToString());
			}
		}

		m_CUI.UIReuseGridUpdateAllCellData("sticker_grid");
	}

	/// <summary>
	/// Same filling pattern for profile icons, used again after an icon is chosen so the grid shows
	/// the new state.
	/// </summary>
	void InitProfile()
	{
		m_CUI.UIReuseGridInitData("profile_grid");
		m_CUI.UIReuseGridClearItem("profile_grid", false);

		string str_tail = "_elm";
		string str_name = string.Empty;
		List<Icon> itemlist = new List<Icon>();
		if (string.IsNullOrEmpty(this.item_search))
		{
			itemlist = this.pDataControl.listIcon;
		}
		else
		{
			// find > search return items search_name
			for (int i = 0; i < this.pDataControl.listIcon.Count; i++)
			{
				str_name = this.pLangControl.GetText(this.pDataControl.listIcon[i].code_name);
				if (string.IsNullOrEmpty(str_name))
					continue;
				if (!str_name.Contains(this.item_search))
					continue;

				itemlist.Add(this.pDataControl.listIcon[i]);
			}
		}

		int cnt = itemlist.Count;
		int countCell = m_CUI.UIReuseCountCell("profile_grid");

		for (int i = 0; i < cnt; i++)
		{
			m_CUI.UIReuseGridAddItem("profile_grid", new CReuseCellData(i, itemlist[i]));

			if (i < countCell && m_CUI.GetUI(m_CUI.SbString("element_collect_profile(Clone)", i, str_tail)) == null)
			{
				UIReuseScrollViewCell btn = m_CUI.UIReuseGridGetScrollViewCell("profile_grid", i);
				m_CUI.AddDynamicUI(btn, "profile_grid", m_CUI.SbString(i, str_tail));
				btn.SetIndex(i.ToString());
			}
		}

		m_CUI.UIReuseGridUpdateAllCellData("profile_grid");
	}

	/// <summary>
	/// Builds one category's list from the collect table, skipping numbers that are not in
	/// Table.Item, and records each entry's ownership.
	/// </summary>
	void UpdateData(e_collect menu)
	{
		List<int> collist = this.pDataControl.GetCollectList(menu);

		List<OrderItem> lstorder = new List<OrderItem>();
		CountItem ccount = new CountItem();

		for (int i = 0; i < collist.Count; i++)
		{
			if (!Table.Item.ContainsKey(collist[i]))
				continue;

			bool bhave = this.pUserControl.CheckInvenItem(collist[i]);
			OrderItem item = new OrderItem(bhave, Table.Item[collist[i]]);
			lstorder.Add(item);

			ccount.total++;
			this.item_total++;
			if (bhave)
			{
				ccount.have++;
				this.item_have++;
			}
		}

		// OrderBy followed by Reverse sorts from highest order to lowest, and equal orders come
		// out in the reverse of their table sequence.
		this.dicItem[menu] = lstorder.OrderBy(x => x.order).Reverse().ToList();
		// Add throws on a repeated key, so this relies on InitCollectData having cleared dicHave.
		this.dicHave.Add(menu, ccount);
	}

	/// <summary>
	/// Gives every other category button its disabled, greyed look, then switches the selected one
	/// to enabled.
	/// </summary>
	void UpdateSectionSelect(e_collect select)
	{
		byte num = 0;
		foreach (e_collect type in Enum.GetValues(typeof(e_collect)))
		{
			if (type == e_collect.none)
				continue;

			if (type == select)
				continue;
			else
				num = (byte)type;

			m_CUI.ActiveUI(this.m_CUI.SbString("part_enable_", num), false, true);
			m_CUI.ActiveUI(this.m_CUI.SbString("part_disable_", num), true, true);

			m_CUI.SetColor(this.m_CUI.SbString("bg_disable_", num), Color.gray);
			m_CUI.SetColor(this.m_CUI.SbString("img_disable_", num), Color.gray);
		}

		m_CUI.ActiveUI(this.m_CUI.SbString("part_enable_", (byte)select), true, true);
		m_CUI.ActiveUI(this.m_CUI.SbString("part_disable_", (byte)select), false, true);
	}

	/// <summary>
	/// Shows a layer object and sets its atlas and then its sprite.
	/// </summary>
	void EquipItem(string key, string sprite, UIAtlas atlas)
	{
		m_CUI.ActiveUI(key, true, true);
		m_CUI.EditUISpriteAtlas(key, atlas);
		m_CUI.EditUISprite(key, sprite);
	}

	/// <summary>
	/// Resets the preview character and hides the hair and face layers, then dresses only the given
	/// item. If the atlas fails to load it returns with those layers still hidden.
	/// </summary>
	void SetEquipItem(Item item)
	{
		pVisualControl.ResetCharacter(string.Empty);
		m_CUI.ActiveUI("layer_hair1", false, true);
		m_CUI.ActiveUI("layer_hair2", false, true);
		m_CUI.ActiveUI("layer_hair3", false, true);
		m_CUI.ActiveUI("layer_face", false, true);

		e_layer layer = (e_layer)item.classification;
		UIAtlas atlas = CAssetControl.LoadAtlas(item.atlas);
		if (atlas == null)
			return;

		if (layer == e_layer.layer_hair)
		{
			// Layer object names are the enum name plus an index, e.g. layer_hair with 1 gives
			// "layer_hair1", the same names hidden above.
			EquipItem(m_CUI.SbString(layer.ToString(), 1), item.sprite1, atlas);
			EquipItem(m_CUI.SbString(layer.ToString(), 2), item.sprite2, atlas);
			EquipItem(m_CUI.SbString(layer.ToString(), 3), item.sprite3, atlas);
		}
		else if (layer == e_layer.layer_top || layer == e_layer.layer_jacket || layer == e_layer.layer_bracelet)
		{
			EquipItem(m_CUI.SbString(layer.ToString(), 1), item.sprite1, atlas);
			EquipItem(m_CUI.SbString(layer.ToString(), 2), item.sprite2, atlas);
		}
		else
		{
			EquipItem(layer.ToString(), item.sprite1, atlas);
		}

		switch ((e_collect)item.category)
		{
			case e_collect.parts_top:
				m_CUI.SetLocalPosition("player_group", pos_top);
				break;
			case e_collect.parts_bottoms:
				m_CUI.SetLocalPosition("player_group", pos_bottom);
				break;
			case e_collect.parts_onepiece:
				m_CUI.SetLocalPosition("player_group", pos_onepiece);
				break;
			case e_collect.parts_outer:
				m_CUI.SetLocalPosition("player_group", pos_outer);
				break;
			case e_collect.parts_socks:
				m_CUI.SetLocalPosition("player_group", pos_socks);
				break;
			case e_collect.parts_shoes:
				m_CUI.SetLocalPosition("player_group", pos_shoes);
				break;
			// For accessories only hair, face and bracelet layers move the character; other
			// accessory layers keep the current position.
			case e_collect.parts_accessory:
				if (layer == e_layer.layer_hair_acc || layer == e_layer.layer_face_acc)
				{
					m_CUI.SetLocalPosition("player_group", pos_hair);
				}
				else if (layer == e_layer.layer_bracelet)
				{
					m_CUI.SetLocalPosition("player_group", pos_wrist);
				}
				break;
			default:
				m_CUI.SetLocalPosition("player_group", pos_hair);
				break;
		}
	}

	/// <summary>
	/// Shows the shared OK popup; both its button and its background close it.
	/// </summary>
	void PopupMessage(string message)
	{
		this.pVisualControl.AddPopupUI("global_prefabs/", "p_ok_base", EChildID.none, "Anchor");
		this.m_CUI.EditUILabelText("txt_ok_base", message);
		this.m_CUI.EditButtonTrigger("btn_ok_base_ok", this.m_CUI, "fn_ui_close", m_CUI.SbString("p_ok_base","(Clone)"));
		this.m_CUI.EditButtonTrigger("ok_base_bg", this.m_CUI, "fn_ui_close", m_CUI.SbString("p_ok_base","(Clone)"));
	}

	/// <summary>
	/// Stores the choice first, because ActiveScroll and later search or filter redraws read
	/// select_collect.
	/// </summary>
	void fn_select_menu(e_collect menu)
	{
		this.select_collect = menu;

		UpdateSectionSelect(menu);
		ActiveScroll(menu);
	}

	/// <summary>
	/// Asks for confirmation before changing the profile icon; OK calls fn_select_icon with the
	/// same number.
	/// </summary>
	void fn_collect_icon(int num)
	{
		if (!Table.Icon.ContainsKey(num))
			return;

		this.pVisualControl.AddPopupUI("prefabs/ui/", "popup_check_icon", EChildID.none, "Anchor");
		this.m_CUI.EditButtonTrigger("btn_no_base_no", this.m_CUI, "fn_ui_close", m_CUI.SbString("popup_check_icon","(Clone)"));
		this.m_CUI.EditButtonTrigger("no_base_bg", this.m_CUI, "fn_ui_close", m_CUI.SbString("popup_check_icon","(Clone)"));
		this.m_CUI.EditButtonTrigger("btn_no_base_ok", this, "fn_select_icon", num);
	}

	/// <summary>
	/// Closes the confirmation, then applies the icon locally, updates the main UI profile, sends a
	/// user update, saves the account and redraws the profile grid.
	/// </summary>
	void fn_select_icon(int icon_index)
	{
		this.m_CUI.RemovePopupUI("popup_check_icon(Clone)", true);

		if (CSingletonMono<CMainUI>.Instance == null)
			return;

		CUserInfo info = this.pUserControl.GetUserInfo();
		if (info == null)
			return;

		info.IconIndex = icon_index;
		CSingletonMono<CMainUI>.Instance.ProfileUpdate();

		CSingletonMono<CNetwork>.Instance.RequestUserUpdate();
		CSingleton<CFileControl>.Instance.SaveAccount();

		this.InitProfile();
	}

	/// <summary>
	/// Opens the buy popup for an item, fills its details and shows it on the preview character.
	/// </summary>
	void fn_collect_view(int num)
	{
		if (!Table.Item.ContainsKey(num))
			return;

		this.item_select = num;

		Item item = Table.Item[num];

		this.pVisualControl.AddPopupUI("prefabs/collect/", "popup_buy_item", EChildID.none, "Anchor");
		this.m_CUI.EditButtonTrigger("btn_buy_cancel", this.m_CUI, "fn_ui_close", m_CUI.SbString("popup_buy_item","(Clone)"));
		this.m_CUI.EditButtonTrigger("buy_item_back", this.m_CUI, "fn_ui_close", m_CUI.SbString("popup_buy_item","(Clone)"));

		CollectView(item);
		SetEquipItem(item);
	}

	void CollectView(Item item)
	{
		// The rarity's English text with spaces removed and lowercased becomes the suffix of the
		// background sprite names below.
		int collect_rare = this.pDataControl.GetCollectRare(item.rare);
		string str_rare = this.pLangControl.GetText(collect_rare, E_LANG.LANG_ENG);
		str_rare = str_rare.Replace(" ", string.Empty);

		this.m_CUI.EditUILabelText("txt_buyinfo_name", item.code_name);
		this.m_CUI.EditUILabelText("txt_buyinfo_no", item.numbering);
		this.m_CUI.EditUILabelText("txt_buyinfo_type", m_CUI.SbString(this.pLangControl.GetText(10188), " ", this.pLangControl.GetText(this.pDataControl.GetCollectType(item.category))));
		this.m_CUI.EditUILabelText("txt_buyinfo_rarity", m_CUI.SbString(this.pLangControl.GetText(10193), " ", this.pLangControl.GetText(collect_rare)));
		this.m_CUI.EditUILabelText("txt_buyinfo_source", 10221);

		m_CUI.ActiveUI("btn_one_item", false);
		m_CUI.ActiveUI("buyinfo_source", false);

		// An item can belong to a colour group and to a set. When both apply, the colour group's
		// label is written last to txt_buyinfo_set and replaces the set label.
		bool bColor = this.pDataControl.CheckItemGroup(item.Num);
		bool bSet = this.pDataControl.CheckItemSet(item.sets);
		List<ItemGroup> group = null;
		if (bColor)
		{
			group = this.pDataControl.GetItemGroup(item.Num);
			if (group == null)
				bColor = false;

			if (group.Count == 0)
				bColor = false;
		}

		this.m_CUI.ActiveUI("group_color", bColor);
		this.m_CUI.ActiveUI("buyinfo_set", bSet);

		if (bSet)
		{
			ItemSets set = Table.ItemSets[item.sets];
			this.m_CUI.EditUILabelText("txt_buyinfo_set", m_CUI.SbString(this.pLangControl.GetText(10194), " ", this.pLangControl.GetText(set.code_name)));
		}

		if (bColor)
		{
			this.m_CUI.EditUILabelText("txt_buyinfo_set", m_CUI.SbString(this.pLangControl.GetText(10194), " ", this.pLangControl.GetText(group[0].code_group)));
		}

		this.m_CUI.EditUISprite("buy_info_bg", m_CUI.SbString("collections_details_", str_rare.ToLower()));
		this.m_CUI.EditUISprite("bg_player_detail", m_CUI.SbString("collections_display_", str_rare.ToLower()));

		int buyprice = 0;
		int buycount = 0;
		List<int> buylist = new List<int>();
		if (bColor)
		{
			// Up to six colour buttons are shown and extra slots are hidden. Each unowned colour
			// that exists in Table.Item shows its price and goes into the bundle list and total.
			for (int i = 0; i < 6; i++)
			{
				int key = i + 1;
				if (group.Count > i)
				{
					m_CUI.ActiveUI(m_CUI.SbString("btn_color", key), true);
					m_CUI.EditButtonTrigger(m_CUI.SbString("btn_color", key), this, "fn_select_buyinfo", group[i]);
					m_CUI.EditUISprite(m_CUI.SbString("btn_img_color", key), group[i].sprite);
					m_CUI.ActiveUI(m_CUI.SbString("btn_select_color", key), (item.Num == group[i].sub_index));

					bool bhave = this.pUserControl.CheckInvenItem(group[i].sub_index);
					this.m_CUI.ActiveUI(this.m_CUI.SbString("group_color_price", key), !bhave);

					if (!bhave)
					{
						if (!Table.Item.ContainsKey(group[i].sub_index))
							continue;

						Item colitem = Table.Item[group[i].sub_index];
						this.m_CUI.EditUILabelText(this.m_CUI.SbString("txt_color_price", key), colitem.price.ToString());
						buylist.Add(colitem.Num);
						buyprice += colitem.price;
						buycount++;
					}
				}
				else
				{
					m_CUI.ActiveUI(m_CUI.SbString("btn_color", key), false);
				}
			}
		}
		else
		{
			// Without a colour group the bundle is just this item, if it is not owned.
			bool bhave = this.pUserControl.CheckInvenItem(item.Num);
			if (!bhave)
			{
				buylist.Add(item.Num);
				buyprice = item.price;
				buycount = 1;
			}
		}

		if (buyprice > 0)
		{
			m_CUI.ActiveUI("group_all_price", true);

			int sale = 0;
			// Bundles of two or more get 70% of the summed price, rounded down. Example: unowned
			// colours of 100 and 150 give 250, which becomes 175. A single item keeps its full
			// price.
			if (buycount > 1)
			{
				sale = Mathf.FloorToInt(buyprice * .7f);
			}
			else
			{
				sale = buyprice;
			}

			this.m_CUI.EditUILabelText("txt_all_price", CDefine.InsertComma(sale));
			// The bundle button carries the list and the discounted price to fn_select_buygroup.
			this.m_CUI.EditButtonTrigger("btn_all_item", this, "fn_select_buygroup", item.code_name, buylist, sale);
		}
		else
		{
			this.m_CUI.ActiveUI("group_all_price", false);
		}
	}

	/// <summary>
	/// Ignores empty bundles and prices of zero or less, otherwise opens the purchase confirmation.
	/// </summary>
	void fn_select_buygroup(int itemcode, List<int> list, int price)
	{
		if (list.Count == 0)
			return;
		if (price <= 0)
			return;

		this.fn_check_buy(m_CUI.SbString(this.pLangControl.GetText(itemcode), " ", this.pLangControl.GetText(10220)), m_CUI.SbString(CDefine.InsertComma(price), " C?"), list, price);
	}

	/// <summary>
	/// Marks the chosen colour among its group's buttons and previews it. When it is unowned it
	/// shows a single-item buy button at full price.
	/// </summary>
	void fn_select_buyinfo(ItemGroup group)
	{
		if (!Table.Item.ContainsKey(group.sub_index))
			return;

		List<ItemGroup> list = this.pDataControl.GetItemGroup(group.item_index);
		for (int i=0; i<list.Count; i++)
		{
			m_CUI.ActiveUI(m_CUI.SbString("btn_select_color", i+1), (list[i].sub_index == group.sub_index));
		}

		Item item = Table.Item[group.sub_index];
		SetEquipItem(item);

		bool bhave = this.pUserControl.CheckInvenItem(item.Num);
		if (!bhave)
		{
			m_CUI.ActiveUI("btn_one_item", true);
			this.m_CUI.EditButtonTrigger("btn_one_item", this, "fn_check_buy",  this.pLangControl.GetText(item.code_name), m_CUI.SbString("for ", CDefine.InsertComma(item.price), " C?"), new List<int>() { item.Num }, item.price);
			m_CUI.EditUILabelText("txt_one_price", CDefine.InsertComma(item.price));
		}
	}

	/// <summary>
	/// Confirmation popup; OK goes on to fn_buy_process with the same item list and total.
	/// </summary>
	void fn_check_buy(string title, string price, List<int> list, int total)
	{
		this.pVisualControl.AddPopupUI("prefabs/ui/", "popup_buy_check", EChildID.none, "Anchor");
		this.m_CUI.EditUILabelText("txt_no_item", title);
		this.m_CUI.EditUILabelText("txt_no_price", price);
		this.m_CUI.EditButtonTrigger("btn_no_base_ok", this, "fn_buy_process", list, total);
		this.m_CUI.EditButtonTrigger("btn_no_base_no", this.m_CUI, "fn_ui_close", m_CUI.SbString("popup_buy_check","(Clone)"));
	}

	void fn_buy_process(List<int> list, int total)
	{
		this.m_CUI.RemovePopupUI("popup_buy_check(Clone)", true);

		// The total is checked against the powder balance and not gold; if it is short, a message
		// is shown and no request is sent.
		if (this.pUserControl.GetPowder() < total)
		{
			PopupMessage(this.pLangControl.GetText(10148));
			return;
		}

		CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(m_CUI);

		// The response handler is assigned before buyProcess is called, replacing any earlier
		// handler, so the reply reaches this purchase's closure.
		CSingletonMono<CNetwork>.Instance.onResponseBuyProcess = (int result, RemoteClass.UserAssets asset, List<RemoteClass.UserItem> items) => {

			CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(this.m_CUI);

			// Any result other than 1 is treated as failure. The item numbers and result are sent
			// as a bug report, and the code is shown to the player.
			if(result != 1)
			{
				string data = String.Join(",", list.Select(x => x.ToString()).ToArray());
				string reason = this.m_CUI.SbString("event : request_buy_item,", "item : ", data, ", result : ", result);
				CSingletonMono<CNetwork>.Instance.RequestBugReport(pUserControl.UserID, 0, reason);

				PopupMessage(this.m_CUI.SbString(this.pLangControl.GetText(10149)," : ", result));
				return;
			}

			this.pUserControl.UpdateAsset(asset);

			// update user inven
			for (int i = 0; i < items.Count; i++)
			{
				this.pUserControl.AddInvenItem(items[i].itemindex, items[i].itemmenu, items[i].itempart);
			}

			// refresh collect list
			this.InitCollectData();

			string itemName = string.Empty;
			if (Table.Item.ContainsKey(this.item_select))
			{
				this.CollectView(Table.Item[this.item_select]);
				itemName = this.pLangControl.GetText(Table.Item[this.item_select].code_name);
			}

			string message = this.pLangControl.GetText(10150);
			// Fills the "#[itemname]" placeholder with the viewed item's name, or with an empty
			// string when item_select is not a known item.
			message = message.Replace("#[itemname]", itemName);

			PopupMessage(message);
			m_CUI.EditUILabelText("txt_collect_gold", CDefine.InsertComma(this.pUserControl.GetGold()));
			m_CUI.EditUILabelText("txt_collect_dust", CDefine.InsertComma(this.pUserControl.GetPowder()));
			CSingletonMono<CMainUI>.Instance.ProfileUpdate();

			CSingleton<CFileControl>.Instance.SaveAccount();
		};
		CSingletonMono<CNetwork>.Instance.buyProcess(list);
	}

	/// <summary>
	/// Opens the set filter popup and lists every item set in "filter_item_grid". Cell objects are
	/// made for at most the first seven rows.
	/// </summary>
	void fn_open_filter()
	{
		this.pVisualControl.AddPopupUI("prefabs/ui/", "popup_filter_collect", EChildID.none, "Anchor");

		this.m_CUI.EditButtonTrigger("btn_close_filter", this.m_CUI, "fn_ui_close", m_CUI.SbString("popup_filter_collect","(Clone)"));
		this.m_CUI.EditButtonTrigger("filter_collect_back", this.m_CUI, "fn_ui_close", m_CUI.SbString("popup_filter_collect","(Clone)"));

		m_CUI.UIReuseGridInitData("filter_item_grid");
		m_CUI.UIReuseGridClearItem("filter_item_grid", false);

		string str_tail = "_elm";
		List<ItemSets> itemlist = pDataControl.listItemSet;

		int cnt = itemlist.Count;

		for (int i = 0; i < cnt; i++)
		{
			m_CUI.UIReuseGridAddItem("filter_item_grid", new CReuseCellData(i, itemlist[i]));

			if (i < 7 && m_CUI.GetUI(m_CUI.SbString("element_filter_item(Clone)", i, str_tail)) == null)
			{
				UIReuseScrollViewCell btn = m_CUI.UIReuseGridGetScrollViewCell("filter_item_grid", i);
				m_CUI.AddDynamicUI(btn, "filter_item_grid", m_CUI.SbString(i, str_tail));
				btn.SetIndex(i.ToString());
			}
		}

		m_CUI.UIReuseGridUpdateAllCellData("filter_item_grid");
	}

	void fn_close_collect()
	{
		// Turns "main_effect" back on before removing the collection popup.
		m_CUI.ActiveUI("main_effect", true, true);

		m_CUI.RemovePopupUI("child_collection(Clone)", true);
	}

	void fn_option()
	{
		this.m_CUI.AddChildUI(EChildID.option);
	}

	/// <summary>
	/// Drops both the search text and the set filter and redraws the current category.
	/// </summary>
	void fn_show_all()
	{
		ResetSearch();
		item_set = 0;
		ActiveScroll(select_collect);
	}

	/// <summary>
	/// Applies a set filter and clears any search. Sticker and profile grids ignore sets, so from
	/// those the view switches to hair.
	/// </summary>
	void fn_select_filter(ItemSets itemset)
	{
		ResetSearch();
		this.item_set = itemset.Num;
		this.m_CUI.RemovePopupUI("popup_filter_collect(Clone)", true);

		if (select_collect == e_collect.parts_sticker || select_collect == e_collect.parts_profile)
			select_collect = e_collect.parts_hair;

		ActiveScroll(select_collect);
	}

	/// <summary>
	/// An empty or blank search returns without redrawing, so the grid keeps its previous results.
	/// </summary>
	void fn_search()
	{
		if (uiinput == null)
			return;

		this.item_search = uiinput.value.Trim();
		if (string.IsNullOrEmpty(this.item_search))
			return;

		this.ActiveScroll(select_collect);
	}

	/// <summary>
	/// Clears the box and item_search together, so later grid builds apply no name filter.
	/// </summary>
	void ResetSearch()
	{
		if (uiinput == null)
			return;

		uiinput.defaultText = string.Empty;
		uiinput.value = string.Empty;
		item_search = string.Empty;
	}
}
