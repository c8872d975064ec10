using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Job 7 (issue 11): the scratch cards on Main.
public class ScratchTests
{
	private static readonly string[] s_arrScratch = { "tap btn_no_base_ok", "call fn_result_scratch", "tap scratch_result_bg" };

	// Each ticket scratches the card shown (the second card asks for group 1); with none left the
	// card is refused. The ad button waits ten minutes from the start; a player whose last ad was
	// longer ago gets it, and a free scratch.
	[Fact]
	public void TicketsScratchTheShownCardUntilNoneLeftThenAnAdGivesAFreeOne()
	{
		using (CGameRun run = new CGameRun())
		{
			string strOut = run.Play(ProfileTests.s_arrToMain.Concat(new string[] { "call fn_scratch", "tap btn_ads", "tap btn_scratch_1" })
				.Concat(s_arrScratch).Concat(new string[] { "tap btn_scratch_1" }).Concat(s_arrScratch)
				.Concat(new string[] { "tap btn_next", "tap btn_scratch_2" }).Concat(s_arrScratch).Concat(new string[] { "tap btn_scratch_2" }).ToArray());
			strOut = strOut.Substring(strOut.IndexOf("> call fn_scratch"));

			Assert.Contains("no widget: btn_ads", strOut);
			Assert.Contains("label txt_no_base: Use 1 ticket to scratch this card?", strOut);
			Assert.Equal(2, Regex.Matches(run.strServerOutput, "\\] scratch group 0 -> rank").Count);
			Assert.Single(Regex.Matches(run.strServerOutput, "\\] scratch group 1 -> rank"));
			Assert.Contains("label txt_ticket: 2", strOut);
			Assert.Contains("label txt_ticket: 0", strOut);
			Assert.Equal(3, Regex.Matches(strOut, "sprite scratch_result_rank: place_").Count);
			Assert.Contains("label txt_ok_base: You have no scratch tickets.", strOut.Substring(strOut.LastIndexOf("> tap btn_scratch_2")));
			// The prizes shown are the server's: the first of each card with items.
			foreach (Match m in Regex.Matches(run.strServerOutput, "scratch group \\d -> rank \\d, items (\\d+)"))
				Assert.Contains("sprite img_item_icon1: icon_" + m.Groups[1].Value, strOut);

			string strAccount = run.strDataPath + "account.xml";
			File.WriteAllText(strAccount, Regex.Replace(File.ReadAllText(strAccount), "adsdate=\"[^\"]*\"",
				"adsdate=\"" + DateTime.Now.AddMinutes(-11).ToString() + "\""));
			strOut = run.Play("call fn_login_type GUEST", "call fn_login", "call fn_scratch", "tap btn_ads", "tap btn_no_base_ok");

			Assert.Contains("ads: rewardedVideo shown", strOut);
			Assert.Contains("shown popup_free_scratch(Clone)", strOut);
			Assert.Contains("free scratch group 0 -> rank", run.strServerOutput);
			Assert.Contains("label txt_ticket: 0", strOut);
			Assert.DoesNotContain("label txt_ticket: 1", strOut);
			// The paid cards' items are the player's, kept in the account from the server's user info.
			strAccount = File.ReadAllText(strAccount);
			foreach (Match m in Regex.Matches(run.strServerOutput, "\\] scratch group \\d -> rank \\d, items ([\\d,]+)"))
				foreach (string strItem in m.Groups[1].Value.Split(','))
					Assert.Contains("<inven index=\"" + strItem + "\"", strAccount);
			Assert.DoesNotContain("exception:", strOut);
		}
	}
}
