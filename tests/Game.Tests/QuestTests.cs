using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

// Job 8 (issue 11): quests and the reward chain on entering Main.
public class QuestTests
{
	// A new user holds quests 28 and 29; reading the help clears 28, which the chain claims from the
	// server; the daily rank reward waits for the Main tutorial, then comes once a day. The next day
	// brings a third quest, one may be replaced (then no more that day), and a cleared quest the chain
	// has not reached is claimed in the quest list.
	[Fact]
	public void QuestsAreShownClaimedAndReplacedAndMainClaimsTheRewards()
	{
		using (CGameRun run = new CGameRun())
		{
			string strOut = run.Play(ProfileTests.s_arrToMain.Concat(new string[] { "call fn_quest", "tap btn_quest_close", "call fn_help_open",
				"tap btn_tutorial_skip", "tap quest_reward_back", "tap t_group_comment", "tap t_white", "call fn_main", "tap btn_rank_reward" }).ToArray());

			string strQuest = CollectionTests.Step(strOut, "> call fn_quest");
			Assert.Contains("label txt_quest_item_title1: Read the Guide", strQuest);
			Assert.Contains("label txt_quest_item_process1: 0/1", strQuest);
			Assert.Contains("sprite img_quest_item_reward1: quest_stars_5", strQuest);
			Assert.Contains("label txt_quest_item_title2: First Game", strQuest);
			Assert.Contains("label txt_quest_item_reward2: 1", strQuest);
			Assert.Contains("quest reward 28 -> type 1 x 500", run.strServerOutput);
			Assert.Contains("label txt_reward_quest_process: 1/1", strOut);
			// No rank reward while the Main tutorial runs; after it, once.
			Assert.Single(Regex.Matches(run.strServerOutput, "daily rank -> reward 50"));
			Assert.Contains("label count_rank_item: 50Credits", CollectionTests.Step(strOut, "> call fn_main"));
			string strAccount = File.ReadAllText(run.strDataPath + "account.xml");
			Assert.Contains("powder=\"1500\"", strAccount);
			Assert.DoesNotContain("<quest index=\"28\"", strAccount);
			Assert.Contains("<quest index=\"29\" count=\"0\" />", strAccount);

			// The next day: quests 1 and 2 held, a third comes at login.
			string strYesterday = DateTime.Now.AddDays(-1).ToString("yyMMdd");
			EditAccount(run, "questdate=\"\\d+\" questremove=\"\\d+\"", "questdate=\"" + strYesterday + "\" questremove=\"" + strYesterday + "\"");
			EditAccount(run, "<quest index=\"29\" count=\"0\" />", "<quest index=\"1\" count=\"0\" /><quest index=\"2\" count=\"0\" />");
			strOut = run.Play("call fn_login_type GUEST", "call fn_login", "call fn_quest", "tap btn_quest_remove1", "tap btn_quest_close", "call fn_quest");

			Assert.Contains("label txt_quest_item_title1: First Steps", strOut);
			Assert.Contains("label txt_quest_item_title1: Draft Player", CollectionTests.Step(strOut, "> tap btn_quest_remove1"));
			Assert.Contains("hidden btn_quest_remove1", CollectionTests.Step(strOut, "> tap btn_quest_remove1"));
			Assert.DoesNotContain("shown btn_quest_remove", strOut.Substring(strOut.LastIndexOf("> call fn_quest\n")));
			strAccount = File.ReadAllText(run.strDataPath + "account.xml");
			Assert.DoesNotContain("<quest index=\"1\"", strAccount);
			Assert.Equal(3, Regex.Matches(strAccount, "<quest index=").Count);

			// Two cleared quests: the chain claims the first; the other is claimed in the list meanwhile.
			EditAccount(run, "(<quest index=\"\\d+\" count=\"\\d+\" />)+", "<quest index=\"5\" count=\"5\" /><quest index=\"6\" count=\"3\" />");
			strOut = run.Play("call fn_login_type GUEST", "call fn_login", "call fn_quest", "tap btn_quest_reward1", "tap btn_ok_base_ok",
				"tap btn_quest_close", "tap quest_reward_back");

			Assert.Contains("quest reward 5 -> type 1 x 150", run.strServerOutput);
			Assert.Contains("label txt_quest_item_process1: 3/3", strOut);
			Assert.Contains("label txt_ok_base: Powder x 100! Reward received.", strOut);
			Assert.DoesNotContain("quest reward 6", run.strServerOutput);
			Assert.Contains("daily rank -> reward 0", run.strServerOutput);
			Assert.DoesNotContain("popup_rank_reward", strOut);
			strAccount = File.ReadAllText(run.strDataPath + "account.xml");
			Assert.Contains("powder=\"1800\"", strAccount);
			Assert.DoesNotContain("<quest index=", strAccount);
			Assert.DoesNotContain("exception:", strOut);
		}
	}

	// A returning user with no quest gets a quest number from the normal pool (never a special
	// quest, never a position in the pool); style quests find the items of their style. The tables
	// and the client (whose load count LoadTableData adds to) are put back for a host run in-process.
	[Fact]
	public void QuestPoolAndItemStylesComeFromTheTables()
	{
		Dictionary<int, Quest> dicQuest = new Dictionary<int, Quest>(Table.Quest);
		Dictionary<int, ItemStyle> dicStyle = new Dictionary<int, ItemStyle>(Table.ItemStyle);
		FieldInfo pClient = typeof(CSingleton<CClient>).GetField("m_pInstance", BindingFlags.NonPublic | BindingFlags.Static);
		object pBefore = pClient.GetValue(null);
		try
		{
			pClient.SetValue(null, null);
			Table.Quest.Clear();
			Table.ItemStyle.Clear();
			Table.Quest.Add(7, new Quest { Num = 7, questgroup = 1 });
			Table.Quest.Add(28, new Quest { Num = 28, questgroup = (byte)e_questgroup.special });
			Table.ItemStyle.Add(1, new ItemStyle { Num = 1, Quest = 3, Item = 902 });
			CDataControl pData = new CDataControl(CControl.EControlID.CI_DATA_CONTROL, float.MaxValue);
			pData.LoadTableData();

			for (int i = 0; i < 20; i++)
				Assert.Equal(7, pData.MakeQuest());
			Assert.True(pData.CheckItemStyle(3, 902));
			Assert.False(pData.CheckItemStyle(3, 901));
		}
		finally
		{
			pClient.SetValue(null, pBefore);
			Table.Quest.Clear();
			Table.ItemStyle.Clear();
			foreach (KeyValuePair<int, Quest> pair in dicQuest) Table.Quest.Add(pair.Key, pair.Value);
			foreach (KeyValuePair<int, ItemStyle> pair in dicStyle) Table.ItemStyle.Add(pair.Key, pair.Value);
		}
	}

	private static void EditAccount(CGameRun run, string strPattern, string strReplace)
	{
		string strAccount = run.strDataPath + "account.xml";
		File.WriteAllText(strAccount, Regex.Replace(File.ReadAllText(strAccount), strPattern, strReplace));
	}
}
