/*
 * Fills one collection scroll cell for an OrderItem: title, category, a rarity-based background,
 * an icon from the item's atlas, and a click trigger that passes orderItem.index to the collection
 * UI's fn_collect_view. Items with order 1 show a row of up to six colour buttons, each marked
 * when owned. All other items show a unit price and, for grouped items, a set price.
 */
using System.Collections.Generic;

using UnityEngine;

public class ECollectItem : UIReuseScrollViewCell {

    public override void UpdateData(IReuseCellData CellData)
    {
        CReuseCellData pData = CellData as CReuseCellData;
        if (pData == null)
        {
            return;
        }

		if(pData.data == null)
        {
			return;
        }

		OrderItem orderItem = (OrderItem)pData.data;

		CUserControl pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
		if (pUserControl == null || pUserControl.pUI == null)
		{
			return;
		}

		CUI pUI = pUserControl.pUI;

		CDataControl dataControl = (CDataControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_DATA_CONTROL);
        CLanguageControl langControl = (CLanguageControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_LANG_CONTROL);

		// Without the atlas the cell is left unchanged, including the button trigger.
		UIAtlas atlas = CAssetControl.LoadAtlas(orderItem.item.icon_atlas);
        if (atlas == null)
            return;

		pUI.EditUILabelText(pUI.SbString("txt_item_title", GetIndex(), "_elm"), orderItem.item.code_name);
		pUI.EditUILabelText(pUI.SbString("txt_label_type", GetIndex(), "_elm"), dataControl.GetCollectType(orderItem.item.category));

		//컬렉션 종류 추가 2023/06/06
		int langRare = dataControl.GetCollectRare(orderItem.item.rare);
        string strRare = langControl.GetText(langRare, E_LANG.LANG_ENG);

		//공백 제거
		strRare = strRare.Replace(" ", string.Empty);

		//소문자로 보낸다
		pUI.EditUISprite(pUI.SbString("collect_item_bg", GetIndex(), "_elm"), pUI.SbString("collections_item_", strRare.ToLower()));


		pUI.EditUISpriteAtlas(pUI.SbString("item_icon_img", GetIndex(), "_elm"), atlas);
		pUI.EditUISprite(pUI.SbString("item_icon_img", GetIndex(), "_elm"), orderItem.item.icon);

		// Group display is used only when the item is marked as grouped and a list is actually
		// returned.
		bool checkGroup = dataControl.CheckItemGroup(orderItem.item.Num);
		List<ItemGroup> groupList = null;
		if (checkGroup)
		{
			groupList = dataControl.GetItemGroup(orderItem.item.Num);
			if (groupList == null)
			{
				checkGroup = false;
			}
		}

		//색상에서 나온 아이템
		if (orderItem.order == 1)
		{
			pUI.ActiveUI(pUI.SbString("group_item_price", GetIndex(), "_elm"), false);
			if (checkGroup)
			{
				pUI.ActiveUI(pUI.SbString("group_item_color", GetIndex(), "_elm"), true);
				// Buttons are numbered from 1, so button i uses groupList[i-1]. A group of 4 shows
				// buttons 1 to 4 and hides 5 and 6; colours past the sixth aren't shown.
				for (int i = 1; i <= 6; i++)
				{
					if (groupList.Count < i)
					{
						pUI.ActiveUI(pUI.SbString("btn_item_color",i, GetIndex(), "_elm"), false);
					}
					else
					{
						pUI.ActiveUI(pUI.SbString("btn_item_color", i, GetIndex(), "_elm"), true);
                        // The "have" marker is shown when the colour's item is in the inventory.
                        pUI.ActiveUI(pUI.SbString("chk_item_have", i, GetIndex(), "_elm"), pUserControl.CheckInvenItem(groupList[i-1].sub_index));
						pUI.EditUISprite(pUI.SbString("img_item_color", i, GetIndex(), "_elm"), groupList[i - 1].sprite);
					}
				}
			}
			else
			{
				pUI.ActiveUI(pUI.SbString("group_item_color", GetIndex(), "_elm"), false);
			}
		}
		else
		{
			pUI.ActiveUI(pUI.SbString("group_item_price", GetIndex(), "_elm"), true);
			pUI.ActiveUI(pUI.SbString("group_item_color", GetIndex(), "_elm"), false);

			pUI.EditUILabelText(pUI.SbString("txt_item_piece", GetIndex(), "_elm"), CDefine.InsertComma((int)orderItem.item.price));

			pUI.ActiveUI(pUI.SbString("group_item_set", GetIndex(), "_elm"), checkGroup);
			if (checkGroup)
			{
				//70% 로 계산
				//2023/06/03 색상 갯수 늘어남 -> 인벤 상점 갯수 확장, 컬렉션 부분 처리에 대해서는 아니었음
				//2023/06/05 6색상으로 통일되어 결과 변경 조정
				int total = Mathf.FloorToInt((float)groupList.Count * (float)orderItem.item.price * 0.7f);
				pUI.EditUILabelText(pUI.SbString("txt_item_set", GetIndex(), "_elm"), CDefine.InsertComma(total));
			}
		}

        //액션 등록
        pUI.EditButtonTrigger(pUI.SbString("element_collect(Clone)", GetIndex(), "_elm"), CSingletonMono<CChildCollectionUI>.Instance, "fn_collect_view", orderItem.index);
    }

    /// <summary>
    /// Only type-checks the data; nothing is refreshed.
    /// </summary>
    public override void UpdateMultiColumn(IReuseCellData CellData)
    {
        CReuseCellData pData = CellData as CReuseCellData;
        if (pData == null)
        {
            return;
        }
    }

    void SelectedItem(Item item)
    {
        CUserControl pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
        if (pUserControl == null || pUserControl.pUI == null)
        {
            return;
        }

        CUI pUI = pUserControl.pUI;
	}
}
