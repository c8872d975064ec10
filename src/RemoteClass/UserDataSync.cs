using System;
using ZNet;

namespace RemoteClass
{
	/// <summary>
	/// One player's profile as it travels between client and server: the user update, the friend
	/// and request lists, and the players of a room.
	/// </summary>
	public class UserDataSync
	{
		public RemoteID remoteID;
		public Guid userID;
		public string userNick = string.Empty;
		public int userIcon;
		public int userRank;
		public byte userAge;
		public byte userColor;
		public string userGender = string.Empty;
		public string userInst1 = string.Empty;
		public string userInst2 = string.Empty;
		public string userInst3 = string.Empty;
		public string userInst4 = string.Empty;
		public string userInst5 = string.Empty;
		public string userInst6 = string.Empty;
		public string userAbout = string.Empty;
	}
}
