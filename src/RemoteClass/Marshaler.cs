using System;
using System.Collections.Generic;
using ZNet;

namespace RemoteClass
{
	/// <summary>
	/// Writes and reads the protocol classes field by field, in declaration order, and their lists
	/// as a count followed by the entries. A null class is written as an empty one.
	/// </summary>
	public static class Marshaler
	{
		delegate void ReadOne<T>(CMessage msg, out T value);

		static void WriteList<T>(CMessage msg, List<T> list, Action<CMessage, T> write)
		{
			ZNet.Marshaler.Write(msg, list == null ? 0 : list.Count);
			if (list == null) return;
			foreach (T value in list) write(msg, value);
		}

		static List<T> ReadList<T>(CMessage msg, ReadOne<T> read)
		{
			int count;
			ZNet.Marshaler.Read(msg, out count);
			List<T> list = new List<T>();
			for (int i = 0; i < count; i++)
			{
				T value;
				read(msg, out value);
				list.Add(value);
			}
			return list;
		}

		public static void Write(CMessage msg, UserDataSync b)
		{
			if (b == null) b = new UserDataSync();
			ZNet.Marshaler.Write(msg, (int)b.remoteID);
			ZNet.Marshaler.Write(msg, b.userID);
			ZNet.Marshaler.Write(msg, b.userNick);
			ZNet.Marshaler.Write(msg, b.userIcon);
			ZNet.Marshaler.Write(msg, b.userRank);
			ZNet.Marshaler.Write(msg, b.userAge);
			ZNet.Marshaler.Write(msg, b.userColor);
			ZNet.Marshaler.Write(msg, b.userGender);
			ZNet.Marshaler.Write(msg, b.userInst1);
			ZNet.Marshaler.Write(msg, b.userInst2);
			ZNet.Marshaler.Write(msg, b.userInst3);
			ZNet.Marshaler.Write(msg, b.userInst4);
			ZNet.Marshaler.Write(msg, b.userInst5);
			ZNet.Marshaler.Write(msg, b.userInst6);
			ZNet.Marshaler.Write(msg, b.userAbout);
		}

		public static void Read(CMessage msg, out UserDataSync b)
		{
			b = new UserDataSync();
			int remote;
			ZNet.Marshaler.Read(msg, out remote);
			b.remoteID = (RemoteID)remote;
			ZNet.Marshaler.Read(msg, out b.userID);
			ZNet.Marshaler.Read(msg, out b.userNick);
			ZNet.Marshaler.Read(msg, out b.userIcon);
			ZNet.Marshaler.Read(msg, out b.userRank);
			ZNet.Marshaler.Read(msg, out b.userAge);
			ZNet.Marshaler.Read(msg, out b.userColor);
			ZNet.Marshaler.Read(msg, out b.userGender);
			ZNet.Marshaler.Read(msg, out b.userInst1);
			ZNet.Marshaler.Read(msg, out b.userInst2);
			ZNet.Marshaler.Read(msg, out b.userInst3);
			ZNet.Marshaler.Read(msg, out b.userInst4);
			ZNet.Marshaler.Read(msg, out b.userInst5);
			ZNet.Marshaler.Read(msg, out b.userInst6);
			ZNet.Marshaler.Read(msg, out b.userAbout);
		}

		public static void Write(CMessage msg, RoomDataSync b)
		{
			if (b == null) b = new RoomDataSync();
			ZNet.Marshaler.Write(msg, b.userid);
			ZNet.Marshaler.Write(msg, b.username);
			ZNet.Marshaler.Write(msg, b.usericon);
			ZNet.Marshaler.Write(msg, b.background);
			ZNet.Marshaler.Write(msg, b.autobot);
			Write(msg, b.equip);
			ZNet.Marshaler.Write(msg, b.score == null ? 0 : b.score.Count);
			if (b.score == null) return;
			foreach (KeyValuePair<Guid, byte> pair in b.score)
			{
				ZNet.Marshaler.Write(msg, pair.Key);
				ZNet.Marshaler.Write(msg, pair.Value);
			}
		}

