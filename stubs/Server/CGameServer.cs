// Stands in for the game logic of the login, lobby and room servers: users (by login id) with
// their profile, currencies, items, icons and stickers, friends, friend requests, pokes and
// rooms, all in memory. Each request is read by the game's Rmi.Stub, and each answer is computed
// from the request and that state and sent with the game's Rmi.Proxy.
using System;
using System.Collections.Generic;
using System.Linq;
using RemoteClass;
using ZNet;

class CUserData
{
	public string loginId;
	public UserDataSync info = new UserDataSync();	// userRank holds the rank points
	public UserAssets assets = new UserAssets();
	public List<UserItem> items = new List<UserItem>();
	public List<int> icons = new List<int>();
	public List<int> stickers = new List<int>();
	public List<Guid> friends = new List<Guid>();
	public List<Guid> requests = new List<Guid>();	// users who asked to be friends
	public List<Guid> pokes = new List<Guid>();		// users who poked
	public DateTime rankDay = DateTime.MinValue;	// day the rank reward was last given
	public int cashIndex;
	public string cashKey;
}

class CGameServer
{
	// What a new user starts with.
	const int START_GOLD = 1000, START_POWDER = 1000;
	const byte START_TICKET = 3;
	// Answers: CMainUI makes a room on 1001 (no open room to join).
	const int FAIL = 0, OK = 1, NO_ROOM = 1001, ROOM_GONE = 1002;

	CServerNet m_net;
	Rmi.Proxy proxy;
	Dictionary<string, CTable> m_tables;
	Dictionary<string, CUserData> m_byLogin = new Dictionary<string, CUserData>();
	Dictionary<Guid, CUserData> m_byId = new Dictionary<Guid, CUserData>();
	Dictionary<Guid, CRoom> m_rooms = new Dictionary<Guid, CRoom>();
	List<CUserData> m_presetFriends = new List<CUserData>();
	List<CUserData> m_presetRequests = new List<CUserData>();
	Random m_rand = new Random();

