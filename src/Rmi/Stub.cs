/*
 * Decodes received ZNet messages by packet ID and passes their fields to handler delegates that
 * other code can replace. Each public delegate field starts as a lambda that returns false, and
 * code elsewhere assigns its own function to the fields it needs. ProcessMsg overrides the PKStub
 * entry point and takes the remote, pack option, message and packet ID from the received message.
 * It reads each argument in a fixed order with Marshaler.Read or RemoteClass.Marshaler.Read, then
 * calls the matching field. A handler that returns false leads to NeedImplement with that
 * handler's name, and an unknown ID makes ProcessMsg return false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;  
using ZNet;
namespace Rmi
{
	/// <summary>
	/// Holds one public delegate field per message kind, plus the delegate types that fix each
	/// field's parameter list. Each of the 76 fields is called from exactly one case in ProcessMsg.
	/// The fields are listed alphabetically, not in packet-ID order, so look up a field's ID in the
	/// switch.
	/// </summary>
	public class Stub : PKStub
	{
		/// <summary>
		/// Called for packet 76 with a user Guid, a type byte and a string, read in that order.
		/// Because the default returns false, every such packet ends in NeedImplement("bug_report")
		/// until this field is reassigned.
		/// </summary>
		public bug_reportDelegate bug_report = delegate(RemoteID remote, CPackOption pkOption, System.Guid userid, byte type, string data) { return false; };
		/// <summary>
		/// Called for packet 34 with a list of Int32 values. The list is read with
		/// RemoteClass.Marshaler rather than the plain Marshaler used for single Int32 values.
		/// </summary>
		public request_buy_itemDelegate request_buy_item = delegate(RemoteID remote, CPackOption pkOption, List<System.Int32> items) { return false; };
		/// <summary>
		/// Called for packet 30. Its counterpart response_cash_key is called for packet 64 and
		/// carries a result code and a string in addition to the same index.
		/// </summary>
		public request_cash_keyDelegate request_cash_key = delegate(RemoteID remote, CPackOption pkOption, System.Int32 index) { return false; };
		/// <summary>
		/// Called for packet 31 with an index followed by a string key. The order of these two
		/// reads in the case must match the order in which the sender wrote them.
		/// </summary>
		public request_cash_processDelegate request_cash_process = delegate(RemoteID remote, CPackOption pkOption, System.Int32 index, string key) { return false; };
		
		/// <summary>
		/// Called for packet 3 with a single Int32 index. The wider response_chat_gesture is called
		/// for packet 40 and adds the sender's Guid, name, icon and btcolor before the index.
		/// </summary>
		public request_chat_gestureDelegate request_chat_gesture = delegate(RemoteID remote, CPackOption pkOption, System.Int32 index) { return false; };
		
		/// <summary>
		/// Called for packet 2 with only the text. The matching response_chat_message is called for
		/// packet 39 and carries sender details, so any identity must come from the remote
		/// argument.
		/// </summary>
		public request_chat_messageDelegate request_chat_message = delegate(RemoteID remote, CPackOption pkOption, string msg) { return false; };
		/// <summary>
		/// Called for packet 16. That packet has no payload, so the case reads nothing from the
		/// message before calling this field.
		/// </summary>
		public request_daily_rankDelegate request_daily_rank = delegate(RemoteID remote, CPackOption pkOption) { return false; };
		public request_equip_itemDelegate request_equip_item = delegate(RemoteID remote, CPackOption pkOption, System.Int32 itemindex) { return false; };
		public request_friend_accessDelegate request_friend_access = delegate(RemoteID remote, CPackOption pkOption, System.Guid userid) { return false; };
		public request_friend_kickDelegate request_friend_kick = delegate(RemoteID remote, CPackOption pkOption, System.Guid friendid) { return false; };
		public request_friend_pokeDelegate request_friend_poke = delegate(RemoteID remote, CPackOption pkOption, System.Guid friendid) { return false; };
		public request_friend_reportDelegate request_friend_report = delegate(RemoteID remote, CPackOption pkOption, System.Guid friendid, string report) { return false; };
		/// <summary>
		/// Called for packet 10, which reads two Guids in the order userid then friendid. Swapping
		/// these parameters in a handler would silently mix the two up, because both have the same
		/// type.
		/// </summary>
		public request_friend_reqfriendDelegate request_friend_reqfriend = delegate(RemoteID remote, CPackOption pkOption, System.Guid userid, System.Guid friendid) { return false; };
		public request_friend_reqlistDelegate request_friend_reqlist = delegate(RemoteID remote, CPackOption pkOption, System.Guid userid) { return false; };
		/// <summary>
		/// Called for packet 9, which reads userid, friendid and then a bool. The response for
		/// packet 46 instead begins with an Int32 result and has no userid.
		/// </summary>
		public request_friend_reqprocessDelegate request_friend_reqprocess = delegate(RemoteID remote, CPackOption pkOption, System.Guid userid, System.Guid friendid, bool accept) { return false; };
		public request_friend_voteDelegate request_friend_vote = delegate(RemoteID remote, CPackOption pkOption, System.Guid friendid) { return false; };
		public request_gacha_adstimeDelegate request_gacha_adstime = delegate(RemoteID remote, CPackOption pkOption, byte group) { return false; };
		public request_gacha_itemDelegate request_gacha_item = delegate(RemoteID remote, CPackOption pkOption, byte group) { return false; };
		public request_game_resultDelegate request_game_result = delegate(RemoteID remote, CPackOption pkOption, byte rank, byte score) { return false; };
		public request_go_lobbyDelegate request_go_lobby = delegate(RemoteID remote, CPackOption pkOption, string lobbyname) { return false; };
		/// <summary>
		/// Called for packet 4 with a string followed by a byte. request_tran_login, for packet 36,
		/// is a separate entry point that takes two strings.
		/// </summary>
		public request_loginDelegate request_login = delegate(RemoteID remote, CPackOption pkOption, string login_id, byte login_type) { return false; };
		public request_quest_rewardDelegate request_quest_reward = delegate(RemoteID remote, CPackOption pkOption, System.Int32 index) { return false; };
		public request_room_infoDelegate request_room_info = delegate(RemoteID remote, CPackOption pkOption) { return false; };
		/// <summary>
		/// Called for packet 19 with a room Guid and a mode byte. The room_lobby_joinroom field
		/// below is called for a separate packet (72) with a full UserDataSync instead of a mode.
		/// </summary>
		public request_room_joinDelegate request_room_join = delegate(RemoteID remote, CPackOption pkOption, System.Guid roomID, byte mode) { return false; };
		public request_room_listDelegate request_room_list = delegate(RemoteID remote, CPackOption pkOption) { return false; };
		public request_room_makeDelegate request_room_make = delegate(RemoteID remote, CPackOption pkOption, RemoteClass.CRoomMakeInfo info) { return false; };
		public request_room_outDelegate request_room_out = delegate(RemoteID remote, CPackOption pkOption) { return false; };
		/// <summary>
		/// Called for packet 24, the only request whose case reads a list of RoomDataSync. The list
		/// is read after the Guid and the status byte.
		/// </summary>
		public request_room_startDelegate request_room_start = delegate(RemoteID remote, CPackOption pkOption, System.Guid roomID, byte status, List<RemoteClass.RoomDataSync> syncdata) { return false; };
		public request_room_stateDelegate request_room_state = delegate(RemoteID remote, CPackOption pkOption, System.Guid roomID, byte status) { return false; };
		public request_scoreDelegate request_score = delegate(RemoteID remote, CPackOption pkOption, System.Guid userID, byte score) { return false; };
		public request_stickerDelegate request_sticker = delegate(RemoteID remote, CPackOption pkOption, RemoteClass.Sticker sticker) { return false; };
		public request_sticker_removeDelegate request_sticker_remove = delegate(RemoteID remote, CPackOption pkOption, System.Int32 index) { return false; };
		/// <summary>
		/// Called for packet 37, which carries no payload. response_time_now receives the time as a
		/// string for packet 70.
		/// </summary>
		public request_time_nowDelegate request_time_now = delegate(RemoteID remote, CPackOption pkOption) { return false; };
		public request_tran_loginDelegate request_tran_login = delegate(RemoteID remote, CPackOption pkOption, string guest, string google) { return false; };
		public request_user_createDelegate request_user_create = delegate(RemoteID remote, CPackOption pkOption, System.Guid userid, string nick) { return false; };
		public request_user_infoDelegate request_user_info = delegate(RemoteID remote, CPackOption pkOption, System.Guid userid) { return false; };
		public request_user_updateDelegate request_user_update = delegate(RemoteID remote, CPackOption pkOption, RemoteClass.UserDataSync sync) { return false; };
		public response_alarm_serverDelegate response_alarm_server = delegate(RemoteID remote, CPackOption pkOption, RemoteClass.SCAlarm alarm) { return false; };
		/// <summary>
		/// Called for packet 67. It reads a result, then a UserAssets, then a list of UserItem, so
		/// the composite values come after the plain Int32.
		/// </summary>
		public response_buy_itemDelegate response_buy_item = delegate(RemoteID remote, CPackOption pkOption, System.Int32 result, RemoteClass.UserAssets assets, List<RemoteClass.UserItem> item) { return false; };
		public response_cash_keyDelegate response_cash_key = delegate(RemoteID remote, CPackOption pkOption, System.Int32 result, System.Int32 index, string rand) { return false; };
		public response_cash_processDelegate response_cash_process = delegate(RemoteID remote, CPackOption pkOption, System.Int32 result, System.Int32 index, RemoteClass.UserAssets assets) { return false; };
		public response_chat_gestureDelegate response_chat_gesture = delegate(RemoteID remote, CPackOption pkOption, System.Guid userid, string name, System.Int32 icon, byte btcolor, System.Int32 index) { return false; };
		public response_chat_messageDelegate response_chat_message = delegate(RemoteID remote, CPackOption pkOption, System.Guid userid, string name, System.Int32 icon, byte btcolor, string msg) { return false; };
		/// <summary>
		/// Called for packet 53, which is the only case that reads both a UserReward and a
		/// UserAssets, in that order after two Int32 values.
		/// </summary>
		public response_daily_rankDelegate response_daily_rank = delegate(RemoteID remote, CPackOption pkOption, System.Int32 result, System.Int32 point, RemoteClass.UserReward reward, RemoteClass.UserAssets assets) { return false; };
		public response_equip_itemDelegate response_equip_item = delegate(RemoteID remote, CPackOption pkOption, System.Guid userID, System.Int32 itemindex) { return false; };
		public response_friend_accessDelegate response_friend_access = delegate(RemoteID remote, CPackOption pkOption, List<RemoteClass.SCAccess> access_list) { return false; };
		public response_friend_kickDelegate response_friend_kick = delegate(RemoteID remote, CPackOption pkOption, System.Guid friendid) { return false; };
		public response_friend_pokeDelegate response_friend_poke = delegate(RemoteID remote, CPackOption pkOption, System.Guid friendid) { return false; };
		public response_friend_reportDelegate response_friend_report = delegate(RemoteID remote, CPackOption pkOption, System.Int32 result) { return false; };
		public response_friend_reqfriendDelegate response_friend_reqfriend = delegate(RemoteID remote, CPackOption pkOption, System.Guid friendid) { return false; };
		public response_friend_reqlistDelegate response_friend_reqlist = delegate(RemoteID remote, CPackOption pkOption, List<RemoteClass.UserDataSync> friends) { return false; };
		public response_friend_reqprocessDelegate response_friend_reqprocess = delegate(RemoteID remote, CPackOption pkOption, System.Int32 result, System.Guid friendid, bool accept) { return false; };
		public response_friend_voteDelegate response_friend_vote = delegate(RemoteID remote, CPackOption pkOption, System.Guid friendid) { return false; };
		/// <summary>
		/// Called for packet 66 with four reads: a result, an SCScratch, a UserAssets and a list of
		/// SCGacha. This is the longest mixed payload in the switch.
		/// </summary>
		public response_gacha_itemDelegate response_gacha_item = delegate(RemoteID remote, CPackOption pkOption, System.Int32 result, RemoteClass.SCScratch scratch, RemoteClass.UserAssets assets, List<RemoteClass.SCGacha> gacha) { return false; };
		public response_game_resultDelegate response_game_result = delegate(RemoteID remote, CPackOption pkOption, System.Int32 result, byte get_score, System.Int32 total_score) { return false; };
		/// <summary>
		/// Called for packet 58, which reads a CRoom and then a list of RoomDataSync. No field is
		/// bound to packet ID 57.
		/// </summary>
		public response_game_startDelegate response_game_start = delegate(RemoteID remote, CPackOption pkOption, RemoteClass.CRoom room, List<RemoteClass.RoomDataSync> syncdata) { return false; };
		public response_loginDelegate response_login = delegate(RemoteID remote, CPackOption pkOption, System.Guid userid, bool newuser, System.Int32 result) { return false; };
		public response_quest_rewardDelegate response_quest_reward = delegate(RemoteID remote, CPackOption pkOption, System.Int32 result, System.Int32 quest, RemoteClass.UserAssets assets) { return false; };
		public response_room_infoDelegate response_room_info = delegate(RemoteID remote, CPackOption pkOption, RemoteClass.CRoom room) { return false; };
		/// <summary>
		/// Called for packet 54 with a dictionary keyed by room Guid. That is the only dictionary
		/// read in the switch.
		/// </summary>
		public response_room_listDelegate response_room_list = delegate(RemoteID remote, CPackOption pkOption, Dictionary<System.Guid, RemoteClass.CRoom> room_list) { return false; };
		public response_room_stateDelegate response_room_state = delegate(RemoteID remote, CPackOption pkOption, byte state, string starttime) { return false; };
		public response_scoreDelegate response_score = delegate(RemoteID remote, CPackOption pkOption, System.Guid myID, System.Guid userID, byte score) { return false; };
		public response_stickerDelegate response_sticker = delegate(RemoteID remote, CPackOption pkOption, System.Guid userID, RemoteClass.Sticker sticker) { return false; };
		public response_sticker_removeDelegate response_sticker_remove = delegate(RemoteID remote, CPackOption pkOption, System.Guid userID, System.Int32 index) { return false; };
		public response_time_nowDelegate response_time_now = delegate(RemoteID remote, CPackOption pkOption, string time) { return false; };
		public response_tran_loginDelegate response_tran_login = delegate(RemoteID remote, CPackOption pkOption, System.Int32 result) { return false; };
		public response_user_createDelegate response_user_create = delegate(RemoteID remote, CPackOption pkOption, System.Int32 result) { return false; };
		public response_user_infoDelegate response_user_info = delegate(RemoteID remote, CPackOption pkOption, RemoteClass.SCUserInfo userinfo, System.Int32 result) { return false; };
		public response_user_updateDelegate response_user_update = delegate(RemoteID remote, CPackOption pkOption, System.Int32 result) { return false; };
		/// <summary>
		/// Called for packet 1 with an Int32 followed by a string.
		/// </summary>
		public return_messageDelegate return_message = delegate(RemoteID remote, CPackOption pkOption, System.Int32 num, string message) { return false; };
		public room_lobby_joinroomDelegate room_lobby_joinroom = delegate(RemoteID remote, CPackOption pkOption, System.Guid roomID, RemoteClass.UserDataSync sync_user) { return false; };
		public room_lobby_makeroomDelegate room_lobby_makeroom = delegate(RemoteID remote, CPackOption pkOption, RemoteClass.CRoom room) { return false; };
		public room_lobby_outroomDelegate room_lobby_outroom = delegate(RemoteID remote, CPackOption pkOption, System.Guid roomID, System.Guid userID) { return false; };
		public room_lobby_statusroomDelegate room_lobby_statusroom = delegate(RemoteID remote, CPackOption pkOption, System.Guid roomID, byte status) { return false; };
		/// <summary>
		/// Called for packet 75 with the same SCAlarm argument that response_alarm_server receives
		/// for packet 38. The two fields can be given different handlers even though their payloads
		/// match.
		/// </summary>
		public server_to_alarmDelegate server_to_alarm = delegate(RemoteID remote, CPackOption pkOption, RemoteClass.SCAlarm alarm) { return false; };
		/// <summary>
		/// Called for packet 0, the first case in the switch. Unlike response_chat_message, it
		/// carries no btcolor byte between the icon and the text.
		/// </summary>
		public sync_messageDelegate sync_message = delegate(RemoteID remote, CPackOption pkOption, System.Guid userid, string name, System.Int32 icon, string msg) { return false; };
		/// <summary>
		/// The constructor sets nothing beyond the field initializers, so a new Stub answers every
		/// message with false until its fields are assigned. If a handler is added with += instead
		/// of =, the default lambda still runs, and the value returned is the last handler's
		/// result.
		/// </summary>
		public Stub() {}

		/// <summary>
		/// Handles one received message. Known IDs return true whatever their handler returns, and
		/// only the default branch returns false. For example, packet 16 with an unassigned field
		/// calls request_daily_rank, gets false, calls NeedImplement("request_daily_rank"), and
		/// still returns true.
		/// </summary>
		public override bool ProcessMsg(CRecvedMsg rm) 
		{
			// The sender identity is passed unchanged as the first argument to whichever handler
			// runs.
			RemoteID _remote = rm.remote;

			// The pack option is passed through to every handler. The switch never inspects it.
			CPackOption _pkOption = rm.pkop;
			// This message is the source for every Marshaler.Read in the switch. Reads consume it
			// in sequence, which is why each case reads its fields strictly in the declared order.
			CMessage _msg = rm.msg;
			PacketType _pkID = rm.pkID;
			// A negative packet ID is reported as processed without reading any field or calling
			// any handler.
			if(_pkID < 0) return true;
			// Each case is wrapped in braces so that local names such as _userid, _result or
			// _index can be declared again in later cases without clashing.
			switch(_pkID) {
				case (PacketType)(0):{
					System.Guid _userid;
					// Fields are read one after another from the same message. Reading them in a
					// different order from the one they were written in would give later fields
					// bytes meant for earlier ones.
					Marshaler.Read(_msg, out _userid);
					string _name;
					Marshaler.Read(_msg, out _name);
					System.Int32 _icon;
					Marshaler.Read(_msg, out _icon);
					string _msg_;
					// _msg_ holds the text argument. The trailing underscore keeps it apart from
					// _msg, the message still being read.
					Marshaler.Read(_msg, out _msg_);
					
					
					// The handler is called only after all four reads have finished. A false
					// return routes the handler name to NeedImplement, and control then falls to
					// the break.
					if(!sync_message(_remote, _pkOption, _userid, _name, _icon, _msg_)) NeedImplement("sync_message");
					}
					break;
				case (PacketType)(1):{
					System.Int32 _num;
					Marshaler.Read(_msg, out _num);
					string _message;
					Marshaler.Read(_msg, out _message);
					
					
					if(!return_message(_remote, _pkOption, _num, _message)) NeedImplement("return_message");
					}
					break;
				case (PacketType)(2):{
					string _msg_;
					Marshaler.Read(_msg, out _msg_);
					
					
					if(!request_chat_message(_remote, _pkOption, _msg_)) NeedImplement("request_chat_message");
					}
					break;
				case (PacketType)(3):{
					System.Int32 _index;
					Marshaler.Read(_msg, out _index);
					
					
					if(!request_chat_gesture(_remote, _pkOption, _index)) NeedImplement("request_chat_gesture");
					}
					break;
				case (PacketType)(4):{
					string _login_id;
					Marshaler.Read(_msg, out _login_id);
					byte _login_type;
					Marshaler.Read(_msg, out _login_type);
					
					
					if(!request_login(_remote, _pkOption, _login_id, _login_type)) NeedImplement("request_login");
					}
					break;
				case (PacketType)(5):{
					System.Guid _userid;
					Marshaler.Read(_msg, out _userid);
					string _nick;
					Marshaler.Read(_msg, out _nick);
					
					
					if(!request_user_create(_remote, _pkOption, _userid, _nick)) NeedImplement("request_user_create");
					}
					break;
				case (PacketType)(6):{
					System.Guid _userid;
					Marshaler.Read(_msg, out _userid);
					
					
					if(!request_user_info(_remote, _pkOption, _userid)) NeedImplement("request_user_info");
					}
					break;
				case (PacketType)(7):{
					RemoteClass.UserDataSync _sync;
					// Composite types from RemoteClass are read with RemoteClass.Marshaler. Plain
					// types such as Guid, string, byte, bool and Int32 use Marshaler.
					RemoteClass.Marshaler.Read(_msg, out _sync);
					
					
					if(!request_user_update(_remote, _pkOption, _sync)) NeedImplement("request_user_update");
					}
					break;
				case (PacketType)(8):{
					System.Guid _userid;
					Marshaler.Read(_msg, out _userid);
					
					
					if(!request_friend_reqlist(_remote, _pkOption, _userid)) NeedImplement("request_friend_reqlist");
					}
					break;
				case (PacketType)(9):{
					System.Guid _userid;
					Marshaler.Read(_msg, out _userid);
					System.Guid _friendid;
					Marshaler.Read(_msg, out _friendid);
					bool _accept;
					// The bool is read last, after both Guids. The same three types appear in
					// packet 46, but there the Int32 result comes first.
					Marshaler.Read(_msg, out _accept);
					
					
					if(!request_friend_reqprocess(_remote, _pkOption, _userid, _friendid, _accept)) NeedImplement("request_friend_reqprocess");
					}
					break;
				case (PacketType)(10):{
					System.Guid _userid;
					Marshaler.Read(_msg, out _userid);
					System.Guid _friendid;
					Marshaler.Read(_msg, out _friendid);
					
					
					if(!request_friend_reqfriend(_remote, _pkOption, _userid, _friendid)) NeedImplement("request_friend_reqfriend");
					}
					break;
				case (PacketType)(11):{
					System.Guid _userid;
					Marshaler.Read(_msg, out _userid);
					
					
					if(!request_friend_access(_remote, _pkOption, _userid)) NeedImplement("request_friend_access");
					}
					break;
				case (PacketType)(12):{
					System.Guid _friendid;
					Marshaler.Read(_msg, out _friendid);
					
					
					if(!request_friend_poke(_remote, _pkOption, _friendid)) NeedImplement("request_friend_poke");
					}
					break;
				case (PacketType)(13):{
					System.Guid _friendid;
					Marshaler.Read(_msg, out _friendid);
					
					
					if(!request_friend_kick(_remote, _pkOption, _friendid)) NeedImplement("request_friend_kick");
					}
					break;
				case (PacketType)(14):{
					System.Guid _friendid;
					Marshaler.Read(_msg, out _friendid);
					
					
					if(!request_friend_vote(_remote, _pkOption, _friendid)) NeedImplement("request_friend_vote");
					}
					break;
				case (PacketType)(15):{
					System.Guid _friendid;
					Marshaler.Read(_msg, out _friendid);
					string _report;
					Marshaler.Read(_msg, out _report);
					
					
					if(!request_friend_report(_remote, _pkOption, _friendid, _report)) NeedImplement("request_friend_report");
					}
					break;
				// This packet carries no fields, so the handler receives only the remote and the
				// pack option. Packets 20, 21, 22 and 37 follow the same shape.
				case (PacketType)(16):{
					
					
					if(!request_daily_rank(_remote, _pkOption)) NeedImplement("request_daily_rank");
					}
					break;
				case (PacketType)(17):{
					string _lobbyname;
					Marshaler.Read(_msg, out _lobbyname);
					
					
					if(!request_go_lobby(_remote, _pkOption, _lobbyname)) NeedImplement("request_go_lobby");
					}
					break;
				case (PacketType)(18):{
					RemoteClass.CRoomMakeInfo _info;
					RemoteClass.Marshaler.Read(_msg, out _info);
					
					
					if(!request_room_make(_remote, _pkOption, _info)) NeedImplement("request_room_make");
					}
					break;
				case (PacketType)(19):{
					System.Guid _roomID;
					Marshaler.Read(_msg, out _roomID);
					byte _mode;
					Marshaler.Read(_msg, out _mode);
					
					
					if(!request_room_join(_remote, _pkOption, _roomID, _mode)) NeedImplement("request_room_join");
					}
					break;
				case (PacketType)(20):{
					
					
					if(!request_room_out(_remote, _pkOption)) NeedImplement("request_room_out");
					}
					break;
				case (PacketType)(21):{
					
					
					if(!request_room_list(_remote, _pkOption)) NeedImplement("request_room_list");
					}
					break;
				case (PacketType)(22):{
					
					
					if(!request_room_info(_remote, _pkOption)) NeedImplement("request_room_info");
					}
					break;
				case (PacketType)(23):{
					System.Guid _roomID;
					Marshaler.Read(_msg, out _roomID);
					byte _status;
					Marshaler.Read(_msg, out _status);
					
					
					if(!request_room_state(_remote, _pkOption, _roomID, _status)) NeedImplement("request_room_state");
					}
					break;
				case (PacketType)(24):{
					System.Guid _roomID;
					Marshaler.Read(_msg, out _roomID);
					byte _status;
					Marshaler.Read(_msg, out _status);
					List<RemoteClass.RoomDataSync> _syncdata;
					// The list is the third read. It starts in the message only after the 16-byte
					// Guid and the status byte have been consumed.
					RemoteClass.Marshaler.Read(_msg, out _syncdata);
					
					
					if(!request_room_start(_remote, _pkOption, _roomID, _status, _syncdata)) NeedImplement("request_room_start");
					}
					break;
				case (PacketType)(25):{
					System.Int32 _itemindex;
					Marshaler.Read(_msg, out _itemindex);
					
					
					if(!request_equip_item(_remote, _pkOption, _itemindex)) NeedImplement("request_equip_item");
					}
					break;
				case (PacketType)(26):{
					System.Guid _userID;
					Marshaler.Read(_msg, out _userID);
					byte _score;
					Marshaler.Read(_msg, out _score);
					
					
					if(!request_score(_remote, _pkOption, _userID, _score)) NeedImplement("request_score");
					}
					break;
				case (PacketType)(27):{
					byte _rank;
					Marshaler.Read(_msg, out _rank);
					byte _score;
					Marshaler.Read(_msg, out _score);
					
					
					if(!request_game_result(_remote, _pkOption, _rank, _score)) NeedImplement("request_game_result");
					}
					break;
				case (PacketType)(28):{
					RemoteClass.Sticker _sticker;
					RemoteClass.Marshaler.Read(_msg, out _sticker);
					
					
					if(!request_sticker(_remote, _pkOption, _sticker)) NeedImplement("request_sticker");
					}
					break;
				case (PacketType)(29):{
					System.Int32 _index;
					Marshaler.Read(_msg, out _index);
					
					
					if(!request_sticker_remove(_remote, _pkOption, _index)) NeedImplement("request_sticker_remove");
					}
					break;
				case (PacketType)(30):{
					System.Int32 _index;
					Marshaler.Read(_msg, out _index);
					
					
					if(!request_cash_key(_remote, _pkOption, _index)) NeedImplement("request_cash_key");
					}
					break;
				case (PacketType)(31):{
					System.Int32 _index;
					Marshaler.Read(_msg, out _index);
					string _key;
					Marshaler.Read(_msg, out _key);
					
					
					if(!request_cash_process(_remote, _pkOption, _index, _key)) NeedImplement("request_cash_process");
					}
					break;
				case (PacketType)(32):{
					byte _group;
					Marshaler.Read(_msg, out _group);
					
					
					if(!request_gacha_adstime(_remote, _pkOption, _group)) NeedImplement("request_gacha_adstime");
					}
					break;
				case (PacketType)(33):{
					byte _group;
					Marshaler.Read(_msg, out _group);
					
					
					if(!request_gacha_item(_remote, _pkOption, _group)) NeedImplement("request_gacha_item");
					}
					break;
				case (PacketType)(34):{
					List<System.Int32> _items;
					// A list of Int32 goes through RemoteClass.Marshaler, like the other
					// collections in this switch, even though each element is a plain type.
					RemoteClass.Marshaler.Read(_msg, out _items);
					
					
					if(!request_buy_item(_remote, _pkOption, _items)) NeedImplement("request_buy_item");
					}
					break;
				case (PacketType)(35):{
					System.Int32 _index;
					Marshaler.Read(_msg, out _index);
					
					
					if(!request_quest_reward(_remote, _pkOption, _index)) NeedImplement("request_quest_reward");
					}
					break;
				case (PacketType)(36):{
					string _guest;
					Marshaler.Read(_msg, out _guest);
					string _google;
					Marshaler.Read(_msg, out _google);
					
					
					if(!request_tran_login(_remote, _pkOption, _guest, _google)) NeedImplement("request_tran_login");
					}
					break;
				case (PacketType)(37):{
					
					
					if(!request_time_now(_remote, _pkOption)) NeedImplement("request_time_now");
					}
					break;
				case (PacketType)(38):{
					RemoteClass.SCAlarm _alarm;
					RemoteClass.Marshaler.Read(_msg, out _alarm);
					
					
					if(!response_alarm_server(_remote, _pkOption, _alarm)) NeedImplement("response_alarm_server");
					}
					break;
				case (PacketType)(39):{
					System.Guid _userid;
					Marshaler.Read(_msg, out _userid);
					string _name;
					Marshaler.Read(_msg, out _name);
					System.Int32 _icon;
					Marshaler.Read(_msg, out _icon);
					byte _btcolor;
					Marshaler.Read(_msg, out _btcolor);
					string _msg_;
					Marshaler.Read(_msg, out _msg_);
					
					
					if(!response_chat_message(_remote, _pkOption, _userid, _name, _icon, _btcolor, _msg_)) NeedImplement("response_chat_message");
					}
					break;
				case (PacketType)(40):{
					System.Guid _userid;
					Marshaler.Read(_msg, out _userid);
					string _name;
					Marshaler.Read(_msg, out _name);
					System.Int32 _icon;
					Marshaler.Read(_msg, out _icon);
					byte _btcolor;
					Marshaler.Read(_msg, out _btcolor);
					System.Int32 _index;
					Marshaler.Read(_msg, out _index);
					
					
					if(!response_chat_gesture(_remote, _pkOption, _userid, _name, _icon, _btcolor, _index)) NeedImplement("response_chat_gesture");
					}
					break;
				case (PacketType)(41):{
					System.Guid _userid;
					Marshaler.Read(_msg, out _userid);
					bool _newuser;
					Marshaler.Read(_msg, out _newuser);
					System.Int32 _result;
					// The result is read after the Guid and the bool. In packet 43 the result
					// instead follows the SCUserInfo value.
					Marshaler.Read(_msg, out _result);
					
					
					if(!response_login(_remote, _pkOption, _userid, _newuser, _result)) NeedImplement("response_login");
					}
					break;
				case (PacketType)(42):{
					System.Int32 _result;
					Marshaler.Read(_msg, out _result);
					
					
					if(!response_user_create(_remote, _pkOption, _result)) NeedImplement("response_user_create");
					}
					break;
				case (PacketType)(43):{
					RemoteClass.SCUserInfo _userinfo;
					RemoteClass.Marshaler.Read(_msg, out _userinfo);
					System.Int32 _result;
					Marshaler.Read(_msg, out _result);
					
					
					if(!response_user_info(_remote, _pkOption, _userinfo, _result)) NeedImplement("response_user_info");
					}
					break;
				case (PacketType)(44):{
					System.Int32 _result;
					Marshaler.Read(_msg, out _result);
					
					
					if(!response_user_update(_remote, _pkOption, _result)) NeedImplement("response_user_update");
					}
					break;
				case (PacketType)(45):{
					List<RemoteClass.UserDataSync> _friends;
					RemoteClass.Marshaler.Read(_msg, out _friends);
					
					
					if(!response_friend_reqlist(_remote, _pkOption, _friends)) NeedImplement("response_friend_reqlist");
					}
					break;
				case (PacketType)(46):{
					System.Int32 _result;
					Marshaler.Read(_msg, out _result);
					System.Guid _friendid;
					Marshaler.Read(_msg, out _friendid);
					bool _accept;
					Marshaler.Read(_msg, out _accept);
					
					
					if(!response_friend_reqprocess(_remote, _pkOption, _result, _friendid, _accept)) NeedImplement("response_friend_reqprocess");
					}
					break;
				case (PacketType)(47):{
					System.Guid _friendid;
					Marshaler.Read(_msg, out _friendid);
					
					
					if(!response_friend_reqfriend(_remote, _pkOption, _friendid)) NeedImplement("response_friend_reqfriend");
					}
					break;
				case (PacketType)(48):{
					List<RemoteClass.SCAccess> _access_list;
					RemoteClass.Marshaler.Read(_msg, out _access_list);
					
					
					if(!response_friend_access(_remote, _pkOption, _access_list)) NeedImplement("response_friend_access");
					}
					break;
				case (PacketType)(49):{
					System.Guid _friendid;
					Marshaler.Read(_msg, out _friendid);
					
					
					if(!response_friend_poke(_remote, _pkOption, _friendid)) NeedImplement("response_friend_poke");
					}
					break;
				case (PacketType)(50):{
					System.Guid _friendid;
					Marshaler.Read(_msg, out _friendid);
					
					
					if(!response_friend_kick(_remote, _pkOption, _friendid)) NeedImplement("response_friend_kick");
					}
					break;
				case (PacketType)(51):{
					System.Guid _friendid;
					Marshaler.Read(_msg, out _friendid);
					
					
					if(!response_friend_vote(_remote, _pkOption, _friendid)) NeedImplement("response_friend_vote");
					}
					break;
				case (PacketType)(52):{
					System.Int32 _result;
					Marshaler.Read(_msg, out _result);
					
					
					if(!response_friend_report(_remote, _pkOption, _result)) NeedImplement("response_friend_report");
					}
					break;
				case (PacketType)(53):{
					System.Int32 _result;
					Marshaler.Read(_msg, out _result);
					System.Int32 _point;
					Marshaler.Read(_msg, out _point);
					RemoteClass.UserReward _reward;
					RemoteClass.Marshaler.Read(_msg, out _reward);
					RemoteClass.UserAssets _assets;
					RemoteClass.Marshaler.Read(_msg, out _assets);
					
					
					if(!response_daily_rank(_remote, _pkOption, _result, _point, _reward, _assets)) NeedImplement("response_daily_rank");
					}
					break;
				case (PacketType)(54):{
					Dictionary<System.Guid, RemoteClass.CRoom> _room_list;
					// The dictionary is keyed by room Guid. Its entries come from the message in
					// one read, and the handler receives the dictionary object that read produced.
					RemoteClass.Marshaler.Read(_msg, out _room_list);
					
					
					if(!response_room_list(_remote, _pkOption, _room_list)) NeedImplement("response_room_list");
					}
					break;
				case (PacketType)(55):{
					RemoteClass.CRoom _room;
					RemoteClass.Marshaler.Read(_msg, out _room);
					
					
					if(!response_room_info(_remote, _pkOption, _room)) NeedImplement("response_room_info");
					}
					break;
				case (PacketType)(56):{
					byte _state;
					Marshaler.Read(_msg, out _state);
					string _starttime;
					Marshaler.Read(_msg, out _starttime);
					
					
					if(!response_room_state(_remote, _pkOption, _state, _starttime)) NeedImplement("response_room_state");
					}
					break;
				// The switch jumps from 56 to 58. A message with ID 57 reaches the default branch.
				case (PacketType)(58):{
					RemoteClass.CRoom _room;
					RemoteClass.Marshaler.Read(_msg, out _room);
					List<RemoteClass.RoomDataSync> _syncdata;
					RemoteClass.Marshaler.Read(_msg, out _syncdata);
					
					
					if(!response_game_start(_remote, _pkOption, _room, _syncdata)) NeedImplement("response_game_start");
					}
					break;
				case (PacketType)(59):{
					System.Guid _userID;
					Marshaler.Read(_msg, out _userID);
					System.Int32 _itemindex;
					Marshaler.Read(_msg, out _itemindex);
					
					
					if(!response_equip_item(_remote, _pkOption, _userID, _itemindex)) NeedImplement("response_equip_item");
					}
					break;
				case (PacketType)(60):{
					System.Guid _myID;
					Marshaler.Read(_msg, out _myID);
					System.Guid _userID;
					Marshaler.Read(_msg, out _userID);
					byte _score;
					Marshaler.Read(_msg, out _score);
					
					
					if(!response_score(_remote, _pkOption, _myID, _userID, _score)) NeedImplement("response_score");
					}
					break;
				case (PacketType)(61):{
					System.Int32 _result;
					Marshaler.Read(_msg, out _result);
					byte _get_score;
					Marshaler.Read(_msg, out _get_score);
					System.Int32 _total_score;
					Marshaler.Read(_msg, out _total_score);
					
					
					if(!response_game_result(_remote, _pkOption, _result, _get_score, _total_score)) NeedImplement("response_game_result");
					}
					break;
				case (PacketType)(62):{
					System.Guid _userID;
					Marshaler.Read(_msg, out _userID);
					RemoteClass.Sticker _sticker;
					RemoteClass.Marshaler.Read(_msg, out _sticker);
					
					
					if(!response_sticker(_remote, _pkOption, _userID, _sticker)) NeedImplement("response_sticker");
					}
					break;
				case (PacketType)(63):{
					System.Guid _userID;
					Marshaler.Read(_msg, out _userID);
					System.Int32 _index;
					Marshaler.Read(_msg, out _index);
					
					
					if(!response_sticker_remove(_remote, _pkOption, _userID, _index)) NeedImplement("response_sticker_remove");
					}
					break;
				case (PacketType)(64):{
					System.Int32 _result;
					Marshaler.Read(_msg, out _result);
					System.Int32 _index;
					Marshaler.Read(_msg, out _index);
					string _rand;
					Marshaler.Read(_msg, out _rand);
					
					
					if(!response_cash_key(_remote, _pkOption, _result, _index, _rand)) NeedImplement("response_cash_key");
					}
					break;
				case (PacketType)(65):{
					System.Int32 _result;
					Marshaler.Read(_msg, out _result);
					System.Int32 _index;
					Marshaler.Read(_msg, out _index);
					RemoteClass.UserAssets _assets;
					RemoteClass.Marshaler.Read(_msg, out _assets);
					
					
					if(!response_cash_process(_remote, _pkOption, _result, _index, _assets)) NeedImplement("response_cash_process");
					}
					break;
				case (PacketType)(66):{
					System.Int32 _result;
					Marshaler.Read(_msg, out _result);
					RemoteClass.SCScratch _scratch;
					RemoteClass.Marshaler.Read(_msg, out _scratch);
					RemoteClass.UserAssets _assets;
					RemoteClass.Marshaler.Read(_msg, out _assets);
					List<RemoteClass.SCGacha> _gacha;
					// This is the last of four reads for packet 66. The SCGacha list can be
					// decoded only after the SCScratch and UserAssets values before it.
					RemoteClass.Marshaler.Read(_msg, out _gacha);
					
					
					if(!response_gacha_item(_remote, _pkOption, _result, _scratch, _assets, _gacha)) NeedImplement("response_gacha_item");
					}
					break;
				case (PacketType)(67):{
					System.Int32 _result;
					Marshaler.Read(_msg, out _result);
					RemoteClass.UserAssets _assets;
					RemoteClass.Marshaler.Read(_msg, out _assets);
					List<RemoteClass.UserItem> _item;
					RemoteClass.Marshaler.Read(_msg, out _item);
					
					
					if(!response_buy_item(_remote, _pkOption, _result, _assets, _item)) NeedImplement("response_buy_item");
					}
					break;
				case (PacketType)(68):{
					System.Int32 _result;
					Marshaler.Read(_msg, out _result);
					System.Int32 _quest;
					Marshaler.Read(_msg, out _quest);
					RemoteClass.UserAssets _assets;
					RemoteClass.Marshaler.Read(_msg, out _assets);
					
					
					if(!response_quest_reward(_remote, _pkOption, _result, _quest, _assets)) NeedImplement("response_quest_reward");
					}
					break;
				case (PacketType)(69):{
					System.Int32 _result;
					Marshaler.Read(_msg, out _result);
					
					
					if(!response_tran_login(_remote, _pkOption, _result)) NeedImplement("response_tran_login");
					}
					break;
				case (PacketType)(70):{
					string _time;
					Marshaler.Read(_msg, out _time);
					
					// This case has one blank line before the call instead of two, but it follows
					// the same read-then-call pattern as the others.
					if(!response_time_now(_remote, _pkOption, _time)) NeedImplement("response_time_now");
					}
					break;
				case (PacketType)(71):{
					RemoteClass.CRoom _room;
					RemoteClass.Marshaler.Read(_msg, out _room);
					
					
					if(!room_lobby_makeroom(_remote, _pkOption, _room)) NeedImplement("room_lobby_makeroom");
					}
					break;
				case (PacketType)(72):{
					System.Guid _roomID;
					Marshaler.Read(_msg, out _roomID);
					RemoteClass.UserDataSync _sync_user;
					RemoteClass.Marshaler.Read(_msg, out _sync_user);
					
					
					if(!room_lobby_joinroom(_remote, _pkOption, _roomID, _sync_user)) NeedImplement("room_lobby_joinroom");
					}
					break;
				case (PacketType)(73):{
					System.Guid _roomID;
					Marshaler.Read(_msg, out _roomID);
					System.Guid _userID;
					Marshaler.Read(_msg, out _userID);
					
					
					if(!room_lobby_outroom(_remote, _pkOption, _roomID, _userID)) NeedImplement("room_lobby_outroom");
					}
					break;
				case (PacketType)(74):{
					System.Guid _roomID;
					Marshaler.Read(_msg, out _roomID);
					byte _status;
					Marshaler.Read(_msg, out _status);
					
					
					if(!room_lobby_statusroom(_remote, _pkOption, _roomID, _status)) NeedImplement("room_lobby_statusroom");
					}
					break;
				case (PacketType)(75):{
					RemoteClass.SCAlarm _alarm;
					RemoteClass.Marshaler.Read(_msg, out _alarm);
					
					
					// Packet 75 reads the same single SCAlarm as packet 38 but calls
					// server_to_alarm instead of response_alarm_server.
					if(!server_to_alarm(_remote, _pkOption, _alarm)) NeedImplement("server_to_alarm");
					}
					break;
				case (PacketType)(76):{
					System.Guid _userid;
					Marshaler.Read(_msg, out _userid);
					byte _type;
					Marshaler.Read(_msg, out _type);
					string _data;
					Marshaler.Read(_msg, out _data);
					
					
					// This is the last numbered case. Any ID above 76 goes to the default branch.
					if(!bug_report(_remote, _pkOption, _userid, _type, _data)) NeedImplement("bug_report");
					}
					break;
				// Any positive ID without a case, such as 57 or anything above 76, ends here.
				// ProcessMsg then returns false without touching the message or calling
				// NeedImplement.
				default:
					return false;

			}
			// Reached after every numbered case's break, so a recognised ID always reports true
			// here even when its handler returned false.
			return true;
		}
		/// <summary>
		/// Every delegate type starts with the remote and the pack option, followed by that
		/// message's fields in read order. Changing a parameter list means changing the field
		/// initializer and the matching case to the same order.
		/// </summary>
		public delegate bool	bug_reportDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid userid, byte type, string data);
		public delegate bool	request_buy_itemDelegate(	RemoteID remote,
									CPackOption pkOption,
									List<System.Int32> items);
		public delegate bool	request_cash_keyDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Int32 index);
		public delegate bool	request_cash_processDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Int32 index, string key);
		public delegate bool	request_chat_gestureDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Int32 index);
		public delegate bool	request_chat_messageDelegate(	RemoteID remote,
									CPackOption pkOption,
									string msg);
		/// <summary>
		/// This delegate has only the two common parameters, which matches a packet whose case
		/// reads nothing from the message.
		/// </summary>
		public delegate bool	request_daily_rankDelegate(	RemoteID remote,
									CPackOption pkOption);
		public delegate bool	request_equip_itemDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Int32 itemindex);
		public delegate bool	request_friend_accessDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid userid);
		public delegate bool	request_friend_kickDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid friendid);
		public delegate bool	request_friend_pokeDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid friendid);
		public delegate bool	request_friend_reportDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid friendid, string report);
		public delegate bool	request_friend_reqfriendDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid userid, System.Guid friendid);
		public delegate bool	request_friend_reqlistDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid userid);
		public delegate bool	request_friend_reqprocessDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid userid, System.Guid friendid, bool accept);
		public delegate bool	request_friend_voteDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid friendid);
		public delegate bool	request_gacha_adstimeDelegate(	RemoteID remote,
									CPackOption pkOption,
									byte group);
		public delegate bool	request_gacha_itemDelegate(	RemoteID remote,
									CPackOption pkOption,
									byte group);
		public delegate bool	request_game_resultDelegate(	RemoteID remote,
									CPackOption pkOption,
									byte rank, byte score);
		public delegate bool	request_go_lobbyDelegate(	RemoteID remote,
									CPackOption pkOption,
									string lobbyname);
		public delegate bool	request_loginDelegate(	RemoteID remote,
									CPackOption pkOption,
									string login_id, byte login_type);
		public delegate bool	request_quest_rewardDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Int32 index);
		public delegate bool	request_room_infoDelegate(	RemoteID remote,
									CPackOption pkOption);
		public delegate bool	request_room_joinDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid roomID, byte mode);
		public delegate bool	request_room_listDelegate(	RemoteID remote,
									CPackOption pkOption);
		public delegate bool	request_room_makeDelegate(	RemoteID remote,
									CPackOption pkOption,
									RemoteClass.CRoomMakeInfo info);
		public delegate bool	request_room_outDelegate(	RemoteID remote,
									CPackOption pkOption);
		/// <summary>
		/// The List&lt;RoomDataSync&gt; parameter is last, matching the read order in case 24. A
		/// handler that keeps the list beyond the call holds the object produced by that read.
		/// </summary>
		public delegate bool	request_room_startDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid roomID, byte status, List<RemoteClass.RoomDataSync> syncdata);
		public delegate bool	request_room_stateDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid roomID, byte status);
		public delegate bool	request_scoreDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid userID, byte score);
		public delegate bool	request_stickerDelegate(	RemoteID remote,
									CPackOption pkOption,
									RemoteClass.Sticker sticker);
		public delegate bool	request_sticker_removeDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Int32 index);
		public delegate bool	request_time_nowDelegate(	RemoteID remote,
									CPackOption pkOption);
		public delegate bool	request_tran_loginDelegate(	RemoteID remote,
									CPackOption pkOption,
									string guest, string google);
		public delegate bool	request_user_createDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid userid, string nick);
		public delegate bool	request_user_infoDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid userid);
		public delegate bool	request_user_updateDelegate(	RemoteID remote,
									CPackOption pkOption,
									RemoteClass.UserDataSync sync);
		public delegate bool	response_alarm_serverDelegate(	RemoteID remote,
									CPackOption pkOption,
									RemoteClass.SCAlarm alarm);
		/// <summary>
		/// The parameter order is result, assets, item. This is also the order in which case 67
		/// reads them.
		/// </summary>
		public delegate bool	response_buy_itemDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Int32 result, RemoteClass.UserAssets assets, List<RemoteClass.UserItem> item);
		public delegate bool	response_cash_keyDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Int32 result, System.Int32 index, string rand);
		public delegate bool	response_cash_processDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Int32 result, System.Int32 index, RemoteClass.UserAssets assets);
		public delegate bool	response_chat_gestureDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid userid, string name, System.Int32 icon, byte btcolor, System.Int32 index);
		public delegate bool	response_chat_messageDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid userid, string name, System.Int32 icon, byte btcolor, string msg);
		public delegate bool	response_daily_rankDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Int32 result, System.Int32 point, RemoteClass.UserReward reward, RemoteClass.UserAssets assets);
		public delegate bool	response_equip_itemDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid userID, System.Int32 itemindex);
		public delegate bool	response_friend_accessDelegate(	RemoteID remote,
									CPackOption pkOption,
									List<RemoteClass.SCAccess> access_list);
		public delegate bool	response_friend_kickDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid friendid);
		public delegate bool	response_friend_pokeDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid friendid);
		public delegate bool	response_friend_reportDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Int32 result);
		public delegate bool	response_friend_reqfriendDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid friendid);
		public delegate bool	response_friend_reqlistDelegate(	RemoteID remote,
									CPackOption pkOption,
									List<RemoteClass.UserDataSync> friends);
		public delegate bool	response_friend_reqprocessDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Int32 result, System.Guid friendid, bool accept);
		public delegate bool	response_friend_voteDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid friendid);
		/// <summary>
		/// This is the widest response signature in the file. The four payload values must keep the
		/// order result, scratch, assets, gacha to match case 66.
		/// </summary>
		public delegate bool	response_gacha_itemDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Int32 result, RemoteClass.SCScratch scratch, RemoteClass.UserAssets assets, List<RemoteClass.SCGacha> gacha);
		public delegate bool	response_game_resultDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Int32 result, byte get_score, System.Int32 total_score);
		public delegate bool	response_game_startDelegate(	RemoteID remote,
									CPackOption pkOption,
									RemoteClass.CRoom room, List<RemoteClass.RoomDataSync> syncdata);
		public delegate bool	response_loginDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid userid, bool newuser, System.Int32 result);
		public delegate bool	response_quest_rewardDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Int32 result, System.Int32 quest, RemoteClass.UserAssets assets);
		public delegate bool	response_room_infoDelegate(	RemoteID remote,
									CPackOption pkOption,
									RemoteClass.CRoom room);
		/// <summary>
		/// The dictionary parameter is keyed by room Guid, as decoded in case 54.
		/// </summary>
		public delegate bool	response_room_listDelegate(	RemoteID remote,
									CPackOption pkOption,
									Dictionary<System.Guid, RemoteClass.CRoom> room_list);
		public delegate bool	response_room_stateDelegate(	RemoteID remote,
									CPackOption pkOption,
									byte state, string starttime);
		public delegate bool	response_scoreDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid myID, System.Guid userID, byte score);
		public delegate bool	response_stickerDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid userID, RemoteClass.Sticker sticker);
		public delegate bool	response_sticker_removeDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid userID, System.Int32 index);
		public delegate bool	response_time_nowDelegate(	RemoteID remote,
									CPackOption pkOption,
									string time);
		public delegate bool	response_tran_loginDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Int32 result);
		public delegate bool	response_user_createDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Int32 result);
		/// <summary>
		/// The result comes after the SCUserInfo here. This differs from most response types in
		/// this file, which put the Int32 result first.
		/// </summary>
		public delegate bool	response_user_infoDelegate(	RemoteID remote,
									CPackOption pkOption,
									RemoteClass.SCUserInfo userinfo, System.Int32 result);
		public delegate bool	response_user_updateDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Int32 result);
		public delegate bool	return_messageDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Int32 num, string message);
		/// <summary>
		/// Takes a room Guid and a full UserDataSync. The similar request_room_join takes a mode
		/// byte instead.
		/// </summary>
		public delegate bool	room_lobby_joinroomDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid roomID, RemoteClass.UserDataSync sync_user);
		public delegate bool	room_lobby_makeroomDelegate(	RemoteID remote,
									CPackOption pkOption,
									RemoteClass.CRoom room);
		public delegate bool	room_lobby_outroomDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid roomID, System.Guid userID);
		public delegate bool	room_lobby_statusroomDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid roomID, byte status);
		public delegate bool	server_to_alarmDelegate(	RemoteID remote,
									CPackOption pkOption,
									RemoteClass.SCAlarm alarm);
		/// <summary>
		/// This is the signature for packet 0. It has name, icon and text but no btcolor byte,
		/// unlike the response_chat_message delegate.
		/// </summary>
		public delegate bool	sync_messageDelegate(	RemoteID remote,
									CPackOption pkOption,
									System.Guid userid, string name, System.Int32 icon, string msg);
	}
}
