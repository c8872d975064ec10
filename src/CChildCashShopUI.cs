using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// 캐시샵. Lists the cash items in a reuse grid; buying one asks the server for a key, pays the
/// store with that key, then has the server grant the assets.
/// </summary>
public class CChildCashShopUI : CChildUI, IStoreListener
{
	private CVisualControl pVisualControl;
	private CUserControl pUserControl;
	private CDataControl pDataControl;
	private CLanguageControl pLangControl;
	private CTrackingControl pTrackControl;

	// 스토어
	private IStoreController m_pStoreController = null;
	// 서버에서 받은 결제키
	private string m_strKey = string.Empty;

	public override bool Escape()
	{
		return false;
	}

	void OnDestroy()
	{
	}

	void Awake()
	{
	}

	void Start()
	{
		pVisualControl = (CVisualControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_VISUAL_CONTROL);
		pUserControl = (CUserControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_START_INIT);
		pDataControl = (CDataControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_DATA_CONTROL);
		pLangControl = (CLanguageControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_LANG_CONTROL);
		pTrackControl = (CTrackingControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_TRACK_CONTROL);

		//캐시샵 UI
		if (m_CUI.GetUI("child_cashshop(Clone)") == null)
			pVisualControl.AddPopupUI("prefabs/ui/", "child_cashshop", EChildID.cashshop, "Anchor");
		else
			m_CUI.SetPopupChildID("child_cashshop(Clone)", EChildID.cashshop);

		m_CUI.EditButtonTrigger("cashshop_back", m_CUI, "fn_ui_close", "child_cashshop(Clone)");
		m_CUI.EditButtonTrigger("btn_cashshop_close", m_CUI, "fn_ui_close", "child_cashshop(Clone)");

		// 스토어 상품 등록
		ConfigurationBuilder builder = new ConfigurationBuilder();
		for (int i = 0; i < pDataControl.listCash.Count; i++)
			builder.AddProduct(pDataControl.listCash[i].code_google, ProductType.Consumable);
		UnityPurchasing.Initialize(this, builder);

		ResetScrollItem();
	}

	/// <summary>
	/// Same reuse-grid pattern as the collection: every cash item becomes cell data, cells are made
	/// only for the grid's own cell count.
	/// </summary>
	private void ResetScrollItem()
	{
		m_CUI.UIReuseGridInitData("cash_item_grid");
		m_CUI.UIReuseGridClearItem("cash_item_grid");

		string strElm = "_elm";
		List<Cash> list = pDataControl.listCash;
		int countCell = m_CUI.UIReuseCountCell("cash_item_grid");
		for (int i = 0; i < list.Count; i++)
		{
			m_CUI.UIReuseGridAddItem("cash_item_grid", new CReuseCellData(i, list[i]));

			if (i < countCell && m_CUI.GetUI(m_CUI.SbString("element_cashitem(Clone)", i, strElm)) == null)
			{
				UIReuseScrollViewCell cell = m_CUI.UIReuseGridGetScrollViewCell("cash_item_grid", i);
				m_CUI.AddDynamicUI(cell, "cash_item_grid", m_CUI.SbString(i, strElm));
				cell.SetIndex(i.ToString());
			}
		}
		m_CUI.UIReuseGridUpdateAllCellData("cash_item_grid");
	}

	private void PopupMessage(string message)
	{
		CSingleton<CGlobalUI>.Instance.NGUIPopupCloseLoading(m_CUI);

		pVisualControl.AddPopupUI("global_prefabs/", "p_ok_base", EChildID.none, "Anchor");
		m_CUI.EditUILabelText("txt_ok_base", message);
		m_CUI.EditButtonTrigger("btn_ok_base_ok", m_CUI, "fn_ui_close", "p_ok_base(Clone)");
		m_CUI.EditButtonTrigger("ok_base_bg", m_CUI, "fn_ui_close", "p_ok_base(Clone)");
	}

	/// <summary>
	/// ECashItem 선택: 결제키 요청 -> 스토어 결제 -> 결제 처리(ProcessPurchase)
	/// </summary>
	public void fn_SelectItem(Cash data)
	{
		if (!CSingletonMono<CNetwork>.Instance.network_status())
			return;

		CSingleton<CGlobalUI>.Instance.NGUIPopupSetLoading(m_CUI);

		CSingletonMono<CNetwork>.Instance.onResponseCashKey = (int result, int index, string key) =>
		{
			if (result != 1 || m_pStoreController == null)
			{
				string strErr = m_CUI.SbString("event : request_cash_key,", "index : ", index, ", result : ", result);
				CSingletonMono<CNetwork>.Instance.RequestBugReport(pUserControl.UserID, 0, strErr);
				PopupMessage(pLangControl.GetText(10151));
				return;
			}

			// 결제키를 스토어 결제에 실어 보낸다.
			m_strKey = key;
			m_pStoreController.InitiatePurchase(data.code_google, key);
		};
		CSingletonMono<CNetwork>.Instance.cashMakeKey(data.Num);
	}

	public void OnInitialized(IStoreController controller)
	{
		m_pStoreController = controller;
	}

	/// <summary>
	/// 결제 완료: the server checks the key and grants the assets.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(Product product)
	{
		if (!pDataControl.CheckCashItem(product.id))
			return PurchaseProcessingResult.Complete;

		Cash cash = pDataControl.FindCashItem(product.id);

		CSingletonMono<CNetwork>.Instance.onResponseCashProcess = (int result, int index, RemoteClass.UserAssets assets) =>
		{
			if (result != 1)
			{
				string strErr = m_CUI.SbString("event : request_cash_process,", "index : ", index, ", key : ", m_strKey, ", result : ", result);
				CSingletonMono<CNetwork>.Instance.RequestBugReport(pUserControl.UserID, 0, strErr);
				PopupMessage(pLangControl.GetText(10151));
				return;
			}

			pUserControl.UpdateAsset(assets);
			CSingleton<CFileControl>.Instance.SaveAccount();
			pTrackControl.track_payment(cash.code_google, cash.price);

			if (CSingletonMono<CMainUI>.Instance != null)
				CSingletonMono<CMainUI>.Instance.ProfileUpdate();

			// 구매 완료
			PopupMessage(pLangControl.GetText(10142));
		};
		CSingletonMono<CNetwork>.Instance.cashProcess(cash.Num, m_strKey);

		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// 결제 안됨: nothing is granted.
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		PopupMessage(pLangControl.GetText(10141));
	}
}
