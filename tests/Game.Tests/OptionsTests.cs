using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Issue 10: options (sound, effects, volumes, the language list) kept in the account file, and the support message.
public class OptionsTests
{
	[Fact]
	public void OptionsAreSavedAndLoadedAndSupportSendsAMessage()
	{
		using (CGameRun run = new CGameRun())
		{
			// Choosing a language is left out: it refreshes the scene's own labels (CUI.EditLanguageText), and
			// scenes are not written. Closing saves.
			string strOut = run.Play(ProfileTests.s_arrToMain.Concat(new string[] { "call fn_option", "tap btn_bgm_off", "tap btn_fx_off",
				"slide bgm_volume_slider 0.25", "slide fx_volume_slider 0.75", "tap btn_close_option", "call fn_option", "tap btn_language",
				"tap btn_open_support", "tap question_type2", "tap btn_submit_support", "type group_question The shop is closed",
				"tap btn_submit_support", "tap btn_ok_base_ok", "tap btn_open_support", "key escape", "key escape" }).ToArray());

			Assert.Contains("shown lang_select_group", strOut);
			Assert.Contains("label txt_ok_base: Your message has been sent. Thank you!", strOut);
			// The empty message sent nothing; the typed one went once, with its type.
			Assert.Single(Regex.Matches(run.strServerOutput, "bug report"));
			Assert.Contains("type 2: The shop is closed", run.strServerOutput);
			// Escape closes the options, then the support panel left over them.
			Assert.EndsWith("hidden child_option(Clone)\n> key escape\nhidden child_support(Clone)", strOut.Substring(0, strOut.IndexOf("application quit")).Trim());
			Assert.Contains("<option bgm=\"1\" fx=\"1\" bgm_volume=\"0.25\" fx_volume=\"0.75\" lang=\"0\"", File.ReadAllText(run.strDataPath + "account.xml"));
			Assert.DoesNotContain("exception:", strOut);

			// The next start loads them: music is off already.
			strOut = run.Play("call fn_login_type GUEST", "call fn_login", "call fn_option", "tap btn_bgm_off", "tap btn_bgm_on");
			Assert.Contains("not enabled: btn_bgm_off", strOut);
			Assert.DoesNotContain("not enabled: btn_bgm_on", strOut);
		}
	}
}
