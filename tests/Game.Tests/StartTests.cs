using System.IO;
using Xunit;

// Jobs 1-3: the start (patch, tables, account file), guest login, offline play.
public class StartTests
{
	[Fact]
	public void FirstStartPatchesFromTheCdnAndCreatesTheAccount()
	{
		using (CGameRun run = new CGameRun())
		{
			string strOut = run.Play("tap btn_ok_base_ok");

			Assert.Contains("label txt_ok_base: This app needs to be updated", strOut);
			Assert.Contains("GET /assetbundle/gfa_a187/streaming", run.strServerOutput);
			// The tables loaded: the login step closes the loading popup after the tap.
			Assert.Contains("hidden p_loading_base(Clone)", strOut.Substring(strOut.IndexOf("> tap btn_ok_base_ok")));
			Assert.True(File.Exists(run.strDataPath + "account.xml"));
			Assert.DoesNotContain("exception:", strOut);
		}
	}

	// Both checks run before the tables are patched, so the popups have no table text yet.
	[Fact]
	public void NewerVersionOrMaintenanceStopsThePatch()
	{
		using (CGameRun run = new CGameRun("--cdn-version", "1.0.1"))
		{
			Assert.Contains("open url: market://", run.Play("tap btn_ok_base_ok"));
			Assert.DoesNotContain("GET /assetbundle/gfa_a187/Android", run.strServerOutput);
		}

		System.DateTime end = System.DateTime.Now.AddHours(1);
		using (CGameRun run = new CGameRun("--maintenance", "\"" + System.DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss") + "\"",
			"\"" + end.ToString("yyyy-MM-dd HH:mm:ss") + "\""))
		{
			Assert.Contains("label txt_ok_base: \\n ~" + end.ToString("HH:mm:ss"), run.Play());
			Assert.DoesNotContain("GET /assetbundle/gfa_a187/Android", run.strServerOutput);
		}
	}

	[Fact]
	public void GuestLoginMakesANewUserOnceAndKeepsIt()
	{
		using (CGameRun run = new CGameRun())
		{
			string strOut = run.Play("tap btn_ok_base_ok", "call fn_login_type GUEST",
				"type input_nick", "tap btn_ok_base_ok", "type input_nick Tester", "tap btn_no_base_ok", "call fn_login", "key escape");

			Assert.Contains("shown child_nickname(Clone)", strOut);
			Assert.Contains("label txt_ok_base: Please enter a nickname.", strOut);
			Assert.Contains("label txt_no_base: Use \"Tester\" as your nickname?", strOut);
			Assert.Contains("scene: Main", strOut);
			Assert.Contains("Tester", File.ReadAllText(run.strDataPath + "account.xml"));
			// Escape on Main enters Title a second time: the patch and the tables are not loaded again.
			Assert.Contains("scene: Title", strOut.Substring(strOut.IndexOf("scene: Main")));
			Assert.DoesNotContain("exception:", strOut);

			// Started again, the same user logs in with no nickname panel.
			strOut = run.Play("call fn_login_type GUEST", "call fn_login");
			Assert.DoesNotContain("child_nickname", strOut);
			Assert.Contains("scene: Main", strOut);
			Assert.DoesNotContain("exception:", strOut);
		}
	}

	[Fact]
	public void UnreachableServerOffersOfflinePlay()
	{
		using (CGameRun run = new CGameRun())
		{
			run.Play("tap btn_ok_base_ok");
			run.StopServer();

			string strOut = run.Play("call fn_login_type GUEST", "wait 8", "tap btn_no_base_no", "tap btn_ok_base_ok",
				"type input_nick Solo", "tap btn_no_base_ok", "call fn_login");

			Assert.Contains("label txt_no_base: Cannot connect to the server. Try again?", strOut);
			Assert.Contains("label txt_ok_base: Starting in offline mode.", strOut);
			Assert.Contains("scene: Main", strOut);
			Assert.DoesNotContain("exception:", strOut);
		}
	}
}
