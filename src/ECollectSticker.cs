/*
 * Fills one sticker shop cell: a zero-padded number, the sticker sprite from its atlas, the price,
 * and a buy group shown only when the sticker isn't owned. Element names combine a prefix, the
 * cell index and "_elm".
 */
using UnityEngine;

public class ECollectSticker : UIReuseScrollViewCell {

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

		StickerGroup sticker = (StickerGroup)pData.data;

		CUserControl pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
		if (pUserControl == null || pUserControl.pUI == null)
		{
			return;
		}

		CUI pUI = pUserControl.pUI;

		// A missing atlas leaves the cell unchanged.
		UIAtlas atlas = CAssetControl.LoadAtlas(sticker.atlas_sticker);
		if (atlas == null)
			return;

		
		//...title 및 스프라이트 맵핑
		pUI.EditUILabelText(pUI.SbString("txt_num_sticker", GetIndex(), "_elm"), string.Format("No.{0:000}", sticker.Num));

		pUI.EditUISpriteAtlas(pUI.SbString("img_sticker", GetIndex(), "_elm"), atlas);
		pUI.EditUISprite(pUI.SbString("img_sticker", GetIndex(), "_elm"), sticker.sprite_sticker);

		pUI.EditUILabelText(pUI.SbString("txt_sticker_price", GetIndex(), "_elm"), CDefine.InsertComma((int)sticker.price));

		//...인벤 보유 구매 유무 표현 켜기꺼보
		bool haveInven = pUserControl.CheckInvenSticker(sticker.Num);
		pUI.ActiveUI(pUI.SbString("group_buysticker", GetIndex(), "_elm"), !haveInven);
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
	}
}
