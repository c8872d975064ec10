using System;

namespace RemoteClass
{
	/// <summary>
	/// How a room was made: the host, the theme index and the game mode. time is set by the server
	/// when the host starts the countdown.
	/// </summary>
	public class CRoomMakeInfo
	{
		public Guid userID;
		public int Index;
		public byte mode;
		public string time = string.Empty;

		public void From(Guid userid, int index, byte _mode)
		{
			userID = userid;
			Index = index;
			mode = _mode;
		}
	}
}
