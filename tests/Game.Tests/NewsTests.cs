using System.Linq;
using Xunit;

// Issue 10: the news banners from the news address, and the help pages.
public class NewsTests
{
	[Fact]
	public void NewsBannersLoadUntilOneIsMissingAndHelpPagesEndTheGuideQuest()
	{
		using (CGameRun run = new CGameRun("--news", "2"))
		{
			string strOut = run.Play(ProfileTests.s_arrToMain.Concat(new string[] { "call fn_news", "tap btn_news3", "tap btn_news2",
				"tap btn_close_info", "tap btn_close_news", "call fn_help_open", "tap tutorial_bg", "tap tutorial_bg", "tap tutorial_bg",
				"tap tutorial_bg" }).ToArray());

			Assert.Contains("texture bg_news2", strOut);
			Assert.Contains("GET /news/banner3.png -> 404", run.strServerOutput);
			Assert.DoesNotContain("banner4", run.strServerOutput);
			// A banner that did not load opens nothing; a loaded one opens its news.
			Assert.DoesNotContain("news3.png", run.strServerOutput);
			Assert.Contains("GET /news/news2.png", run.strServerOutput);
			Assert.Contains("shown popup_news(Clone)", strOut);

			Assert.Contains("texture tutorial_image: tutorial_3", strOut);
			Assert.Contains("hidden popup_tutorial(Clone)", strOut);
			Assert.Contains("quest reward 28", run.strServerOutput);
			Assert.Contains("label txt_reward_quest_title: Read the Guide", strOut);
			Assert.DoesNotContain("exception:", strOut);
		}
	}
}
