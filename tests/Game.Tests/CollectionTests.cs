/*
 * Each test plays a script of host actions through CGameRun: the shared path to Main
 * (ProfileTests.s_arrToMain), then the collection actions. It then checks three things: the game's
 * printed output, the server's output and the saved account file. Step cuts the printed output
 * down to what one action printed, so a label can be tied to the tap that produced it. The price
 * checks follow one colour group: its first colour at full price, the rest at 70%.
 */
using System.IO;
using System.Linq;
using Xunit;

// Job 6 (issue 11): the collection on Main.
public class CollectionTests
{
	// Categories, search (an empty one is ignored), the set filter, one colour bought at its price and
	// the rest of the group at 70%, too little powder refused with no request, an icon chosen.
	[Fact]
	public void CollectionFiltersBuysWithPowderRefusesTooLittleAndSetsTheIcon()
	{
		using (CGameRun run = new CGameRun())
		{
			string strOut = run.Play(ProfileTests.s_arrToMain.Concat(new string[] { "call fn_collection", "tap btn_part_2",
				"type input_search Striped", "type input_search", "tap btn_show_all", "tap btn_filter", "tap element_filter_item(Clone)0_elm",
				"tap btn_show_all", "tap element_collect(Clone)1_elm", "tap btn_color2", "tap btn_one_item", "tap btn_no_base_ok",
				"tap btn_ok_base_ok", "tap btn_all_item", "tap btn_no_base_ok", "tap btn_ok_base_ok", "tap btn_buy_cancel",
				"tap btn_part_4", "tap element_collect(Clone)1_elm", "tap btn_all_item", "tap btn_no_base_ok", "tap btn_ok_base_ok",
				"tap btn_buy_cancel", "tap btn_part_10", "tap element_collect_profile(Clone)1_elm", "tap btn_no_base_ok" }).ToArray());
			// Drops everything printed before the collection opens, so labels from the way to Main
			// cannot satisfy the checks below.
			strOut = strOut.Substring(strOut.IndexOf("> call fn_collection"));

			Assert.Contains("label txt_item_title1_elm: Striped Tee Red", Step(strOut, "> tap btn_part_2"));
			Assert.Contains("hidden element_collect(Clone)1_elm", Step(strOut, "> type input_search Striped"));
			// The empty search is directly followed by the next action line, which shows that the
			// empty search printed nothing.
			Assert.Contains("> type input_search\n> tap btn_show_all", strOut.Replace("\r", ""));
			Assert.Contains("shown element_collect(Clone)1_elm", Step(strOut, "> tap btn_show_all"));
			Assert.Contains("label filter_item_name0_elm: Summer Set", strOut);
			Assert.Contains("hidden element_collect(Clone)1_elm", Step(strOut, "> tap element_filter_item(Clone)0_elm"));

			// 315 is three colours at 105 each (70% of 150). After one is bought at 150, the other
			// two cost 2 × 105 = 210.
			Assert.Contains("label txt_all_price: 315", strOut);
			Assert.Contains("label txt_no_price: for 150 C?", strOut);
			Assert.Contains("buy 811 for 150 powder -> 1 items", run.strServerOutput);
			// Powder goes from 850 to 850 − 210 = 640 after the second buy.
			Assert.Contains("label txt_collect_dust: 850", strOut);
			Assert.Contains("label txt_no_price: 210 C?", strOut);
			Assert.Contains("buy 802,812 for 210 powder -> 2 items", run.strServerOutput);
			Assert.Contains("label txt_collect_dust: 640", strOut);

			// 1,000 is more than the 640 left, so the buy is refused on the client and no request
			// for 902 reaches the server.
			Assert.Contains("label txt_no_price: 1,000 C?", strOut);
			Assert.Contains("label txt_ok_base: Not enough powder.", strOut);
			Assert.DoesNotContain("buy 902", run.strServerOutput);

			Assert.Contains("user update Tester icon 102", run.strServerOutput);
			Assert.Contains("shown select_profile1_elm", strOut);
			// The account file keeps the powder left, the chosen icon and the three bought items
			// (811 alone, then 802 and 812 together).
			string strAccount = File.ReadAllText(run.strDataPath + "account.xml");
			Assert.Contains("powder=\"640\"", strAccount);
			Assert.Contains("icon=\"102\"", strAccount);
			foreach (string strItem in new string[] { "811", "802", "812" })
				Assert.Contains("<inven index=\"" + strItem + "\"", strAccount);
			Assert.DoesNotContain("exception:", strOut);
		}
	}

	// A colour group's cell marks the colours owned: the red bought first, then the blue, not the green.
	[Fact]
	public void CollectionMarksTheOwnedColoursOfAGroup()
	{
		using (CGameRun run = new CGameRun())
		{
			string strOut = run.Play(ProfileTests.s_arrToMain.Concat(new string[] { "call fn_collection", "tap btn_part_2",
				"tap element_collect(Clone)1_elm", "tap btn_color1", "tap btn_one_item", "tap btn_no_base_ok", "tap btn_ok_base_ok",
				"tap btn_color2", "tap btn_one_item", "tap btn_no_base_ok" }).ToArray());
			// Keeps only the output from the last confirm, the blue buy, on which the owned marks
			// are checked.
			strOut = strOut.Substring(strOut.LastIndexOf("> tap btn_no_base_ok"));

			Assert.Contains("buy 811 for 150 powder", run.strServerOutput);
			Assert.Contains("hidden chk_item_have30_elm", strOut);
			Assert.DoesNotContain("hidden chk_item_have10_elm", strOut);
			Assert.DoesNotContain("hidden chk_item_have20_elm", strOut);
		}
	}

	// What a host action printed: from its line to the next action.
	public static string Step(string strOut, string strAction)
	{
		// The trailing "\n" matches the whole action line, so "type input_search" does not match
		// "type input_search Striped". The next action is found by the "\n> " prefix that starts
		// every action line; the last action runs to the end.
		int iFrom = strOut.IndexOf(strAction + "\n");
		int iTo = strOut.IndexOf("\n> ", iFrom + strAction.Length);
		return strOut.Substring(iFrom, (iTo < 0 ? strOut.Length : iTo) - iFrom);
	}
}