	public CGameServer(CServerNet net, Dictionary<string, CTable> tables, List<string> friends, List<string> requests)
	{
		m_net = net;
		m_tables = tables;
		proxy = net.proxy;
		foreach (string nick in friends) m_presetFriends.Add(Preset(nick));
		foreach (string nick in requests) m_presetRequests.Add(Preset(nick));
		net.onJoin = OnJoin;
		net.onClose = OnClose;
		Rmi.Stub stub = net.stub;

		//------------------------------------------------------------------------
		// login server
		//------------------------------------------------------------------------
		stub.request_login = (remote, opt, login_id, login_type) =>
		{
			if (string.IsNullOrEmpty(login_id))
			{
				proxy.response_login(remote, opt, Guid.Empty, false, FAIL);
				return Log(remote, "login: empty id -> fail");
			}
			CUserData user;
			bool newuser = !m_byLogin.TryGetValue(login_id, out user);
			if (newuser) user = NewUser(login_id);
			newuser = newuser || user.info.userNick.Length == 0;
			m_net.Session(remote).user = user;
			proxy.response_login(remote, opt, user.info.userID, newuser, OK);
			return Log(remote, "login " + login_id + " (type " + login_type + ") -> " + (newuser ? "new user " : "user ") + user.info.userID);
		};

		stub.request_user_create = (remote, opt, userid, nick) =>
		{
			CUserData user = Find(userid);
			int result = (user == null || string.IsNullOrEmpty(nick)) ? (int)bool_result1.fail
				: user.info.userNick.Length > 0 ? (int)bool_result1.already_exist : (int)bool_result1.success;
			if (result == (int)bool_result1.success) user.info.userNick = nick;
			proxy.response_user_create(remote, opt, result);
			return Log(remote, "user create " + nick + " -> " + (bool_result1)result);
		};

		stub.request_user_info = (remote, opt, userid) =>
		{
			CUserData user = Find(userid);
			SCUserInfo info = new SCUserInfo();
			if (user != null)
			{
				info.userinfo = user.info;
				info.userassets = user.assets;
				info.useritem = user.items;
				info.usericon = user.icons;
				info.usersticker = user.stickers;
				info.friendinfo = user.friends.Select(id => m_byId[id].info).ToList();
			}
			proxy.response_user_info(remote, opt, info, user == null ? FAIL : OK);
			return Log(remote, "user info " + userid + (user == null ? " -> unknown" : " -> " + user.info.userNick + ", " + user.items.Count + " items, " + user.friends.Count + " friends"));
		};

		stub.request_user_update = (remote, opt, sync) =>
		{
			CUserData user = User(remote);
			bool ok = user != null && sync.userID == user.info.userID;
			if (ok)
			{
				// The rank points stay the server's own.
				sync.userRank = user.info.userRank;
				sync.remoteID = RemoteID.Server;
				user.info = sync;
			}
			proxy.response_user_update(remote, opt, ok ? OK : FAIL);
			return Log(remote, "user update " + sync.userNick + " icon " + sync.userIcon + " color " + sync.userColor + " age " + sync.userAge + " gender " + sync.userGender
				+ " about " + sync.userAbout + " interests " + string.Join("|", sync.userInst1, sync.userInst2, sync.userInst3, sync.userInst4, sync.userInst5, sync.userInst6) + " -> " + (ok ? "ok" : "fail"));
		};

		stub.request_friend_reqlist = (remote, opt, userid) =>
		{
			CUserData user = Find(userid);
			List<UserDataSync> list = user == null ? new List<UserDataSync>() : user.requests.Select(id => m_byId[id].info).ToList();
			proxy.response_friend_reqlist(remote, opt, list);
			return Log(remote, "friend requests -> " + list.Count);
		};

		stub.request_friend_access = (remote, opt, userid) =>
		{
			CUserData user = Find(userid);
			List<SCAccess> list = new List<SCAccess>();
			if (user != null)
			{
				foreach (Guid id in user.friends.Concat(user.requests))
				{
					if (!Online(id)) continue;
					SCAccess access = new SCAccess();
					access.userID = id;
					list.Add(access);
				}
			}
			proxy.response_friend_access(remote, opt, list);
			return Log(remote, "friends online -> " + list.Count);
		};

		stub.request_friend_reqprocess = (remote, opt, userid, friendid, accept) =>
		{
			CUserData user = Find(userid);
			CUserData other = Find(friendid);
			bool ok = user != null && other != null && user.requests.Remove(friendid);
			if (ok && accept)
			{
				if (!user.friends.Contains(friendid)) user.friends.Add(friendid);
				if (!other.friends.Contains(userid)) other.friends.Add(userid);
			}
			proxy.response_friend_reqprocess(remote, opt, ok ? OK : FAIL, friendid, accept);
			return Log(remote, "friend request " + (accept ? "accepted" : "declined") + " -> " + (ok ? "ok" : "fail"));
		};

		stub.request_friend_reqfriend = (remote, opt, userid, friendid) =>
		{
			CUserData user = Find(userid);
			CUserData other = Find(friendid);
			bool ok = user != null && other != null && userid != friendid && !other.friends.Contains(userid) && !other.requests.Contains(userid);
			if (ok)
			{
				other.requests.Add(userid);
				CSession target = SessionOf(friendid);
				if (target != null) proxy.response_friend_reqfriend(target.conn.remote, opt, userid);
			}
			return Log(remote, "friend request to " + (other == null ? "unknown" : other.info.userNick) + " -> " + (ok ? "sent" : "not sent"));
		};

		stub.request_friend_poke = (remote, opt, friendid) =>
		{
			CUserData user = User(remote);
			CUserData other = Find(friendid);
			if (user != null && other != null)
			{
				other.pokes.Add(user.info.userID);
				CSession target = SessionOf(friendid);
				if (target != null) proxy.response_friend_poke(target.conn.remote, opt, user.info.userID);
			}
			return Log(remote, "poke " + (other == null ? "unknown" : other.info.userNick));
		};

		stub.request_friend_report = (remote, opt, friendid, report) =>
		{
			CUserData other = Find(friendid);
			proxy.response_friend_report(remote, opt, other == null ? FAIL : OK);
			return Log(remote, "report " + (other == null ? friendid.ToString() : other.info.userNick) + ": " + report);
		};

		stub.request_daily_rank = (remote, opt) =>
		{
			CUserData user = User(remote);
			CTable ranks = Table("rank");
			UserReward reward = new UserReward();
			if (user != null && ranks != null && user.rankDay != DateTime.Today)
			{
				// The reward of the highest rank whose points are reached, once a day.
				string[] best = null;
				foreach (string[] row in ranks.rows)
					if (ranks.GetInt(row, "Point") <= user.info.userRank && (best == null || ranks.GetInt(row, "Point") >= ranks.GetInt(best, "Point")))
						best = row;
				if (best != null)
				{
					reward.rewardcount = ranks.GetInt(best, "RewardCount");
					Grant(user, ranks.GetInt(best, "RewardType"), reward.rewardcount);
				}
				user.rankDay = DateTime.Today;
			}
			proxy.response_daily_rank(remote, opt, user == null ? FAIL : OK, user == null ? 0 : user.info.userRank, reward, Assets(user));
			return Log(remote, "daily rank -> reward " + reward.rewardcount);
		};

		stub.request_quest_reward = (remote, opt, index) =>
		{
			CUserData user = User(remote);
			CTable quests = Table("quest");
			string[] row = quests == null ? null : quests.Find(index);
			if (user != null && row != null) Grant(user, quests.GetInt(row, "rewardtype"), quests.GetInt(row, "reward"));
			proxy.response_quest_reward(remote, opt, (user != null && row != null) ? OK : FAIL, index, Assets(user));
			return Log(remote, "quest reward " + index + " -> " + (row == null ? "unknown quest" : "type " + quests.Get(row, "rewardtype") + " x " + quests.Get(row, "reward")));
		};

		stub.request_buy_item = (remote, opt, items) =>
		{
			CUserData user = User(remote);
			CTable table = Table("item");
			List<UserItem> bought = new List<UserItem>();
			int total = 0;
			bool ok = user != null && table != null && items.Count > 0;
			foreach (int index in items)
			{
				string[] row = table == null ? null : table.Find(index);
				if (row == null) { ok = false; break; }
				if (Owns(user, index) || bought.Any(x => x.itemindex == index)) continue;
				bought.Add(NewItem(table, row));
				total += table.GetInt(row, "price");
			}
			// Two or more colours bought together cost 70% of their sum, as the collection shows.
			if (bought.Count > 1) total = (int)Math.Floor(total * .7f);
			ok = ok && user.assets.powder >= total;
			if (ok)
			{
				user.assets.powder -= total;
				user.items.AddRange(bought);
			}
			else bought.Clear();
			proxy.response_buy_item(remote, opt, ok ? OK : FAIL, Assets(user), bought);
			return Log(remote, "buy " + string.Join(",", items) + " for " + total + " powder -> " + (ok ? bought.Count + " items" : "fail"));
		};

		stub.request_gacha_item = (remote, opt, group) => Gacha(remote, opt, group, true);
		stub.request_gacha_adstime = (remote, opt, group) => Gacha(remote, opt, group, false);

		stub.request_cash_key = (remote, opt, index) =>
		{
			CUserData user = User(remote);
			bool ok = user != null && Table("cash") != null && Table("cash").Find(index) != null;
			if (ok)
			{
				user.cashIndex = index;
				user.cashKey = Guid.NewGuid().ToString("N");
			}
			proxy.response_cash_key(remote, opt, ok ? OK : FAIL, index, ok ? user.cashKey : string.Empty);
			return Log(remote, "cash key " + index + " -> " + (ok ? user.cashKey : "fail"));
		};

		stub.request_cash_process = (remote, opt, index, key) =>
		{
			// Reached only after a paid purchase: the product's tickets (count + bonus) are given.
			CUserData user = User(remote);
			CTable cash = Table("cash");
			bool ok = user != null && user.cashKey != null && user.cashKey == key && user.cashIndex == index;
			if (ok)
			{
				string[] row = cash.Find(index);
				Grant(user, 2, cash.GetInt(row, "count") + cash.GetInt(row, "bouns"));
				user.cashKey = null;
			}
			proxy.response_cash_process(remote, opt, ok ? OK : FAIL, index, Assets(user));
			return Log(remote, "cash process " + index + " -> " + (ok ? "ok" : "fail"));
		};

		stub.request_tran_login = (remote, opt, guest, google) =>
		{
			CUserData user;
			bool ok = !string.IsNullOrEmpty(google) && !string.IsNullOrEmpty(guest) && m_byLogin.TryGetValue(guest, out user) && !m_byLogin.ContainsKey(google);
			if (ok)
			{
				user = m_byLogin[guest];
				m_byLogin.Remove(guest);
				m_byLogin[google] = user;
				user.loginId = google;
			}
			proxy.response_tran_login(remote, opt, ok ? OK : FAIL);
			return Log(remote, "account " + guest + " -> " + google + ": " + (ok ? "moved" : "fail"));
		};

		stub.request_time_now = (remote, opt) =>
		{
			string now = Now();
			proxy.response_time_now(remote, opt, now);
			return Log(remote, "time -> " + now);
		};

		stub.bug_report = (remote, opt, userid, type, data) => Log(remote, "bug report " + userid + " type " + type + ": " + data);

		//------------------------------------------------------------------------
		// lobby and room servers
		//------------------------------------------------------------------------
		stub.request_room_join = (remote, opt, roomID, mode) =>
		{
			CSession s = m_net.Session(remote);
			CRoom room = null;
			if (roomID == Guid.Empty)
				room = m_rooms.Values.FirstOrDefault(r => r.makeinfo.mode == mode && r.status == 0 && r.users.Count < 4);
			else if (m_rooms.TryGetValue(roomID, out room) && (room.status != 0 || room.users.Count >= 4))
				room = null;
			if (s.user == null || room == null)
			{
				proxy.return_message(remote, opt, roomID == Guid.Empty ? NO_ROOM : ROOM_GONE, "no open room");
				return Log(remote, "room join mode " + mode + " -> no open room");
			}
			EnterRoom(s, room);
			return Log(remote, "room join mode " + mode + " -> room " + room.roomID + " (" + room.users.Count + " players)");
		};

		stub.request_room_make = (remote, opt, info) =>
		{
			CSession s = m_net.Session(remote);
			if (s.user == null) return Log(remote, "room make: not logged in");
			CRoom room = new CRoom();
			room.roomID = Guid.NewGuid();
			room.makeinfo = info;
			info.userID = s.user.info.userID;
			info.time = string.Empty;
			m_rooms[room.roomID] = room;
			EnterRoom(s, room);
			return Log(remote, "room make theme " + info.Index + " mode " + info.mode + " -> room " + room.roomID);
		};

		stub.request_room_state = (remote, opt, roomID, status) =>
		{
			CSession s = m_net.Session(remote);
			CRoom room = s.room;
			if (room == null || room.roomID != roomID || room.makeinfo.userID != s.user.info.userID)
				return Log(remote, "room state " + status + ": not the host of that room, or not in it");
			// Ready (1) starts the countdown from now on every player's screen.
			room.status = status;
			if (status == 1) room.makeinfo.time = Now();
			foreach (CSession member in Members(room))
				proxy.response_room_state(member.conn.remote, opt, status, room.makeinfo.time);
			return Log(remote, "room state " + status + " at " + room.makeinfo.time);
		};

		stub.request_room_start = (remote, opt, roomID, status, syncdata) =>
		{
			// Every player asks when its countdown ends; the first one starts the game for all.
			CSession s = m_net.Session(remote);
			CRoom room = s.room;
			if (room == null || room.roomID != roomID || room.status == status)
				return Log(remote, "room start: already started or not in that room");
			room.status = status;
			foreach (CSession member in Members(room))
				proxy.response_game_start(member.conn.remote, opt, room, syncdata);
			return Log(remote, "room start -> game start for " + Members(room).Count + " players, " + syncdata.Count + " seats");
		};

		stub.request_room_out = (remote, opt) =>
		{
			CSession s = m_net.Session(remote);
			if (s.room != null) LeaveRoom(s);
			m_net.Go(s, CServerNet.PORT_LOBBY);
			return Log(remote, "room out");
		};

		stub.request_chat_message = (remote, opt, msg) =>
		{
			UserDataSync me = Me(remote);
			ToRoom(remote, r => proxy.response_chat_message(r, opt, me.userID, me.userNick, me.userIcon, me.userColor, msg));
			return Log(remote, "chat " + me.userNick + ": " + msg);
		};

		stub.request_chat_gesture = (remote, opt, index) =>
		{
			UserDataSync me = Me(remote);
			ToRoom(remote, r => proxy.response_chat_gesture(r, opt, me.userID, me.userNick, me.userIcon, me.userColor, index));
			return Log(remote, "gesture " + me.userNick + ": " + index);
		};

		stub.request_equip_item = (remote, opt, itemindex) =>
		{
			ToRoom(remote, r => proxy.response_equip_item(r, opt, Me(remote).userID, itemindex));
			return Log(remote, "equip " + itemindex);
		};

		stub.request_sticker = (remote, opt, sticker) =>
		{
			ToRoom(remote, r => proxy.response_sticker(r, opt, Me(remote).userID, sticker));
			return Log(remote, "sticker " + sticker.index + " (" + sticker.instance + ") at " + sticker.x + "," + sticker.y);
		};

		stub.request_sticker_remove = (remote, opt, index) =>
		{
			ToRoom(remote, r => proxy.response_sticker_remove(r, opt, Me(remote).userID, index));
			return Log(remote, "sticker remove " + index);
		};

		stub.request_score = (remote, opt, userID, score) =>
		{
			ToRoom(remote, r => proxy.response_score(r, opt, Me(remote).userID, userID, score));
			return Log(remote, "score " + userID + ": " + score);
		};

		stub.request_game_result = (remote, opt, rank, score) =>
		{
			// The game's score adds to the rank points the daily rank reward is given for.
			CUserData user = User(remote);
			if (user != null) user.info.userRank += score;
			proxy.response_game_result(remote, opt, user == null ? FAIL : OK, score, user == null ? 0 : user.info.userRank);
			return Log(remote, "game result rank " + rank + " score " + score);
		};
	}

