/*
 * Fills one cash-shop scroll cell with the item name and a price label, and wires a click trigger
 * that passes the Cash record to the cash shop UI's fn_SelectItem. Element names are built from a
 * prefix, the cell index and "_elm", so each cell edits only its own copies.
 */
using UnityEngine;

public class ECashItem : UIReuseScrollViewCell
{
	public override void UpdateData(IReuseCellData CellData)
	{
		CReuseCellData pData = CellData as CReuseCellData;
		if (pData == null)
		{
			return;
		}

		// The cell draws through the user control's current UI; without one, nothing is updated.
		CUserControl pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
		if (pUserControl == null || pUserControl.pUI == null)
		{
			return;
		}

		CUI pUI = pUserControl.pUI;
		CLanguageControl pLangControl = (CLanguageControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_LANG_CONTROL);

		Cash data = (Cash)pData.data;

		pUI.EditUILabelText(pUI.SbString("txt_cash_name", GetIndex(), "_elm"), data.code_name);
		// pricetype 0 appends the localized currency text to the price, and any other value
		// appends a fixed suffix.
		if(data.pricetype == 0)
        {
			pUI.EditUILabelText(pUI.SbString("txt_cash_price", GetIndex(), "_elm"), pUI.SbString(CDefine.InsertComma(data.price), " ", pLangControl.GetText(10200)));
        }
		else
        {
			pUI.EditUILabelText(pUI.SbString("txt_cash_price", GetIndex(), "_elm"), pUI.SbString(CDefine.InsertComma(data.price), " 원"));
		}
		pUI.EditButtonTrigger(pUI.SbString("element_cashitem(Clone)", GetIndex(), "_elm"), CSingletonMono<CChildCashShopUI>.Instance, "fn_SelectItem", data);
	}

	/// <summary>
	/// Only type-checks the data; multi-column refresh changes nothing.
	/// </summary>
	public override void UpdateMultiColumn(IReuseCellData CellData)
	{
		CReuseCellData pData = CellData as CReuseCellData;
		if (pData == null)
		{
			return;
		}

	}

}
