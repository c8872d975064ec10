using System.IO;
using System.Linq;
using Xunit;

// Job 12 (issue 13): the dress room (Coordi scene).
public class CoordiTests
{
	private static readonly string[] s_arrNewUser = CGameRun.NewUser("Dresser");

	// Items, skin set, overlap, stickers placed, dragged and thrown away, the style saved and loaded
	// back (an item still worn stays on, the thrown sticker returns), music kept, Escape to Main
	// at once (the toast panel does not take it).
	[Fact]
	public void DressRoomEquipsPlacesStickersAndSavesAndLoadsTheStyle()
	{
		using (CGameRun run = new CGameRun())
		{
			string[] arrCoordi = { "call fn_coordi",
				"tap btn_section_next", "tap element_coordiitem(Clone)1_elm",
				"tap btn_popup_menu", "tap btn_quick_10", "tap element_coordiitem(Clone)0_elm",
				"tap btn_popup_menu", "tap btn_quick_4", "tap element_coordiitem(Clone)0_elm",
				"tap btn_popup_menu", "tap btn_quick_6", "tap element_coordiitem(Clone)0_elm",
				"call fn_swap_mode sticker", "tap sticker_heart_red", "tap btn_sticker_next", "tap sticker_star_gold",
				"call UpdateItemDrag True", "call UpdateItemDrop", "call UpdateItemDrag False", "call EndDropSticker 201 201 30,-90",
				"call fn_save",
				"call UpdateItemDrag True", "call RemoveSticker 101", "call UpdateItemDrag False",
				"call fn_swap_mode coordi", "tap btn_popup_menu", "tap btn_quick_4", "tap element_coordiitem(Clone)0_elm",
				"call fn_load", "call fn_save", "call fn_soud_select 1", "key escape" };
			string strOut = run.Play(s_arrNewUser.Concat(arrCoordi).ToArray());
			strOut = strOut.Substring(strOut.IndexOf("> call fn_coordi"));

			Assert.Contains("label coordi_item_text1_elm: Tan Skin", strOut);
			Assert.Contains("sprite layer_skin_body: item_102_1", strOut);
			Assert.Contains("hidden layer_top1", Between(strOut, "> tap btn_quick_6", "> call fn_swap_mode sticker"));
			Assert.Contains("sprite sticker_empty(Clone): sticker_star_gold", strOut);
			Assert.Contains("label txt_toast0: Saved Style", strOut);
			string strLoad = Between(strOut, "> call fn_load", "> call fn_save");
			Assert.Contains("shown layer_dress", strLoad);
			Assert.Contains("label txt_toast1: Loaded Style", strLoad);
			Assert.DoesNotContain("hidden layer_hair_acc", strLoad);
			// The star already placed is placed once more under the sticker container, hidden in
			// coordi mode, not left loose beside a first copy.
			Assert.Contains("hidden sticker_empty_201", strLoad);
			Assert.Contains("scene: Main", strOut.Substring(strOut.LastIndexOf("> key escape")));
			Assert.DoesNotContain("exception:", strOut);

			// Saved again after the load: the loaded style, the thrown sticker back, the dragged one
			// where it was dropped.
			string strDress = File.ReadAllText(run.strDataPath + "dress_1.xml");
			foreach (string strIndex in new string[] { "1002", "102", "1401", "901" })
				Assert.Contains("<equip index=\"" + strIndex + "\" />", strDress);
			Assert.DoesNotContain("<equip index=\"801\" />", strDress);
			Assert.Contains("<sticker index=\"101\" x=\"-120\" y=\"200\" />", strDress);
			Assert.Contains("<sticker index=\"201\" x=\"30\" y=\"-90\" />", strDress);
			Assert.Contains("bgm_select=\"BGM_MagicCrayon\"", File.ReadAllText(run.strDataPath + "account.xml"));
		}
	}

	// Putting on an item with a linked trigger (902 -> 1202) puts the linked item on too.
	[Fact]
	public void LinkedTriggerItemIsPutOn()
	{
		using (CGameRun run = new CGameRun())
		{
			string strOut = run.Play(s_arrNewUser.Concat(new string[] { "call fn_collection", "tap btn_part_4",
				"tap element_collect(Clone)1_elm", "tap btn_all_item", "tap btn_no_base_ok", "tap btn_buy_cancel",
				"tap btn_collection_close", "call fn_coordi", "tap btn_popup_menu", "tap btn_quick_6",
				"tap element_coordiitem(Clone)1_elm" }).ToArray());

			string strEquip = strOut.Substring(strOut.LastIndexOf("> tap element_coordiitem(Clone)1_elm"));
			Assert.Contains("sprite layer_dress: item_902_1", strEquip);
			Assert.Contains("sprite layer_bracelet1: item_1202_1", strEquip);
			Assert.DoesNotContain("exception:", strOut);
		}
	}

	private static string Between(string str, string strFrom, string strTo)
	{
		int iFrom = str.IndexOf(strFrom);
		int iTo = str.IndexOf(strTo, iFrom + strFrom.Length);
		return str.Substring(iFrom, (iTo < 0 ? str.Length : iTo) - iFrom);
	}
}