	//------------------------------------------------------------------------
	// sessions and rooms
	//------------------------------------------------------------------------
	void OnJoin(CSession s, int port)
	{
		if (s.room == null) return;
		if (port == CServerNet.PORT_ROOM) SendRoom(s.room);
		else LeaveRoom(s);
	}

	void OnClose(CSession s, CConn conn)
	{
		if (s.conn != conn) return;
		s.conn = null;
		if (conn.port == CServerNet.PORT_ROOM && s.room != null) LeaveRoom(s);
	}

	// The player is seated at once and moved to the room server; the room goes to every player
	// when it arrives there.
	void EnterRoom(CSession s, CRoom room)
	{
		if (s.room != null) LeaveRoom(s);
		room.users.Add(s.user.info);
		s.room = room;
		m_net.Go(s, CServerNet.PORT_ROOM);
	}

	void LeaveRoom(CSession s)
	{
		CRoom room = s.room;
		s.room = null;
		room.users.RemoveAll(u => u.userID == s.user.info.userID);
		Console.WriteLine("[room] " + s.user.info.userNick + " left room " + room.roomID);
		if (room.users.Count == 0)
		{
			m_rooms.Remove(room.roomID);
			return;
		}
		// The first player left becomes the host.
		if (room.makeinfo.userID == s.user.info.userID) room.makeinfo.userID = room.users[0].userID;
		SendRoom(room);
	}

