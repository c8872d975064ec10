using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using RemoteClass;
using Xunit;

// Job 9: the friend list (online state, requests accepted or declined) and friend info (poke, mute,
// add, report), from Main and from a room's player list.
public class FriendTests
{
	// Two clients in a room: Alice mutes Bob from the player list and opens his friend info (which
	// brings the toast panel the Lobby's Start no longer reaches); Bob pokes and reports her from
	// friend info and asks to be friends from the player list; back on Main, Alice sees his request
	// with ONLINE and accepts it. Room chat and the Lobby's own toasts need the scene (not written).
	[Fact]
	public void RoomPlayerAsksToBeFriendsAndIsAcceptedFromMain()
	{
		using (CGameRun run = new CGameRun())
		{
			string strPathA = run.strDataPath;
			Task<string> pA = Task.Run(() => run.Play(CGameRun.NewUser("Alice", "call fn_select_mode", "tap btn_mode1", "wait 10", "call fn_players",
				"tap player_btn_cut2", "tap player_info_group2", "wait 20", "key escape", "call fn_friendlist", "tap btn_tab_request",
				"tap btn_request_ok0_elm")));
			while (!run.strServerOutput.Contains("[room] join Alice") && !pA.IsCompleted)
				Thread.Sleep(100);

			run.strDataPath = Path.Combine(Path.GetTempPath(), "game_" + Guid.NewGuid().ToString("N")) + "/";
			string strB = run.Play(CGameRun.NewUser("Bob", "call fn_select_mode", "tap btn_mode1", "wait 8", "call fn_players",
				"tap player_info_group1", "tap btn_poke", "tap btn_report", "type input_report Rude words", "tap btn_ok_base_ok",
				"tap player_btn_add1", "wait 30"));
			string strA = pA.Result;
			Directory.Delete(strPathA, true);

			Assert.Contains("label txt_toast0: Alice has been poked.", strB);
			Assert.Contains("label txt_ok_base: Your report has been sent.", strB);
			Assert.Contains("hidden child_report(Clone)", strB);
			Assert.Contains("label txt_toast1: Alice got your friend request.", strB);
			Assert.Contains("[room] poke Alice", run.strServerOutput);
			Assert.Contains("[room] report Alice: rude words", run.strServerOutput);
			Assert.Contains("[room] friend request to Alice -> sent", run.strServerOutput);

			Assert.Contains("label txt_btn_mute: UnMute", strA);
			Assert.Contains("label txt_toast0: Bob poked you!", strA);
			Assert.Contains("label txt_toast1: Bob wants to be your friend.", strA);
			strA = strA.Substring(strA.IndexOf("> tap btn_tab_request"));
			Assert.Contains("label friend_item_name0_elm: Bob", strA);
			Assert.Contains("label friend_item_online0_elm: ONLINE", strA);
			Assert.Contains("[login] friend request accepted -> ok", run.strServerOutput);
		}
	}

	// One client with a friend and a requester the server holds: decline, then friend info on Main.
	// Poke and add need the room server (CNetwork): from Main they offer the move.
	[Fact]
	public void FriendInfoOnMainMutesAndRemembersThePoke()
	{
		using (CGameRun run = new CGameRun("--friend", "Bob", "--request", "Carol"))
		{
			string strOut = run.Play(CGameRun.NewUser("Alice", "call fn_friendlist", "tap btn_tab_request", "tap btn_request_cancel0_elm",
				"tap btn_tab_friend", "tap btn_friend_info0_elm", "tap btn_mute", "tap btn_poke", "tap btn_no_base_no"));

			Assert.Contains("label friend_item_online0_elm: OFFLINE", strOut);
			Assert.Contains("label friend_item_name0_elm: Carol", strOut);
			Assert.Contains("[login] friend request declined -> ok", run.strServerOutput);
			Assert.Contains("label txt_toast0: Bob has been poked.", strOut);
			Assert.Contains("label txt_no_base: This needs another server. Move now?", strOut);
			Assert.DoesNotContain("exception:", strOut);
			Assert.Contains("label txt_btn_mute: UnMute", strOut);
			string strAccount = File.ReadAllText(run.strDataPath + "account.xml");
			Assert.Contains("<pokeuser", strAccount);
			Assert.Contains("<muteuser", strAccount);

			// Started again the same day, friend info shows Bob muted and the poke already given.
			strOut = run.Play("call fn_login_type GUEST", "call fn_login", "call fn_friendlist", "tap btn_friend_info0_elm", "tap btn_poke");
			Assert.Contains("label txt_btn_mute: UnMute", strOut);
			Assert.Contains("not enabled: btn_poke", strOut);
		}
	}

	// Eight friends fill eight cells, the eighth row in the last of them.
	[Fact]
	public void FriendListMakesACellForEachOfEightFriends()
	{
		using (CGameRun run = new CGameRun("--friend", "Amy", "--friend", "Ben", "--friend", "Cid", "--friend", "Dot",
			"--friend", "Eve", "--friend", "Fay", "--friend", "Gus", "--friend", "Hal"))
		{
			string strOut = run.Play(CGameRun.NewUser("Alice", "call fn_friendlist"));

			Assert.Contains("label friend_item_name7_elm: Hal", strOut);
			Assert.DoesNotContain("exception:", strOut);
		}
	}

	// The online flags come from the access list: friends and requests in it are online, the rest not.
	[Fact]
	public void FriendAccessMarksFriendsAndRequestsOnline()
	{
		CUser user = new CUser();
		CUserInfo on = new CUserInfo(Guid.NewGuid()), off = new CUserInfo(Guid.NewGuid()), request = new CUserInfo(Guid.NewGuid());
		off.m_bAccess = true;
		user.pFriends.Add(on);
		user.pFriends.Add(off);
		user.pRequests.Add(request);
		SCAccess a = new SCAccess(), b = new SCAccess();
		a.userID = on.UserID;
		b.userID = request.UserID;

		user.UpdateNetFriendAccess(new List<SCAccess> { a, b });

		Assert.True(on.m_bAccess);
		Assert.False(off.m_bAccess);
		Assert.True(request.m_bAccess);
	}
}
