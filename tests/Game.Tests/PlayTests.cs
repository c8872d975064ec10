using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

// Jobs 13-14: online rooms (several players on one server) and single play.
public class PlayTests
{
	static string[] ToRoom(string strNick, params string[] actions)
	{
		return CGameRun.NewUser(strNick, new string[] { "call fn_select_mode", "tap btn_mode1" }.Concat(actions).ToArray());
	}

	static Task<string> Later(int iSeconds, CGameRun run, string strPlayer, string[] actions)
	{
		return Task.Run(() => { Thread.Sleep(iSeconds * 1000); return run.PlayAs(strPlayer, actions); });
	}

	// Three players meet in a room (the player list, a gesture sent, Carol quits through the game
	// menu), the host starts and each player left reaches the game. The room's own chat, its
	// joined/fled lines and its labels are the Lobby scene's widgets (not written): the lines that
	// need them throw (CLobbyUI.add_list_scroll), so no "no exception" here.
	[Fact]
	public void PlayersMeetInARoomAndStartTogether()
	{
		using (CGameRun run = new CGameRun())
		{
			Task<string> alice = Later(0, run, "alice/", ToRoom("Alice", "wait 14", "call fn_gesture", "tap element_gesture(Clone)1_elm",
				"call fn_players", "wait 4", "call fn_start", "wait 16"));
			Task<string> bob = Later(4, run, "bob/", ToRoom("Bob", "wait 34"));
			Task<string> carol = Later(6, run, "carol/", ToRoom("Carol", "call fn_lobbymenu", "tap btn_quit", "tap btn_no_base_ok"));
			string strAlice = alice.Result, strBob = bob.Result, strCarol = carol.Result, strServer = run.strServerOutput;

			Assert.Contains("room make theme", strServer);
			Assert.Contains("room join mode 0 -> room", strServer);
			// Joined by auto-match, with no call for another server.
			Assert.DoesNotContain("shown p_no_base", strBob.Substring(strBob.IndexOf("tap btn_mode1")));
			Assert.Contains("label txt_player_head2: Bob", strAlice);
			// Carol quits through the game menu, back to Main through the login server.
			Assert.Contains("scene: Main", strCarol.Substring(strCarol.IndexOf("tap btn_no_base_ok")));
			Assert.Contains("[login] join Carol", strServer);
			Assert.Contains("gesture Alice: 2", strServer);

			Assert.Contains("room state 1", strServer);
			Assert.Equal(1, strServer.Split("game start for").Length - 1);
			Assert.Contains("game start for 2 players, 4 seats", strServer);
			foreach (string strOut in new string[] { strAlice, strBob })
			{
				Assert.Contains("shown popup_category(Clone)", strOut);
				Assert.Contains("scene: Game", strOut);
			}
		}
	}

	// Escape during a countdown; single play (the user and three bots, with no server) then loads
	// the Lobby, and a later room reaches the game. The Lobby's tutorial, which starts a single
	// game, does not start without the scene's own widgets.
	[Fact]
	public void EscapeLeavesTheRoomAndLaterPlayStartsAfresh()
	{
		using (CGameRun run = new CGameRun())
		{
			string strOut = run.Play(ToRoom("Alice", "call fn_start", "wait 6", "key escape", "call fn_single", "key escape",
				"call fn_select_mode", "tap btn_mode1", "call fn_start", "wait 15"));

			Assert.Contains("[room] Alice left room", run.strServerOutput);
			int iSingle = strOut.IndexOf("call fn_single");
			string strSingle = strOut.Substring(iSingle, strOut.IndexOf("key escape", iSingle) - iSingle);
			Assert.Contains("scene: Lobby", strSingle);
			Assert.Equal(2, run.strServerOutput.Split("[lobby] join Alice").Length - 1);
			string strAgain = strOut.Substring(strOut.LastIndexOf("tap btn_mode1"));
			Assert.Contains("shown popup_category(Clone)", strAgain);
			Assert.Contains("scene: Game", strAgain);
			Assert.DoesNotContain("exception:", strOut);
		}
	}
}