	void SendRoom(CRoom room)
	{
		foreach (CSession member in Members(room))
			proxy.response_room_info(member.conn.remote, CPackOption.Basic, room);
	}

	// The room's players that are connected to the room server.
	List<CSession> Members(CRoom room)
	{
		return m_net.Sessions().Where(x => x.room == room && x.conn != null && x.conn.port == CServerNet.PORT_ROOM).ToList();
	}

	// To every player of the sender's room, or back to the sender when it is in none.
	void ToRoom(RemoteID remote, Action<RemoteID> send)
	{
		CSession s = m_net.Session(remote);
		if (s.room == null) send(remote);
		else foreach (CSession member in Members(s.room)) send(member.conn.remote);
	}

	//------------------------------------------------------------------------
	// users
	//------------------------------------------------------------------------
	CUserData NewUser(string login_id)
	{
		CUserData user = new CUserData();
		user.loginId = login_id;
		user.info.remoteID = RemoteID.Server;
		user.info.userID = Guid.NewGuid();
		user.assets.gold = START_GOLD;
		user.assets.powder = START_POWDER;
		user.assets.ticket = START_TICKET;
		// Icons and sticker groups marked have_item are a new user's own.
		foreach (string table in new string[] { "icon", "stickergroup" })
		{
			CTable t = Table(table);
			if (t == null) continue;
			foreach (string[] row in t.rows)
				if (t.Get(row, "have_item") == "1") (table == "icon" ? user.icons : user.stickers).Add(t.GetInt(row, "Num"));
		}
		// The first icon of a new user's own is the one shown (an icon the icon table lacks shows none).
		if (user.icons.Count > 0) user.info.userIcon = user.icons[0];
		// Items marked have_item and view_inventory are a new user's own (CDataControl.listInven).
		CTable items = Table("item");
		if (items != null)
			foreach (string[] row in items.rows)
				if (items.Get(row, "have_item") == "1" && items.Get(row, "view_inventory") == "1") user.items.Add(NewItem(items, row));
		foreach (CUserData preset in m_presetFriends)
		{
			user.friends.Add(preset.info.userID);
			preset.friends.Add(user.info.userID);
		}
		foreach (CUserData preset in m_presetRequests) user.requests.Add(preset.info.userID);
		m_byLogin[login_id] = user;
		m_byId[user.info.userID] = user;
		return user;
	}

