using System;
using System.Collections.Generic;

namespace RemoteClass
{
	/// <summary>
	/// A game room: its state (0 idle, 1 ready, 2 run), its players in order of arrival, and how
	/// and by whom it was made.
	/// </summary>
	public class CRoom
	{
		public Guid roomID;
		public byte status;
		public List<UserDataSync> users = new List<UserDataSync>();
		public CRoomMakeInfo makeinfo = new CRoomMakeInfo();
	}
}