		public static void Read(CMessage msg, out RoomDataSync b)
		{
			b = new RoomDataSync();
			ZNet.Marshaler.Read(msg, out b.userid);
			ZNet.Marshaler.Read(msg, out b.username);
			ZNet.Marshaler.Read(msg, out b.usericon);
			ZNet.Marshaler.Read(msg, out b.background);
			ZNet.Marshaler.Read(msg, out b.autobot);
			Read(msg, out b.equip);
			int count;
			ZNet.Marshaler.Read(msg, out count);
			for (int i = 0; i < count; i++)
			{
				Guid key;
				byte value;
				ZNet.Marshaler.Read(msg, out key);
				ZNet.Marshaler.Read(msg, out value);
				b.score[key] = value;
			}
		}

		public static void Write(CMessage msg, SCUserInfo b)
		{
			if (b == null) b = new SCUserInfo();
			Write(msg, b.userinfo);
			Write(msg, b.userassets);
			Write(msg, b.useritem);
			Write(msg, b.usericon);
			Write(msg, b.usersticker);
			Write(msg, b.friendinfo);
		}

		public static void Read(CMessage msg, out SCUserInfo b)
		{
			b = new SCUserInfo();
			Read(msg, out b.userinfo);
			Read(msg, out b.userassets);
			Read(msg, out b.useritem);
			Read(msg, out b.usericon);
			Read(msg, out b.usersticker);
			Read(msg, out b.friendinfo);
		}

		public static void Write(CMessage msg, SCAccess b)
		{
			ZNet.Marshaler.Write(msg, b == null ? Guid.Empty : b.userID);
		}

		public static void Read(CMessage msg, out SCAccess b)
		{
			b = new SCAccess();
			ZNet.Marshaler.Read(msg, out b.userID);
		}

		public static void Write(CMessage msg, SCScratch b)
		{
			if (b == null) b = new SCScratch();
			ZNet.Marshaler.Write(msg, b.r1);
			ZNet.Marshaler.Write(msg, b.r2);
			ZNet.Marshaler.Write(msg, b.r3);
			ZNet.Marshaler.Write(msg, b.rank);
		}

		public static void Read(CMessage msg, out SCScratch b)
		{
			b = new SCScratch();
			ZNet.Marshaler.Read(msg, out b.r1);
			ZNet.Marshaler.Read(msg, out b.r2);
			ZNet.Marshaler.Read(msg, out b.r3);
			ZNet.Marshaler.Read(msg, out b.rank);
		}

		public static void Write(CMessage msg, SCGacha b)
		{
			if (b == null) b = new SCGacha();
			ZNet.Marshaler.Write(msg, b.itemindex);
			ZNet.Marshaler.Write(msg, b.have);
			ZNet.Marshaler.Write(msg, b.price);
		}

		public static void Read(CMessage msg, out SCGacha b)
		{
			b = new SCGacha();
			ZNet.Marshaler.Read(msg, out b.itemindex);
			ZNet.Marshaler.Read(msg, out b.have);
			ZNet.Marshaler.Read(msg, out b.price);
		}

		public static void Write(CMessage msg, SCAlarm b)
		{
		}

		public static void Read(CMessage msg, out SCAlarm b)
		{
			b = new SCAlarm();
		}

		public static void Write(CMessage msg, UserAssets b)
		{
			if (b == null) b = new UserAssets();
			ZNet.Marshaler.Write(msg, b.gold);
			ZNet.Marshaler.Write(msg, b.powder);
			ZNet.Marshaler.Write(msg, b.ticket);
		}

		public static void Read(CMessage msg, out UserAssets b)
		{
			b = new UserAssets();
			ZNet.Marshaler.Read(msg, out b.gold);
			ZNet.Marshaler.Read(msg, out b.powder);
			ZNet.Marshaler.Read(msg, out b.ticket);
		}

		public static void Write(CMessage msg, UserItem b)
		{
			if (b == null) b = new UserItem();
			ZNet.Marshaler.Write(msg, b.itemindex);
			ZNet.Marshaler.Write(msg, b.itemmenu);
			ZNet.Marshaler.Write(msg, b.itempart);
		}

		public static void Read(CMessage msg, out UserItem b)
		{
			b = new UserItem();
			ZNet.Marshaler.Read(msg, out b.itemindex);
			ZNet.Marshaler.Read(msg, out b.itemmenu);
			ZNet.Marshaler.Read(msg, out b.itempart);
		}

		public static void Write(CMessage msg, UserReward b)
		{
			ZNet.Marshaler.Write(msg, b == null ? 0 : b.rewardcount);
		}

