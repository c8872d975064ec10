using System.IO;
using System.Linq;
using Xunit;

// Job 5 / issue 10: the profile panel on Main, saved to the server and the account file.
public class ProfileTests
{
	// A first start: patch, guest login with a new nickname, Main.
	public static readonly string[] s_arrToMain = CGameRun.NewUser("Tester");

	[Fact]
	public void ProfileIsSavedToTheServerAndTheAccountAndShownAgain()
	{
		using (CGameRun run = new CGameRun())
		{
			string strOut = run.Play(s_arrToMain.Concat(new string[] { "call fn_profile", "type group_age 21", "type group_gender girl",
				"type about hi", "type insterest1 cats", "type insterest6 dogs", "tap btn_profile_icon", "tap element_profileicon(Clone)2_elm",
				"tap btn_profile_color", "tap btn_color3", "tap btn_profile_confirm", "tap btn_no_base_ok" }).ToArray());

			Assert.Contains("label profile_name_txt: Tester", strOut);
			Assert.Contains("sprite profile_icon_img: profile_icon_103", strOut);
			Assert.Contains("label txt_no_base: Save your profile?", strOut);
			// Interests 1..6 are sent as they were typed; the server's answer closes the loading popup.
			Assert.Contains("user update Tester icon 103 color 2 age 21 gender girl about hi interests cats|||||dogs -> ok", run.strServerOutput);
			Assert.EndsWith("hidden p_loading_base(Clone)", strOut.Substring(0, strOut.IndexOf("application quit")).Trim());
			string strAccount = File.ReadAllText(run.strDataPath + "account.xml");
			Assert.Contains("icon=\"103\"", strAccount);
			Assert.Contains("<insterests index=\"1\" insterest=\"cats\" />", strAccount);
			Assert.Contains("<insterests index=\"6\" insterest=\"dogs\" />", strAccount);

			// Started again: the panel shows what the server kept; an age that is not a number is saved as 0.
			strOut = run.Play("call fn_login_type GUEST", "call fn_login", "call fn_profile", "type group_age abc",
				"tap btn_profile_confirm", "tap btn_no_base_ok");
			Assert.Contains("label profile_age_txt: 21", strOut);
			Assert.Contains("label profile_insterest1_txt: cats", strOut);
			Assert.Contains("label profile_insterest6_txt: dogs", strOut);
			Assert.Contains("user update Tester icon 103 color 2 age 0 gender girl", run.strServerOutput);
			Assert.DoesNotContain("exception:", strOut);

			// Offline, the account file is read back: each interest keeps its own text.
			run.StopServer();
			run.Play("call fn_login_type GUEST", "wait 8", "tap btn_no_base_no", "tap btn_ok_base_ok", "call fn_login",
				"call fn_option", "tap btn_bgm_off", "tap btn_close_option");
			strAccount = File.ReadAllText(run.strDataPath + "account.xml");
			Assert.Contains("bgm=\"1\"", strAccount);
			Assert.Contains("<insterests index=\"2\" insterest=\"\" />", strAccount);
			Assert.Contains("<insterests index=\"6\" insterest=\"dogs\" />", strAccount);
		}
	}
}
