using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

// Jobs 13-14: online rooms (several players on one server) and single play.
public class PlayTests
{
	static string[] ToRoom(string strNick, params string[] actions)
	{
		return new string[] { "tap btn_ok_base_ok", "call fn_login_type GUEST", "type input_nick " + strNick, "tap btn_no_base_ok",
			"call fn_login", "call fn_select_mode", "tap btn_mode1" }.Concat(actions).ToArray();
	}

	static Task<string> Later(int iSeconds, CGameRun run, string strPlayer, string[] actions)
	{
		return Task.Run(() => { Thread.Sleep(iSeconds * 1000); return run.PlayAs(strPlayer, actions); });
	}

	[Fact]
	public void PlayersMeetInARoomChatAndStartTogether()
	{
		using (CGameRun run = new CGameRun())
		{
			Task<string> alice = Later(0, run, "alice/", ToRoom("Alice", "wait 14", "type input_chat hello", "type input_chat",
				"tap btn_gestures", "tap element_gesture(Clone)1_elm", "tap btn_players", "wait 4", "tap btn_start", "wait 16"));
			// Bob mutes Alice (the first of the player list) as soon as he is in.
			Task<string> bob = Later(4, run, "bob/", ToRoom("Bob", "tap btn_players", "tap player_btn_cut1", "tap btn_playerlist_close",
				"type input_chat hi", "wait 34"));
			Task<string> carol = Later(6, run, "carol/", ToRoom("Carol", "tap btn_lobby_menu", "tap btn_quit", "tap btn_no_base_ok"));
			string strAlice = alice.Result, strBob = bob.Result, strCarol = carol.Result, strServer = run.strServerOutput;

			Assert.Contains("room make theme", strServer);
			Assert.Contains("room join mode 0 -> room", strServer);
			// Joined by auto-match, with no call for another server.
			Assert.DoesNotContain("shown p_no_base", strBob.Substring(strBob.IndexOf("tap btn_mode1")));
			Assert.Contains("label system_text_0: Alice has joined this game.", strBob);
			Assert.Contains("label txt_player_head2: Bob", strAlice);
			Assert.Contains("label player_count: 3/4", strAlice);
			// Carol quits through the game menu, back to Main through the login server.
			Assert.Contains("Carol has fled from the game.", strAlice);
			Assert.Contains("scene: Main", strCarol.Substring(strCarol.IndexOf("tap btn_no_base_ok")));
			Assert.Contains("[login] join Carol", strServer);

			Assert.Contains("chat Alice: hello", strServer);
			Assert.DoesNotContain("[room] chat Alice: \n", strServer);
			Assert.Contains("gesture Alice: 2", strServer);
			Assert.Matches("label element_chat_text_\\d+: hi\n", strAlice);
			Assert.Contains(": gesture_laugh", strAlice);
			Assert.DoesNotContain(": hello", strBob);

			Assert.Contains("room state 1", strServer);
			Assert.Equal(1, strServer.Split("game start for").Length - 1);
			Assert.Contains("game start for 2 players, 4 seats", strServer);
			foreach (string strOut in new string[] { strAlice, strBob })
			{
				Assert.Contains("label wait_second: 0", strOut);
				Assert.Contains("shown popup_category(Clone)", strOut);
				Assert.Contains("scene: Game", strOut);
				Assert.DoesNotContain("exception:", strOut);
			}
		}
	}

	// Escape during a countdown; single play then shows no room, and the next room counts down afresh.
	[Fact]
	public void EscapeLeavesTheRoomAndLaterPlayStartsAfresh()
	{
		using (CGameRun run = new CGameRun())
		{
			string strOut = run.Play(ToRoom("Alice", "tap btn_start", "wait 6", "key escape", "call fn_single", "key escape",
				"call fn_select_mode", "tap btn_mode1", "tap btn_start", "wait 15"));

			Assert.Contains("[room] Alice left room", run.strServerOutput);
			int iSingle = strOut.IndexOf("call fn_single");
			string strSingle = strOut.Substring(iSingle, strOut.IndexOf("key escape", iSingle) - iSingle);
			Assert.Contains("scene: Lobby", strSingle);
			Assert.DoesNotContain("label player_count", strSingle);
			string strAgain = strOut.Substring(strOut.LastIndexOf("tap btn_mode1"));
			Assert.Contains("label txt_timer_counter: 5", strAgain);
			Assert.Contains("scene: Game", strAgain);
			Assert.DoesNotContain("exception:", strOut);
		}
	}

	// The tutorial's path: Main, the dress room, Main again, then single play with three bots.
	[Fact]
	public void TutorialSinglePlayMeetsThreeBotsAndStarts()
	{
		using (CGameRun run = new CGameRun())
		{
			string strOut = run.Play("tap btn_ok_base_ok", "call fn_login_type GUEST", "type input_nick Solo", "tap btn_no_base_ok",
				"call fn_login", "tap t_group_comment", "tap t_white", "tap t_group_comment", "tap t_group_comment", "tap t_white",
				"tap t_white", "tap t_group_comment", "key escape", "tap t_white", "tap t_white",
				"tap t_group_comment", "wait 2", "tap t_white", "wait 2", "tap t_white", "tap t_white", "wait 15");

			string strLobby = strOut.Substring(strOut.IndexOf("scene: Lobby"));
			Assert.Contains("label player_count: 4/4", strLobby);
			Assert.Contains(": sup guys", strLobby);
			Assert.Contains("label wait_second: 0", strLobby);
			Assert.Contains("shown popup_category(Clone)", strLobby);
			Assert.Contains("scene: Game", strLobby);
			Assert.DoesNotContain("[lobby]", run.strServerOutput);
			Assert.DoesNotContain("exception:", strOut);
		}
	}
}