		public static void Read(CMessage msg, out UserReward b)
		{
			b = new UserReward();
			ZNet.Marshaler.Read(msg, out b.rewardcount);
		}

		public static void Write(CMessage msg, CRoom b)
		{
			if (b == null) b = new CRoom();
			ZNet.Marshaler.Write(msg, b.roomID);
			ZNet.Marshaler.Write(msg, b.status);
			Write(msg, b.users);
			Write(msg, b.makeinfo);
		}

		public static void Read(CMessage msg, out CRoom b)
		{
			b = new CRoom();
			ZNet.Marshaler.Read(msg, out b.roomID);
			ZNet.Marshaler.Read(msg, out b.status);
			Read(msg, out b.users);
			Read(msg, out b.makeinfo);
		}

		public static void Write(CMessage msg, CRoomMakeInfo b)
		{
			if (b == null) b = new CRoomMakeInfo();
			ZNet.Marshaler.Write(msg, b.userID);
			ZNet.Marshaler.Write(msg, b.Index);
			ZNet.Marshaler.Write(msg, b.mode);
			ZNet.Marshaler.Write(msg, b.time);
		}

		public static void Read(CMessage msg, out CRoomMakeInfo b)
		{
			b = new CRoomMakeInfo();
			ZNet.Marshaler.Read(msg, out b.userID);
			ZNet.Marshaler.Read(msg, out b.Index);
			ZNet.Marshaler.Read(msg, out b.mode);
			ZNet.Marshaler.Read(msg, out b.time);
		}

		public static void Write(CMessage msg, Sticker b)
		{
			if (b == null) b = new Sticker();
			ZNet.Marshaler.Write(msg, b.instance);
			ZNet.Marshaler.Write(msg, b.index);
			ZNet.Marshaler.Write(msg, b.x);
			ZNet.Marshaler.Write(msg, b.y);
		}

		public static void Read(CMessage msg, out Sticker b)
		{
			b = new Sticker();
			ZNet.Marshaler.Read(msg, out b.instance);
			ZNet.Marshaler.Read(msg, out b.index);
			ZNet.Marshaler.Read(msg, out b.x);
			ZNet.Marshaler.Read(msg, out b.y);
		}

		public static void Write(CMessage msg, List<int> b) { WriteList(msg, b, ZNet.Marshaler.Write); }
		public static void Read(CMessage msg, out List<int> b) { b = ReadList<int>(msg, ZNet.Marshaler.Read); }
		public static void Write(CMessage msg, List<UserDataSync> b) { WriteList(msg, b, Write); }
		public static void Read(CMessage msg, out List<UserDataSync> b) { b = ReadList<UserDataSync>(msg, Read); }
		public static void Write(CMessage msg, List<RoomDataSync> b) { WriteList(msg, b, Write); }
		public static void Read(CMessage msg, out List<RoomDataSync> b) { b = ReadList<RoomDataSync>(msg, Read); }
		public static void Write(CMessage msg, List<SCAccess> b) { WriteList(msg, b, Write); }
		public static void Read(CMessage msg, out List<SCAccess> b) { b = ReadList<SCAccess>(msg, Read); }
		public static void Write(CMessage msg, List<SCGacha> b) { WriteList(msg, b, Write); }
		public static void Read(CMessage msg, out List<SCGacha> b) { b = ReadList<SCGacha>(msg, Read); }
		public static void Write(CMessage msg, List<UserItem> b) { WriteList(msg, b, Write); }
		public static void Read(CMessage msg, out List<UserItem> b) { b = ReadList<UserItem>(msg, Read); }

		public static void Write(CMessage msg, Dictionary<Guid, CRoom> b)
		{
			ZNet.Marshaler.Write(msg, b == null ? 0 : b.Count);
			if (b == null) return;
			foreach (KeyValuePair<Guid, CRoom> pair in b)
			{
				ZNet.Marshaler.Write(msg, pair.Key);
				Write(msg, pair.Value);
			}
		}

		public static void Read(CMessage msg, out Dictionary<Guid, CRoom> b)
		{
			b = new Dictionary<Guid, CRoom>();
			int count;
			ZNet.Marshaler.Read(msg, out count);
			for (int i = 0; i < count; i++)
			{
				Guid key;
				CRoom value;
				ZNet.Marshaler.Read(msg, out key);
				Read(msg, out value);
				b[key] = value;
			}
		}
	}
}
