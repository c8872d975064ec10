using System.IO;
using Xunit;

// Job 16: the tutorials (tutorial table steps on the first visit of Main, Coordi and Lobby).
public class TutorialTests
{
	// The Main tutorial from a first start to its end; the next start shows none on Main (the next
	// Main group waits for the Coordi one), then Coordi and Main's second group run theirs, which
	// ends in the Lobby. The Lobby's group does not start there: CLobbyUI.Start stops at the scene's
	// own chat input, before the tutorial (scenes are not written).
	[Fact]
	public void FirstVisitsRunTheirTutorialOnceInTheTableOrder()
	{
		using (CGameRun run = new CGameRun())
		{
			string strOut = run.Play(CGameRun.NewUser("Pupil", "tap t_group_comment", "tap t_white"));

			Assert.Contains("label t_txt_comment: Welcome! I will show you around.", strOut);
			Assert.Contains("label t_txt_comment: First, let us get dressed. Tap to go to the dress room.", strOut);
			Assert.Contains("scene: Coordi", strOut.Substring(strOut.IndexOf("> tap t_white")));
			string strAccount = run.strDataPath + "account.xml";
			Assert.Contains("<tutorial group=\"1\" />", File.ReadAllText(strAccount));

			strOut = run.Play("call fn_login_type GUEST", "call fn_login", "call fn_coordi",
				"tap t_group_comment", "tap element_coordiitem(Clone)1_elm", "tap t_white", "tap t_white", "tap t_group_comment", "call fn_exit",
				"tap t_white", "tap t_white");

			Assert.DoesNotContain("tutorial", strOut.Substring(0, strOut.IndexOf("> call fn_coordi")));
			Assert.Contains("label t_txt_comment: This is the dress room. Here are the skins you own.", strOut);
			// Putting on an item is what moves the Coordi tutorial on; its last step opens the outers.
			Assert.Contains("label t_txt_comment: The quick menu jumps to any category. Tap to go on.",
				strOut.Substring(strOut.IndexOf("> tap element_coordiitem")));
			Assert.Contains("sprite category_section_bg: item_category_menu_outers_4", strOut);
			Assert.Contains("label t_txt_comment: Now let us play. Tap to choose a mode.", strOut.Substring(strOut.IndexOf("> call fn_exit")));
			Assert.Contains("scene: Lobby", strOut);
			Assert.Contains("<tutorial group=\"3\" />", File.ReadAllText(strAccount));
			Assert.DoesNotContain("exception:", strOut);
		}
	}
}
