/*
 * Fills one profile-icon cell: title, sprite, price, a buy group shown only when the icon isn't
 * owned, a selection marker for the user's current icon, and a click trigger that passes the
 * icon's Num to the collection UI's fn_collect_icon. UpdateMultiColumn refreshes only the
 * selection marker, through SelectedItem.
 */
using UnityEngine;


public class ECollectProfile : UIReuseScrollViewCell {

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

		Icon icon = (Icon)pData.data;

		CUserControl pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
		if (pUserControl == null || pUserControl.pUI == null)
		{
			return;
		}

		CUI pUI = pUserControl.pUI;

		CUserInfo pUserInfo = pUserControl.GetUserInfo();
		if (pUserInfo == null)
		{
			return;
		}

		// Without the atlas, nothing in the cell is touched.
		UIAtlas atlas = CAssetControl.LoadAtlas(icon.atlas);
		if (atlas == null)
			return;

		pUI.EditUILabelText(pUI.SbString("txt_title", GetIndex(), "_elm"), icon.name);

		pUI.EditUISpriteAtlas(pUI.SbString("img_profile", GetIndex(), "_elm"), atlas);
		pUI.EditUISprite(pUI.SbString("img_profile", GetIndex(), "_elm"), icon.sprite);

		pUI.EditUILabelText(pUI.SbString("txt_priceicon", GetIndex(), "_elm"), CDefine.InsertComma((int)icon.price));

		bool haveInven = pUserControl.CheckInvenIcon(icon.Num);
		// The buy group is shown only when the icon isn't already in the inventory.
		pUI.ActiveUI(pUI.SbString("group_buyicon", GetIndex(), "_elm"), !haveInven);

		SelectedItem(icon);

		//액션 등록
		pUI.EditButtonTrigger(pUI.SbString("element_collect_profile(Clone)", GetIndex(), "_elm"), CSingletonMono<CChildCollectionUI>.Instance, "fn_collect_icon", icon.Num);
	}

	public override void UpdateMultiColumn(IReuseCellData CellData)
	{
		CReuseCellData pData = CellData as CReuseCellData;
		if (pData == null)
		{
			return;
		}
		if (pData.data == null)
		{
			return;
		}

		Icon icon = (Icon)pData.data;
		SelectedItem(icon);
	}

	/// <summary>
	/// Fetches the user control and user info again, so it works from both UpdateData and
	/// UpdateMultiColumn. The marker is on exactly when IconIndex equals the icon's Num.
	/// </summary>
	void SelectedItem(Icon coll)
	{
		CUserControl pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
		if (pUserControl == null || pUserControl.pUI == null)
		{
			return;
		}

		CUI pUI = pUserControl.pUI;

		CUserInfo pUserInfo = pUserControl.GetUserInfo();
		if (pUserInfo == null)
		{
			return;
		}

		pUI.ActiveUI(pUI.SbString("select_profile", GetIndex(), "_elm"), pUserInfo.IconIndex == coll.Num);
	}
}
