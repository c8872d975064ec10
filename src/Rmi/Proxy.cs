/*
 * Builds and sends typed network packets. Each single-target method creates a new ZNet.CMessage
 * and stamps it through WriteStart with a packet type taken from Rmi.Define and the caller's pack
 * option. It then writes its arguments in parameter order, using ZNet.Marshaler for primitives,
 * Guid and string, and RemoteClass.Marshaler for game structures and collections, and passes the
 * message to the inherited PacketSend. Every array overload loops over its targets and calls the
 * single-target method of the same name, so each remote gets its own separately built message.
 * Proxy declares no fields, so its own calls need no particular order, and the sequence of Write
 * calls in each method is that packet's payload layout.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace Rmi
{
	/// <summary>
	/// Gets PacketSend from the ZNet.PKProxy base. Apart from server_to_alarm, methods come in
	/// pairs: one overload takes a single RemoteID and one takes a RemoteID array. Each method
	/// sends the Rmi.Define packet type whose name matches its own.
	/// </summary>
	public class Proxy : ZNet.PKProxy {

		/// <summary>
		/// Adds no setup of its own, so everything a Proxy needs before sending is left to the
		/// PKProxy base constructor.
		/// </summary>
		public Proxy () : base ()
		{
		}

		/// <summary>
		/// Payload order is userid, name, icon, msg. The return value is exactly what PacketSend
		/// reports for this one remote, which is the only way a caller sees a failed send for this
		/// packet.
		/// </summary>
		public bool sync_message(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid userid, string name, int icon, string msg)
		{
			// A new CMessage on every call means nothing written by an earlier call can end up in
			// this packet.
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.sync_message, pkOption);
			// The Writes have to come after WriteStart. The sequence userid, name, icon, msg is
			// the wire layout, so moving or inserting a Write changes what the receiving side
			// decodes.
			ZNet.Marshaler.Write(pkInfo, userid);
			ZNet.Marshaler.Write(pkInfo, name);
			ZNet.Marshaler.Write(pkInfo, icon);
			ZNet.Marshaler.Write(pkInfo, msg);
			// The same pkOption is used twice: once when stamping the header and again for the
			// send itself.
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Sends to the remotes in array order. A null array throws NullReferenceException at the
		/// foreach, and an empty array sends nothing and returns true. A RemoteID listed twice
		/// receives two packets.
		/// </summary>
		public bool sync_message(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid userid, string name, int icon, string msg)
		{
			foreach(var remote in remotes) {
				// The bool from each single send is discarded, so the overload returns true
				// whenever the loop finishes. Callers that need per-target results have to call
				// the single-remote overload themselves.
				sync_message (remote, pkOption, userid, name, icon, msg);
			}
			return true;
		}

		/// <summary>
		/// The payload is num followed by message, and neither value is checked here.
		/// </summary>
		public bool return_message(ZNet.RemoteID remote, ZNet.CPackOption pkOption, int num, string message)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.return_message, pkOption);
			ZNet.Marshaler.Write(pkInfo, num);
			ZNet.Marshaler.Write(pkInfo, message);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Each target gets its own serialization of the same num and message.
		/// </summary>
		public bool return_message(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, int num, string message)
		{
			foreach(var remote in remotes) {
				return_message (remote, pkOption, num, message);
			}
			return true;
		}

		/// <summary>
		/// Only msg follows the header, and the method returns PacketSend's own result for this
		/// target.
		/// </summary>
		public bool request_chat_message(ZNet.RemoteID remote, ZNet.CPackOption pkOption, string msg)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_chat_message, pkOption);
			ZNet.Marshaler.Write(pkInfo, msg);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Repeats request_chat_message for each remote in turn. The per-target results are dropped
		/// and the overload returns true once the loop ends.
		/// </summary>
		public bool request_chat_message(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, string msg)
		{
			foreach(var remote in remotes) {
				request_chat_message (remote, pkOption, msg);
			}
			return true;
		}

		/// <summary>
		/// The whole payload is one int. No range check happens here, so negative or out-of-table
		/// values are written as given.
		/// </summary>
		public bool request_chat_gesture(ZNet.RemoteID remote, ZNet.CPackOption pkOption, int index)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_chat_gesture, pkOption);
			ZNet.Marshaler.Write(pkInfo, index);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Sends the same gesture index to every listed remote, one freshly built packet each.
		/// </summary>
		public bool request_chat_gesture(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, int index)
		{
			foreach(var remote in remotes) {
				request_chat_gesture (remote, pkOption, index);
			}
			return true;
		}

		/// <summary>
		/// login_type is a byte, so it holds 0 to 255. A caller converting from int must cast, and
		/// in an unchecked context (byte)257 becomes 1.
		/// </summary>
		public bool request_login(ZNet.RemoteID remote, ZNet.CPackOption pkOption, string login_id, byte login_type)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_login, pkOption);
			// login_id comes first and login_type second, and the reader depends on that order.
			ZNet.Marshaler.Write(pkInfo, login_id);
			ZNet.Marshaler.Write(pkInfo, login_type);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Builds a separate login packet for every remote. The combined result is true whenever
		/// the loop completes.
		/// </summary>
		public bool request_login(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, string login_id, byte login_type)
		{
			foreach(var remote in remotes) {
				request_login (remote, pkOption, login_id, login_type);
			}
			return true;
		}

		/// <summary>
		/// Sends userid then nick, and nothing here validates either value before it is written.
		/// </summary>
		public bool request_user_create(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid userid, string nick)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_user_create, pkOption);
			ZNet.Marshaler.Write(pkInfo, userid);
			ZNet.Marshaler.Write(pkInfo, nick);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Loops request_user_create over the array, so an empty array sends nothing and still
		/// returns true.
		/// </summary>
		public bool request_user_create(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid userid, string nick)
		{
			foreach(var remote in remotes) {
				request_user_create (remote, pkOption, userid, nick);
			}
			return true;
		}

		/// <summary>
		/// The userid Guid is the entire payload after the header.
		/// </summary>
		public bool request_user_info(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid userid)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_user_info, pkOption);
			ZNet.Marshaler.Write(pkInfo, userid);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Each remote receives its own copy of the same userid request.
		/// </summary>
		public bool request_user_info(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid userid)
		{
			foreach(var remote in remotes) {
				request_user_info (remote, pkOption, userid);
			}
			return true;
		}

		/// <summary>
		/// UserDataSync is a RemoteClass type, so it goes through RemoteClass.Marshaler, and that
		/// marshaler decides its field layout.
		/// </summary>
		public bool request_user_update(ZNet.RemoteID remote, ZNet.CPackOption pkOption, RemoteClass.UserDataSync sync)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_user_update, pkOption);
			RemoteClass.Marshaler.Write(pkInfo, sync);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// The same sync instance is serialized again for every target, so changes made to it while
		/// the loop runs show up in the packets to later targets.
		/// </summary>
		public bool request_user_update(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, RemoteClass.UserDataSync sync)
		{
			foreach(var remote in remotes) {
				request_user_update (remote, pkOption, sync);
			}
			return true;
		}

		/// <summary>
		/// The only payload is the userid Guid.
		/// </summary>
		public bool request_friend_reqlist(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid userid)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_friend_reqlist, pkOption);
			ZNet.Marshaler.Write(pkInfo, userid);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Fans request_friend_reqlist out across the array, ignoring each send's result.
		/// </summary>
		public bool request_friend_reqlist(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid userid)
		{
			foreach(var remote in remotes) {
				request_friend_reqlist (remote, pkOption, userid);
			}
			return true;
		}

		/// <summary>
		/// Writes userid, friendid, then accept. Both ids are Guids, so swapping them at the call
		/// site compiles and sends without complaint; argument order must be checked by the caller.
		/// </summary>
		public bool request_friend_reqprocess(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid userid, System.Guid friendid, bool accept)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_friend_reqprocess, pkOption);
			ZNet.Marshaler.Write(pkInfo, userid);
			ZNet.Marshaler.Write(pkInfo, friendid);
			// The bool is written last, after both Guids, matching the parameter order.
			ZNet.Marshaler.Write(pkInfo, accept);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Each remote gets an identical friend-request-processing packet, each built separately.
		/// </summary>
		public bool request_friend_reqprocess(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid userid, System.Guid friendid, bool accept)
		{
			foreach(var remote in remotes) {
				request_friend_reqprocess (remote, pkOption, userid, friendid, accept);
			}
			return true;
		}

		/// <summary>
		/// Writes userid then friendid, and the two same-typed Guids are told apart only by
		/// position.
		/// </summary>
		public bool request_friend_reqfriend(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid userid, System.Guid friendid)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_friend_reqfriend, pkOption);
			ZNet.Marshaler.Write(pkInfo, userid);
			ZNet.Marshaler.Write(pkInfo, friendid);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Repeats the single send for every element, including duplicates, and returns true at the
		/// end.
		/// </summary>
		public bool request_friend_reqfriend(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid userid, System.Guid friendid)
		{
			foreach(var remote in remotes) {
				request_friend_reqfriend (remote, pkOption, userid, friendid);
			}
			return true;
		}

		/// <summary>
		/// The payload is one Guid.
		/// </summary>
		public bool request_friend_access(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid userid)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_friend_access, pkOption);
			ZNet.Marshaler.Write(pkInfo, userid);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Loops request_friend_access over the remotes, one new message per target.
		/// </summary>
		public bool request_friend_access(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid userid)
		{
			foreach(var remote in remotes) {
				request_friend_access (remote, pkOption, userid);
			}
			return true;
		}

		/// <summary>
		/// Only the friend's Guid is written, so the payload carries no sender id.
		/// </summary>
		public bool request_friend_poke(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid friendid)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_friend_poke, pkOption);
			ZNet.Marshaler.Write(pkInfo, friendid);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Sends the same poke to each remote in array order.
		/// </summary>
		public bool request_friend_poke(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid friendid)
		{
			foreach(var remote in remotes) {
				request_friend_poke (remote, pkOption, friendid);
			}
			return true;
		}

		/// <summary>
		/// The payload is just friendid.
		/// </summary>
		public bool request_friend_kick(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid friendid)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_friend_kick, pkOption);
			ZNet.Marshaler.Write(pkInfo, friendid);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Each listed remote receives its own kick packet. Failures inside the loop do not change
		/// the true return value.
		/// </summary>
		public bool request_friend_kick(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid friendid)
		{
			foreach(var remote in remotes) {
				request_friend_kick (remote, pkOption, friendid);
			}
			return true;
		}

		/// <summary>
		/// The single Guid is the entire payload.
		/// </summary>
		public bool request_friend_vote(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid friendid)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_friend_vote, pkOption);
			ZNet.Marshaler.Write(pkInfo, friendid);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Calls request_friend_vote once per array element.
		/// </summary>
		public bool request_friend_vote(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid friendid)
		{
			foreach(var remote in remotes) {
				request_friend_vote (remote, pkOption, friendid);
			}
			return true;
		}

		/// <summary>
		/// friendid is written before the report text, and the report string is sent as given with
		/// no length limit applied here.
		/// </summary>
		public bool request_friend_report(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid friendid, string report)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_friend_report, pkOption);
			ZNet.Marshaler.Write(pkInfo, friendid);
			ZNet.Marshaler.Write(pkInfo, report);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Every remote gets the same friendid and report, serialized again for each one.
		/// </summary>
		public bool request_friend_report(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid friendid, string report)
		{
			foreach(var remote in remotes) {
				request_friend_report (remote, pkOption, friendid, report);
			}
			return true;
		}

		/// <summary>
		/// Nothing is written after WriteStart, so the packet is the header alone and its meaning
		/// rests only on the packet type.
		/// </summary>
		public bool request_daily_rank(ZNet.RemoteID remote, ZNet.CPackOption pkOption)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_daily_rank, pkOption);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// With no payload, every target receives an identical header-only packet.
		/// </summary>
		public bool request_daily_rank(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption)
		{
			foreach(var remote in remotes) {
				request_daily_rank (remote, pkOption);
			}
			return true;
		}

		/// <summary>
		/// The lobby name string is the whole payload.
		/// </summary>
		public bool request_go_lobby(ZNet.RemoteID remote, ZNet.CPackOption pkOption, string lobbyname)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_go_lobby, pkOption);
			ZNet.Marshaler.Write(pkInfo, lobbyname);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Sends the same lobbyname to every remote in the array.
		/// </summary>
		public bool request_go_lobby(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, string lobbyname)
		{
			foreach(var remote in remotes) {
				request_go_lobby (remote, pkOption, lobbyname);
			}
			return true;
		}

		/// <summary>
		/// The CRoomMakeInfo is handed to RemoteClass.Marshaler in one call, so the fields sent and
		/// their order are set there.
		/// </summary>
		public bool request_room_make(ZNet.RemoteID remote, ZNet.CPackOption pkOption, RemoteClass.CRoomMakeInfo info)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_room_make, pkOption);
			RemoteClass.Marshaler.Write(pkInfo, info);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// The single info object is serialized once per remote, not once for all of them.
		/// </summary>
		public bool request_room_make(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, RemoteClass.CRoomMakeInfo info)
		{
			foreach(var remote in remotes) {
				request_room_make (remote, pkOption, info);
			}
			return true;
		}

		/// <summary>
		/// Writes roomID then the mode byte, which can carry 0 to 255.
		/// </summary>
		public bool request_room_join(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid roomID, byte mode)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_room_join, pkOption);
			ZNet.Marshaler.Write(pkInfo, roomID);
			ZNet.Marshaler.Write(pkInfo, mode);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Loops request_room_join over each remote and returns true after the last one.
		/// </summary>
		public bool request_room_join(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid roomID, byte mode)
		{
			foreach(var remote in remotes) {
				request_room_join (remote, pkOption, roomID, mode);
			}
			return true;
		}

		/// <summary>
		/// Another header-only packet: only the packet type is sent.
		/// </summary>
		public bool request_room_out(ZNet.RemoteID remote, ZNet.CPackOption pkOption)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_room_out, pkOption);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Each remote gets a header-only room-out packet.
		/// </summary>
		public bool request_room_out(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption)
		{
			foreach(var remote in remotes) {
				request_room_out (remote, pkOption);
			}
			return true;
		}

		/// <summary>
		/// No arguments, so only the packet type from WriteStart travels.
		/// </summary>
		public bool request_room_list(ZNet.RemoteID remote, ZNet.CPackOption pkOption)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_room_list, pkOption);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Sends one header-only room-list request per remote.
		/// </summary>
		public bool request_room_list(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption)
		{
			foreach(var remote in remotes) {
				request_room_list (remote, pkOption);
			}
			return true;
		}

		/// <summary>
		/// The packet has no payload, so any room context must already be known to the receiver.
		/// </summary>
		public bool request_room_info(ZNet.RemoteID remote, ZNet.CPackOption pkOption)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_room_info, pkOption);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Sends the header-only request to each remote in order.
		/// </summary>
		public bool request_room_info(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption)
		{
			foreach(var remote in remotes) {
				request_room_info (remote, pkOption);
			}
			return true;
		}

		/// <summary>
		/// Writes roomID, then status as a single byte.
		/// </summary>
		public bool request_room_state(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid roomID, byte status)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_room_state, pkOption);
			ZNet.Marshaler.Write(pkInfo, roomID);
			ZNet.Marshaler.Write(pkInfo, status);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Each target gets the same roomID and status.
		/// </summary>
		public bool request_room_state(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid roomID, byte status)
		{
			foreach(var remote in remotes) {
				request_room_state (remote, pkOption, roomID, status);
			}
			return true;
		}

		/// <summary>
		/// roomID and status go through ZNet.Marshaler and the syncdata list through
		/// RemoteClass.Marshaler. All three land in the same pkInfo in that order.
		/// </summary>
		public bool request_room_start(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid roomID, byte status, System.Collections.Generic.List<RemoteClass.RoomDataSync> syncdata)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_room_start, pkOption);
			ZNet.Marshaler.Write(pkInfo, roomID);
			ZNet.Marshaler.Write(pkInfo, status);
			// The list is written after the two scalar fields, so a reader must take roomID and
			// status before decoding the list.
			RemoteClass.Marshaler.Write(pkInfo, syncdata);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// The same List instance is serialized once per remote, so modifications made during the
		/// loop reach only later targets.
		/// </summary>
		public bool request_room_start(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid roomID, byte status, System.Collections.Generic.List<RemoteClass.RoomDataSync> syncdata)
		{
			foreach(var remote in remotes) {
				request_room_start (remote, pkOption, roomID, status, syncdata);
			}
			return true;
		}

		/// <summary>
		/// One int item index is the entire payload.
		/// </summary>
		public bool request_equip_item(ZNet.RemoteID remote, ZNet.CPackOption pkOption, int itemindex)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_equip_item, pkOption);
			ZNet.Marshaler.Write(pkInfo, itemindex);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Repeats the equip request for every listed remote.
		/// </summary>
		public bool request_equip_item(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, int itemindex)
		{
			foreach(var remote in remotes) {
				request_equip_item (remote, pkOption, itemindex);
			}
			return true;
		}

		/// <summary>
		/// Writes userID then score. score is a byte, so values above 255 cannot pass through this
		/// field without a cast that wraps, for example (byte)260 becoming 4 when unchecked.
		/// </summary>
		public bool request_score(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid userID, byte score)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_score, pkOption);
			ZNet.Marshaler.Write(pkInfo, userID);
			ZNet.Marshaler.Write(pkInfo, score);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Sends the same score report to every remote, one message each.
		/// </summary>
		public bool request_score(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid userID, byte score)
		{
			foreach(var remote in remotes) {
				request_score (remote, pkOption, userID, score);
			}
			return true;
		}

		/// <summary>
		/// rank and score are both bytes, so swapping them compiles silently. Only their position
		/// in the payload distinguishes them.
		/// </summary>
		public bool request_game_result(ZNet.RemoteID remote, ZNet.CPackOption pkOption, byte rank, byte score)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_game_result, pkOption);
			ZNet.Marshaler.Write(pkInfo, rank);
			ZNet.Marshaler.Write(pkInfo, score);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Loops request_game_result over the remotes; each send's result is ignored.
		/// </summary>
		public bool request_game_result(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, byte rank, byte score)
		{
			foreach(var remote in remotes) {
				request_game_result (remote, pkOption, rank, score);
			}
			return true;
		}

		/// <summary>
		/// The Sticker object is serialized by RemoteClass.Marshaler as the only payload.
		/// </summary>
		public bool request_sticker(ZNet.RemoteID remote, ZNet.CPackOption pkOption, RemoteClass.Sticker sticker)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_sticker, pkOption);
			RemoteClass.Marshaler.Write(pkInfo, sticker);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Each remote gets its own serialization of the same sticker.
		/// </summary>
		public bool request_sticker(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, RemoteClass.Sticker sticker)
		{
			foreach(var remote in remotes) {
				request_sticker (remote, pkOption, sticker);
			}
			return true;
		}

		/// <summary>
		/// The single int index is the payload, and no range check is applied here.
		/// </summary>
		public bool request_sticker_remove(ZNet.RemoteID remote, ZNet.CPackOption pkOption, int index)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_sticker_remove, pkOption);
			ZNet.Marshaler.Write(pkInfo, index);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Sends the same removal index to every remote.
		/// </summary>
		public bool request_sticker_remove(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, int index)
		{
			foreach(var remote in remotes) {
				request_sticker_remove (remote, pkOption, index);
			}
			return true;
		}

		/// <summary>
		/// The payload is one int index.
		/// </summary>
		public bool request_cash_key(ZNet.RemoteID remote, ZNet.CPackOption pkOption, int index)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_cash_key, pkOption);
			ZNet.Marshaler.Write(pkInfo, index);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Calls request_cash_key once per element, in array order.
		/// </summary>
		public bool request_cash_key(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, int index)
		{
			foreach(var remote in remotes) {
				request_cash_key (remote, pkOption, index);
			}
			return true;
		}

		/// <summary>
		/// index is written before key. The key string travels exactly as the caller supplies it.
		/// </summary>
		public bool request_cash_process(ZNet.RemoteID remote, ZNet.CPackOption pkOption, int index, string key)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_cash_process, pkOption);
			ZNet.Marshaler.Write(pkInfo, index);
			ZNet.Marshaler.Write(pkInfo, key);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Every remote receives the same index and key pair.
		/// </summary>
		public bool request_cash_process(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, int index, string key)
		{
			foreach(var remote in remotes) {
				request_cash_process (remote, pkOption, index, key);
			}
			return true;
		}

		/// <summary>
		/// group is a single byte, the whole payload.
		/// </summary>
		public bool request_gacha_adstime(ZNet.RemoteID remote, ZNet.CPackOption pkOption, byte group)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_gacha_adstime, pkOption);
			ZNet.Marshaler.Write(pkInfo, group);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Loops the ad-time request over the remotes.
		/// </summary>
		public bool request_gacha_adstime(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, byte group)
		{
			foreach(var remote in remotes) {
				request_gacha_adstime (remote, pkOption, group);
			}
			return true;
		}

		/// <summary>
		/// Only the group byte follows the header.
		/// </summary>
		public bool request_gacha_item(ZNet.RemoteID remote, ZNet.CPackOption pkOption, byte group)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_gacha_item, pkOption);
			ZNet.Marshaler.Write(pkInfo, group);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// One gacha request is built and sent per remote.
		/// </summary>
		public bool request_gacha_item(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, byte group)
		{
			foreach(var remote in remotes) {
				request_gacha_item (remote, pkOption, group);
			}
			return true;
		}

		/// <summary>
		/// The List&lt;int&gt; goes through RemoteClass.Marshaler rather than ZNet.Marshaler, so
		/// its encoding is whatever that class defines for an int list.
		/// </summary>
		public bool request_buy_item(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Collections.Generic.List<int> items)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_buy_item, pkOption);
			RemoteClass.Marshaler.Write(pkInfo, items);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// The items list is reserialized for each target.
		/// </summary>
		public bool request_buy_item(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Collections.Generic.List<int> items)
		{
			foreach(var remote in remotes) {
				request_buy_item (remote, pkOption, items);
			}
			return true;
		}

		/// <summary>
		/// A single int index forms the payload.
		/// </summary>
		public bool request_quest_reward(ZNet.RemoteID remote, ZNet.CPackOption pkOption, int index)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_quest_reward, pkOption);
			ZNet.Marshaler.Write(pkInfo, index);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Repeats the quest reward request for each remote.
		/// </summary>
		public bool request_quest_reward(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, int index)
		{
			foreach(var remote in remotes) {
				request_quest_reward (remote, pkOption, index);
			}
			return true;
		}

		/// <summary>
		/// Writes guest then google, both strings. Swapping them at a call site compiles and sends,
		/// so position is the only thing that tells them apart.
		/// </summary>
		public bool request_tran_login(ZNet.RemoteID remote, ZNet.CPackOption pkOption, string guest, string google)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_tran_login, pkOption);
			ZNet.Marshaler.Write(pkInfo, guest);
			ZNet.Marshaler.Write(pkInfo, google);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Each target receives both strings in the same order.
		/// </summary>
		public bool request_tran_login(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, string guest, string google)
		{
			foreach(var remote in remotes) {
				request_tran_login (remote, pkOption, guest, google);
			}
			return true;
		}

		/// <summary>
		/// Header-only: nothing beyond the packet type is sent.
		/// </summary>
		public bool request_time_now(ZNet.RemoteID remote, ZNet.CPackOption pkOption)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.request_time_now, pkOption);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Sends one header-only time request per remote.
		/// </summary>
		public bool request_time_now(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption)
		{
			foreach(var remote in remotes) {
				request_time_now (remote, pkOption);
			}
			return true;
		}

		/// <summary>
		/// The SCAlarm is written through RemoteClass.Marshaler as the sole payload.
		/// </summary>
		public bool response_alarm_server(ZNet.RemoteID remote, ZNet.CPackOption pkOption, RemoteClass.SCAlarm alarm)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_alarm_server, pkOption);
			RemoteClass.Marshaler.Write(pkInfo, alarm);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// The same alarm object is serialized separately for each remote.
		/// </summary>
		public bool response_alarm_server(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, RemoteClass.SCAlarm alarm)
		{
			foreach(var remote in remotes) {
				response_alarm_server (remote, pkOption, alarm);
			}
			return true;
		}

		/// <summary>
		/// Carries the same fields as sync_message plus btcolor, which sits between icon and msg. A
		/// reader of this type must expect the extra byte in that position.
		/// </summary>
		public bool response_chat_message(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid userid, string name, int icon, byte btcolor, string msg)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_chat_message, pkOption);
			ZNet.Marshaler.Write(pkInfo, userid);
			ZNet.Marshaler.Write(pkInfo, name);
			ZNet.Marshaler.Write(pkInfo, icon);
			ZNet.Marshaler.Write(pkInfo, btcolor);
			ZNet.Marshaler.Write(pkInfo, msg);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Sends one chat packet per listed remote, so broadcasting to N clients builds N messages.
		/// </summary>
		public bool response_chat_message(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid userid, string name, int icon, byte btcolor, string msg)
		{
			foreach(var remote in remotes) {
				response_chat_message (remote, pkOption, userid, name, icon, btcolor, msg);
			}
			return true;
		}

		/// <summary>
		/// Shares the userid, name, icon, btcolor prefix with response_chat_message but ends with
		/// an int index instead of a msg string.
		/// </summary>
		public bool response_chat_gesture(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid userid, string name, int icon, byte btcolor, int index)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_chat_gesture, pkOption);
			ZNet.Marshaler.Write(pkInfo, userid);
			ZNet.Marshaler.Write(pkInfo, name);
			ZNet.Marshaler.Write(pkInfo, icon);
			ZNet.Marshaler.Write(pkInfo, btcolor);
			ZNet.Marshaler.Write(pkInfo, index);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Each remote gets its own copy of the gesture broadcast.
		/// </summary>
		public bool response_chat_gesture(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid userid, string name, int icon, byte btcolor, int index)
		{
			foreach(var remote in remotes) {
				response_chat_gesture (remote, pkOption, userid, name, icon, btcolor, index);
			}
			return true;
		}

		/// <summary>
		/// Writes userid, newuser, then result, with the int result code last.
		/// </summary>
		public bool response_login(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid userid, bool newuser, int result)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_login, pkOption);
			ZNet.Marshaler.Write(pkInfo, userid);
			ZNet.Marshaler.Write(pkInfo, newuser);
			ZNet.Marshaler.Write(pkInfo, result);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Loops response_login over the remotes and ignores each send's bool.
		/// </summary>
		public bool response_login(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid userid, bool newuser, int result)
		{
			foreach(var remote in remotes) {
				response_login (remote, pkOption, userid, newuser, result);
			}
			return true;
		}

		/// <summary>
		/// The int result is the whole payload.
		/// </summary>
		public bool response_user_create(ZNet.RemoteID remote, ZNet.CPackOption pkOption, int result)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_user_create, pkOption);
			ZNet.Marshaler.Write(pkInfo, result);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Sends the same result code to every remote.
		/// </summary>
		public bool response_user_create(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, int result)
		{
			foreach(var remote in remotes) {
				response_user_create (remote, pkOption, result);
			}
			return true;
		}

		/// <summary>
		/// Writes the SCUserInfo object before the int result. In response_friend_reqprocess,
		/// response_daily_rank and response_game_result the result comes first instead.
		/// </summary>
		public bool response_user_info(ZNet.RemoteID remote, ZNet.CPackOption pkOption, RemoteClass.SCUserInfo userinfo, int result)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_user_info, pkOption);
			RemoteClass.Marshaler.Write(pkInfo, userinfo);
			ZNet.Marshaler.Write(pkInfo, result);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Reserializes userinfo and result for each target.
		/// </summary>
		public bool response_user_info(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, RemoteClass.SCUserInfo userinfo, int result)
		{
			foreach(var remote in remotes) {
				response_user_info (remote, pkOption, userinfo, result);
			}
			return true;
		}

		/// <summary>
		/// Only the int result follows the header.
		/// </summary>
		public bool response_user_update(ZNet.RemoteID remote, ZNet.CPackOption pkOption, int result)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_user_update, pkOption);
			ZNet.Marshaler.Write(pkInfo, result);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Each remote gets the same result packet.
		/// </summary>
		public bool response_user_update(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, int result)
		{
			foreach(var remote in remotes) {
				response_user_update (remote, pkOption, result);
			}
			return true;
		}

		/// <summary>
		/// The whole friends list goes to RemoteClass.Marshaler in a single call.
		/// </summary>
		public bool response_friend_reqlist(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Collections.Generic.List<RemoteClass.UserDataSync> friends)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_friend_reqlist, pkOption);
			RemoteClass.Marshaler.Write(pkInfo, friends);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// The list is written once per remote, so its contents at each send time are what each
		/// target receives.
		/// </summary>
		public bool response_friend_reqlist(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Collections.Generic.List<RemoteClass.UserDataSync> friends)
		{
			foreach(var remote in remotes) {
				response_friend_reqlist (remote, pkOption, friends);
			}
			return true;
		}

		/// <summary>
		/// Writes result, friendid, accept. It mirrors request_friend_reqprocess except that the
		/// leading userid Guid is replaced by an int result.
		/// </summary>
		public bool response_friend_reqprocess(ZNet.RemoteID remote, ZNet.CPackOption pkOption, int result, System.Guid friendid, bool accept)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_friend_reqprocess, pkOption);
			ZNet.Marshaler.Write(pkInfo, result);
			ZNet.Marshaler.Write(pkInfo, friendid);
			ZNet.Marshaler.Write(pkInfo, accept);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Fans the response out across the array in order.
		/// </summary>
		public bool response_friend_reqprocess(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, int result, System.Guid friendid, bool accept)
		{
			foreach(var remote in remotes) {
				response_friend_reqprocess (remote, pkOption, result, friendid, accept);
			}
			return true;
		}

		/// <summary>
		/// The friendid Guid is the only payload.
		/// </summary>
		public bool response_friend_reqfriend(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid friendid)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_friend_reqfriend, pkOption);
			ZNet.Marshaler.Write(pkInfo, friendid);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Sends the same friendid to every remote.
		/// </summary>
		public bool response_friend_reqfriend(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid friendid)
		{
			foreach(var remote in remotes) {
				response_friend_reqfriend (remote, pkOption, friendid);
			}
			return true;
		}

		/// <summary>
		/// access_list is passed whole to RemoteClass.Marshaler.
		/// </summary>
		public bool response_friend_access(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Collections.Generic.List<RemoteClass.SCAccess> access_list)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_friend_access, pkOption);
			RemoteClass.Marshaler.Write(pkInfo, access_list);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Each target gets its own serialization of the access list.
		/// </summary>
		public bool response_friend_access(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Collections.Generic.List<RemoteClass.SCAccess> access_list)
		{
			foreach(var remote in remotes) {
				response_friend_access (remote, pkOption, access_list);
			}
			return true;
		}

		/// <summary>
		/// Carries one Guid, the same layout as request_friend_poke but under a different packet
		/// type.
		/// </summary>
		public bool response_friend_poke(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid friendid)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_friend_poke, pkOption);
			ZNet.Marshaler.Write(pkInfo, friendid);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Repeats the poke response for each listed remote.
		/// </summary>
		public bool response_friend_poke(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid friendid)
		{
			foreach(var remote in remotes) {
				response_friend_poke (remote, pkOption, friendid);
			}
			return true;
		}

		/// <summary>
		/// The payload is friendid alone.
		/// </summary>
		public bool response_friend_kick(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid friendid)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_friend_kick, pkOption);
			ZNet.Marshaler.Write(pkInfo, friendid);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Sends the kick response to each remote in turn.
		/// </summary>
		public bool response_friend_kick(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid friendid)
		{
			foreach(var remote in remotes) {
				response_friend_kick (remote, pkOption, friendid);
			}
			return true;
		}

		/// <summary>
		/// One Guid makes up the payload.
		/// </summary>
		public bool response_friend_vote(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid friendid)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_friend_vote, pkOption);
			ZNet.Marshaler.Write(pkInfo, friendid);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Loops response_friend_vote over the array.
		/// </summary>
		public bool response_friend_vote(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid friendid)
		{
			foreach(var remote in remotes) {
				response_friend_vote (remote, pkOption, friendid);
			}
			return true;
		}

		/// <summary>
		/// Only the int result is sent.
		/// </summary>
		public bool response_friend_report(ZNet.RemoteID remote, ZNet.CPackOption pkOption, int result)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_friend_report, pkOption);
			ZNet.Marshaler.Write(pkInfo, result);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Every remote receives the same result code.
		/// </summary>
		public bool response_friend_report(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, int result)
		{
			foreach(var remote in remotes) {
				response_friend_report (remote, pkOption, result);
			}
			return true;
		}

		/// <summary>
		/// Two ints from ZNet.Marshaler (result, then point) are followed by two RemoteClass
		/// objects (reward, then assets). A reader must decode them in exactly that order.
		/// </summary>
		public bool response_daily_rank(ZNet.RemoteID remote, ZNet.CPackOption pkOption, int result, int point, RemoteClass.UserReward reward, RemoteClass.UserAssets assets)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_daily_rank, pkOption);
			ZNet.Marshaler.Write(pkInfo, result);
			ZNet.Marshaler.Write(pkInfo, point);
			RemoteClass.Marshaler.Write(pkInfo, reward);
			RemoteClass.Marshaler.Write(pkInfo, assets);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Each remote gets the full four-part payload, built anew each time.
		/// </summary>
		public bool response_daily_rank(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, int result, int point, RemoteClass.UserReward reward, RemoteClass.UserAssets assets)
		{
			foreach(var remote in remotes) {
				response_daily_rank (remote, pkOption, result, point, reward, assets);
			}
			return true;
		}

		/// <summary>
		/// The whole dictionary from Guid to CRoom goes to RemoteClass.Marshaler in one call, which
		/// handles its keys and values.
		/// </summary>
		public bool response_room_list(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Collections.Generic.Dictionary<System.Guid, RemoteClass.CRoom> room_list)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_room_list, pkOption);
			RemoteClass.Marshaler.Write(pkInfo, room_list);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// The same dictionary instance is serialized for every remote, so entries added during the
		/// loop reach only later targets.
		/// </summary>
		public bool response_room_list(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Collections.Generic.Dictionary<System.Guid, RemoteClass.CRoom> room_list)
		{
			foreach(var remote in remotes) {
				response_room_list (remote, pkOption, room_list);
			}
			return true;
		}

		/// <summary>
		/// The CRoom object is the entire payload.
		/// </summary>
		public bool response_room_info(ZNet.RemoteID remote, ZNet.CPackOption pkOption, RemoteClass.CRoom room)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_room_info, pkOption);
			RemoteClass.Marshaler.Write(pkInfo, room);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Sends the same room description to each remote.
		/// </summary>
		public bool response_room_info(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, RemoteClass.CRoom room)
		{
			foreach(var remote in remotes) {
				response_room_info (remote, pkOption, room);
			}
			return true;
		}

		/// <summary>
		/// Writes state as a byte, then starttime as a string. The time travels as text in whatever
		/// format the caller builds.
		/// </summary>
		public bool response_room_state(ZNet.RemoteID remote, ZNet.CPackOption pkOption, byte state, string starttime)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_room_state, pkOption);
			ZNet.Marshaler.Write(pkInfo, state);
			ZNet.Marshaler.Write(pkInfo, starttime);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Every listed remote receives the same state and start time.
		/// </summary>
		public bool response_room_state(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, byte state, string starttime)
		{
			foreach(var remote in remotes) {
				response_room_state (remote, pkOption, state, starttime);
			}
			return true;
		}
		
		/// <summary>
		/// Writes the CRoom, then the syncdata list, both through RemoteClass.Marshaler. The short
		/// List&lt;&gt; name here is the same type spelled out in full elsewhere.
		/// </summary>
		public bool response_game_start(ZNet.RemoteID remote, ZNet.CPackOption pkOption, RemoteClass.CRoom room, List<RemoteClass.RoomDataSync> syncdata)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_game_start, pkOption);
			RemoteClass.Marshaler.Write(pkInfo, room);
			RemoteClass.Marshaler.Write(pkInfo, syncdata);
			return PacketSend (remote, pkOption, pkInfo);
		}
		
		/// <summary>
		/// Loops response_game_start over the remotes, serializing room and syncdata once per
		/// target.
		/// </summary>
		public bool response_game_start(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, RemoteClass.CRoom room, List<RemoteClass.RoomDataSync> syncdata)
		{
			foreach(var remote in remotes) {
				response_game_start (remote, pkOption, room, syncdata);
			}
			return true;
		}

		/// <summary>
		/// userID is written before itemindex.
		/// </summary>
		public bool response_equip_item(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid userID, int itemindex)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_equip_item, pkOption);
			ZNet.Marshaler.Write(pkInfo, userID);
			ZNet.Marshaler.Write(pkInfo, itemindex);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Sends the same equip notice to every remote.
		/// </summary>
		public bool response_equip_item(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid userID, int itemindex)
		{
			foreach(var remote in remotes) {
				response_equip_item (remote, pkOption, userID, itemindex);
			}
			return true;
		}

		/// <summary>
		/// myID and userID are both Guids written in that order, so swapping them at the call site
		/// compiles unnoticed. The byte score comes last.
		/// </summary>
		public bool response_score(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid myID, System.Guid userID, byte score)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_score, pkOption);
			ZNet.Marshaler.Write(pkInfo, myID);
			ZNet.Marshaler.Write(pkInfo, userID);
			ZNet.Marshaler.Write(pkInfo, score);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Each remote gets its own copy of the two ids and the score.
		/// </summary>
		public bool response_score(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid myID, System.Guid userID, byte score)
		{
			foreach(var remote in remotes) {
				response_score (remote, pkOption, myID, userID, score);
			}
			return true;
		}

		/// <summary>
		/// Writes result (int), get_score (byte), total_score (int). get_score is limited to 0 to
		/// 255 by its type, while total_score can exceed that.
		/// </summary>
		public bool response_game_result(ZNet.RemoteID remote, ZNet.CPackOption pkOption, int result, byte get_score, int total_score)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_game_result, pkOption);
			ZNet.Marshaler.Write(pkInfo, result);
			ZNet.Marshaler.Write(pkInfo, get_score);
			ZNet.Marshaler.Write(pkInfo, total_score);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Repeats the result packet for every listed remote.
		/// </summary>
		public bool response_game_result(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, int result, byte get_score, int total_score)
		{
			foreach(var remote in remotes) {
				response_game_result (remote, pkOption, result, get_score, total_score);
			}
			return true;
		}

		/// <summary>
		/// userID goes through ZNet.Marshaler and the Sticker through RemoteClass.Marshaler, both
		/// into one message.
		/// </summary>
		public bool response_sticker(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid userID, RemoteClass.Sticker sticker)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_sticker, pkOption);
			ZNet.Marshaler.Write(pkInfo, userID);
			RemoteClass.Marshaler.Write(pkInfo, sticker);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Sends the same sticker broadcast to each remote.
		/// </summary>
		public bool response_sticker(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid userID, RemoteClass.Sticker sticker)
		{
			foreach(var remote in remotes) {
				response_sticker (remote, pkOption, userID, sticker);
			}
			return true;
		}

		/// <summary>
		/// Writes userID then the int index.
		/// </summary>
		public bool response_sticker_remove(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid userID, int index)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_sticker_remove, pkOption);
			ZNet.Marshaler.Write(pkInfo, userID);
			ZNet.Marshaler.Write(pkInfo, index);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Loops the removal notice across the remotes.
		/// </summary>
		public bool response_sticker_remove(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid userID, int index)
		{
			foreach(var remote in remotes) {
				response_sticker_remove (remote, pkOption, userID, index);
			}
			return true;
		}

		/// <summary>
		/// Writes result, index, then rand. The rand string is sent exactly as the caller provides
		/// it.
		/// </summary>
		public bool response_cash_key(ZNet.RemoteID remote, ZNet.CPackOption pkOption, int result, int index, string rand)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_cash_key, pkOption);
			ZNet.Marshaler.Write(pkInfo, result);
			ZNet.Marshaler.Write(pkInfo, index);
			ZNet.Marshaler.Write(pkInfo, rand);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Each remote gets the same three values, each in a freshly built packet.
		/// </summary>
		public bool response_cash_key(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, int result, int index, string rand)
		{
			foreach(var remote in remotes) {
				response_cash_key (remote, pkOption, result, index, rand);
			}
			return true;
		}

		/// <summary>
		/// The two ints come first, then the assets object through RemoteClass.Marshaler.
		/// </summary>
		public bool response_cash_process(ZNet.RemoteID remote, ZNet.CPackOption pkOption, int result, int index, RemoteClass.UserAssets assets)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_cash_process, pkOption);
			ZNet.Marshaler.Write(pkInfo, result);
			ZNet.Marshaler.Write(pkInfo, index);
			RemoteClass.Marshaler.Write(pkInfo, assets);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Sends the same cash result to every listed remote.
		/// </summary>
		public bool response_cash_process(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, int result, int index, RemoteClass.UserAssets assets)
		{
			foreach(var remote in remotes) {
				response_cash_process (remote, pkOption, result, index, assets);
			}
			return true;
		}

		/// <summary>
		/// Writes four parts in order: the int result, the SCScratch, the UserAssets, and the
		/// SCGacha list. The last three all go through RemoteClass.Marshaler.
		/// </summary>
		public bool response_gacha_item(ZNet.RemoteID remote, ZNet.CPackOption pkOption, int result, RemoteClass.SCScratch scratch, RemoteClass.UserAssets assets, System.Collections.Generic.List<RemoteClass.SCGacha> gacha)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_gacha_item, pkOption);
			ZNet.Marshaler.Write(pkInfo, result);
			RemoteClass.Marshaler.Write(pkInfo, scratch);
			RemoteClass.Marshaler.Write(pkInfo, assets);
			RemoteClass.Marshaler.Write(pkInfo, gacha);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// The four-part payload is rebuilt for each remote.
		/// </summary>
		public bool response_gacha_item(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, int result, RemoteClass.SCScratch scratch, RemoteClass.UserAssets assets, System.Collections.Generic.List<RemoteClass.SCGacha> gacha)
		{
			foreach(var remote in remotes) {
				response_gacha_item (remote, pkOption, result, scratch, assets, gacha);
			}
			return true;
		}

		/// <summary>
		/// Writes result, then assets, then the UserItem list.
		/// </summary>
		public bool response_buy_item(ZNet.RemoteID remote, ZNet.CPackOption pkOption, int result, RemoteClass.UserAssets assets, System.Collections.Generic.List<RemoteClass.UserItem> item)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_buy_item, pkOption);
			ZNet.Marshaler.Write(pkInfo, result);
			RemoteClass.Marshaler.Write(pkInfo, assets);
			RemoteClass.Marshaler.Write(pkInfo, item);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Loops response_buy_item over the array and ignores individual results.
		/// </summary>
		public bool response_buy_item(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, int result, RemoteClass.UserAssets assets, System.Collections.Generic.List<RemoteClass.UserItem> item)
		{
			foreach(var remote in remotes) {
				response_buy_item (remote, pkOption, result, assets, item);
			}
			return true;
		}

		/// <summary>
		/// result and quest are ints written first, followed by the assets object.
		/// </summary>
		public bool response_quest_reward(ZNet.RemoteID remote, ZNet.CPackOption pkOption, int result, int quest, RemoteClass.UserAssets assets)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_quest_reward, pkOption);
			ZNet.Marshaler.Write(pkInfo, result);
			ZNet.Marshaler.Write(pkInfo, quest);
			RemoteClass.Marshaler.Write(pkInfo, assets);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Each remote receives its own reward packet.
		/// </summary>
		public bool response_quest_reward(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, int result, int quest, RemoteClass.UserAssets assets)
		{
			foreach(var remote in remotes) {
				response_quest_reward (remote, pkOption, result, quest, assets);
			}
			return true;
		}

		/// <summary>
		/// The int result is the only payload.
		/// </summary>
		public bool response_tran_login(ZNet.RemoteID remote, ZNet.CPackOption pkOption, int result)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_tran_login, pkOption);
			ZNet.Marshaler.Write(pkInfo, result);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Sends the same result to every remote.
		/// </summary>
		public bool response_tran_login(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, int result)
		{
			foreach(var remote in remotes) {
				response_tran_login (remote, pkOption, result);
			}
			return true;
		}

		/// <summary>
		/// The time is sent as a string, so its format is whatever the caller passes.
		/// </summary>
		public bool response_time_now(ZNet.RemoteID remote, ZNet.CPackOption pkOption, string time)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.response_time_now, pkOption);
			ZNet.Marshaler.Write(pkInfo, time);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Repeats the time response for each remote.
		/// </summary>
		public bool response_time_now(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, string time)
		{
			foreach(var remote in remotes) {
				response_time_now (remote, pkOption, time);
			}
			return true;
		}

		/// <summary>
		/// The CRoom is the whole payload, written by RemoteClass.Marshaler.
		/// </summary>
		public bool room_lobby_makeroom(ZNet.RemoteID remote, ZNet.CPackOption pkOption, RemoteClass.CRoom room)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.room_lobby_makeroom, pkOption);
			RemoteClass.Marshaler.Write(pkInfo, room);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Sends the same room to each listed remote.
		/// </summary>
		public bool room_lobby_makeroom(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, RemoteClass.CRoom room)
		{
			foreach(var remote in remotes) {
				room_lobby_makeroom (remote, pkOption, room);
			}
			return true;
		}

		/// <summary>
		/// Writes roomID, then the UserDataSync of the joining user.
		/// </summary>
		public bool room_lobby_joinroom(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid roomID, RemoteClass.UserDataSync sync_user)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.room_lobby_joinroom, pkOption);
			ZNet.Marshaler.Write(pkInfo, roomID);
			RemoteClass.Marshaler.Write(pkInfo, sync_user);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Each remote gets its own serialization of the id and the sync object.
		/// </summary>
		public bool room_lobby_joinroom(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid roomID, RemoteClass.UserDataSync sync_user)
		{
			foreach(var remote in remotes) {
				room_lobby_joinroom (remote, pkOption, roomID, sync_user);
			}
			return true;
		}

		/// <summary>
		/// roomID precedes userID. Both are Guids, so their order at the call site is not checked
		/// by the compiler.
		/// </summary>
		public bool room_lobby_outroom(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid roomID, System.Guid userID)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.room_lobby_outroom, pkOption);
			ZNet.Marshaler.Write(pkInfo, roomID);
			ZNet.Marshaler.Write(pkInfo, userID);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Loops room_lobby_outroom over the array.
		/// </summary>
		public bool room_lobby_outroom(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid roomID, System.Guid userID)
		{
			foreach(var remote in remotes) {
				room_lobby_outroom (remote, pkOption, roomID, userID);
			}
			return true;
		}

		/// <summary>
		/// Writes roomID, then the status byte, the same layout as request_room_state under a
		/// different packet type.
		/// </summary>
		public bool room_lobby_statusroom(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid roomID, byte status)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.room_lobby_statusroom, pkOption);
			ZNet.Marshaler.Write(pkInfo, roomID);
			ZNet.Marshaler.Write(pkInfo, status);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Sends the same status change to every remote.
		/// </summary>
		public bool room_lobby_statusroom(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid roomID, byte status)
		{
			foreach(var remote in remotes) {
				room_lobby_statusroom (remote, pkOption, roomID, status);
			}
			return true;
		}

		/// <summary>
		/// The only method without an array overload, so reaching several remotes means the caller
		/// loops. It carries an SCAlarm like response_alarm_server, but under a different Define
		/// value, so a receiver tells them apart by packet type.
		/// </summary>
		public bool server_to_alarm(ZNet.RemoteID remote, ZNet.CPackOption pkOption, RemoteClass.SCAlarm alarm)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.server_to_alarm, pkOption);
			RemoteClass.Marshaler.Write(pkInfo, alarm);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Writes userid, the type byte, then data as a string. The data text is sent as given,
		/// with no length limit applied here.
		/// </summary>
		public bool bug_report(ZNet.RemoteID remote, ZNet.CPackOption pkOption, System.Guid userid, byte type, string data)
		{
			var pkInfo = new ZNet.CMessage();
			(pkInfo as ZNet.CMessage).WriteStart((ZNet.PacketType)Rmi.Define.bug_report, pkOption);
			ZNet.Marshaler.Write(pkInfo, userid);
			ZNet.Marshaler.Write(pkInfo, type);
			ZNet.Marshaler.Write(pkInfo, data);
			return PacketSend (remote, pkOption, pkInfo);
		}

		/// <summary>
		/// Sends the same bug report to each remote and returns true once the loop finishes.
		/// </summary>
		public bool bug_report(ZNet.RemoteID[] remotes, ZNet.CPackOption pkOption, System.Guid userid, byte type, string data)
		{
			foreach(var remote in remotes) {
				bug_report (remote, pkOption, userid, type, data);
			}
			return true;
		}
	}
}