	// A user no client logs in as, made from the command line to be a friend or a requester.
	CUserData Preset(string nick)
	{
		CUserData user = new CUserData();
		user.info.remoteID = RemoteID.Server;
		user.info.userID = Guid.NewGuid();
		user.info.userNick = nick;
		m_byId[user.info.userID] = user;
		return user;
	}

	CUserData Find(Guid userid)
	{
		CUserData user;
		return m_byId.TryGetValue(userid, out user) ? user : null;
	}

	CUserData User(RemoteID remote)
	{
		CSession s = m_net.Session(remote);
		return s == null ? null : s.user;
	}

	UserDataSync Me(RemoteID remote)
	{
		CUserData user = User(remote);
		return user == null ? new UserDataSync() : user.info;
	}

	CSession SessionOf(Guid userid)
	{
		return m_net.Sessions().FirstOrDefault(x => x.user != null && x.user.info.userID == userid && x.conn != null);
	}

	bool Online(Guid userid)
	{
		return SessionOf(userid) != null;
	}

	bool Owns(CUserData user, int index)
	{
		return user.items.Any(x => x.itemindex == index);
	}

	static UserAssets Assets(CUserData user)
	{
		return user == null ? new UserAssets() : user.assets;
	}

	UserItem NewItem(CTable table, string[] row)
	{
		UserItem item = new UserItem();
		item.itemindex = table.GetInt(row, "Num");
		item.itemmenu = (byte)table.GetInt(row, "parts_menu");
		item.itempart = (byte)table.GetInt(row, "sub_part");
		return item;
	}

