using System.IO;
using Xunit;

// Job 15: Google sign-in and account linking through the sign-in stand-in, which has no service.
public class SignInTests
{
	[Fact]
	public void GoogleSignInFailsSoLoginGoesOnAsGuestLinkingFailsAndLogoutReturnsToTitle()
	{
		using (CGameRun run = new CGameRun())
		{
			string strOut = run.Play("tap btn_ok_base_ok", "call fn_login_type GOOGLE", "type input_nick Linker", "tap btn_no_base_ok",
				"call fn_login", "call fn_option", "tap btn_login", "tap btn_no_base_ok");

			Assert.Contains("sign-in: no sign-in service here", strOut);
			Assert.Contains("(type 0) -> new user", run.strServerOutput);
			Assert.Contains("scene: Main", strOut);
			Assert.Contains("label txt_no_base: Link this guest account to Google?", strOut);
			Assert.Contains("label txt_ok_base: Google sign-in failed.", strOut);

			// A user who signed in with Google before: the start signs in again (and goes on), then logs out.
			string strAccount = run.strDataPath + "account.xml";
			File.WriteAllText(strAccount, File.ReadAllText(strAccount).Replace("loginselect=\"False\" logintype=\"0\"",
				"loginselect=\"True\" logintype=\"1\""));
			strOut = run.Play("call fn_login", "call fn_option", "tap btn_logout", "tap btn_no_base_ok");

			Assert.Contains("(type 1) -> user", run.strServerOutput);
			Assert.Contains("label txt_no_base: Do you want to log out?", strOut);
			Assert.Contains("scene: Title", strOut.Substring(strOut.IndexOf("sign-in: signed out")));
			Assert.Contains("loginselect=\"False\"", File.ReadAllText(strAccount));
			Assert.DoesNotContain("exception:", strOut);
		}
	}
}