	// Reward types of the quest and rank tables: 1 powder, 2 tickets, 3 the item of that number.
	void Grant(CUserData user, int type, int count)
	{
		if (type == 1) user.assets.powder += count;
		else if (type == 2) user.assets.ticket = (byte)Math.Min(255, user.assets.ticket + count);
		else if (type == 3 && Table("item") != null && Table("item").Find(count) != null && !Owns(user, count))
			user.items.Add(NewItem(Table("item"), Table("item").Find(count)));
	}

	// A scratch card: rank 1 gives 10000 gold, rank 2 5000 gold, rank 3 one item, ranks 4 to 6
	// three items, drawn from the items that are sold. An item already owned is worth its price
	// in powder instead. A paid card costs a ticket; the card after an ad is free.
	bool Gacha(RemoteID remote, CPackOption opt, byte group, bool paid)
	{
		CUserData user = User(remote);
		CTable items = Table("item");
		CTable scratch = Table("scratch");
		SCScratch card = new SCScratch();
		List<SCGacha> gacha = new List<SCGacha>();
		bool ok = user != null && (!paid || user.assets.ticket > 0) && (scratch == null || scratch.Find(group + 1) != null);
		if (ok)
		{
			if (paid) user.assets.ticket--;
			int roll = m_rand.Next(100);
			card.rank = (byte)(roll < 2 ? 1 : roll < 10 ? 2 : roll < 40 ? 3 : 4 + m_rand.Next(3));
			card.r1 = card.r2 = card.r3 = card.rank;
			if (card.rank == 1) user.assets.gold += 10000;
			else if (card.rank == 2) user.assets.gold += 5000;
			else if (items != null)
			{
				List<string[]> pool = items.rows.Where(r => items.GetInt(r, "price") > 0 && items.Get(r, "have_item") != "1").ToList();
				for (int i = 0; i < (card.rank == 3 ? 1 : 3) && pool.Count > 0; i++)
				{
					string[] row = pool[m_rand.Next(pool.Count)];
					pool.Remove(row);
					SCGacha prize = new SCGacha();
					prize.itemindex = items.GetInt(row, "Num");
					prize.have = Owns(user, prize.itemindex);
					prize.price = (short)items.GetInt(row, "price");
					if (prize.have) user.assets.powder += prize.price;
					else user.items.Add(NewItem(items, row));
					gacha.Add(prize);
				}
			}
		}
		proxy.response_gacha_item(remote, opt, ok ? OK : FAIL, card, Assets(user), gacha);
		return Log(remote, (paid ? "scratch" : "free scratch") + " group " + group + " -> " + (ok ? "rank " + card.rank + ", items " + string.Join(",", gacha.Select(g => g.itemindex)) : "fail"));
	}

	CTable Table(string name)
	{
		CTable table;
		return m_tables.TryGetValue(name, out table) ? table : null;
	}

	static string Now()
	{
		return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
	}

	bool Log(RemoteID remote, string text)
	{
		CSession s = m_net.Session(remote);
		Console.WriteLine("[" + CServerNet.Name(s == null || s.conn == null ? 0 : s.conn.port) + "] " + text);
		return true;
	}
}
