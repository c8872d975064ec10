using System;
using System.Collections.Generic;

namespace RemoteClass
{
	/// <summary>
	/// One seat of a game: the player or bot, the items worn, and the score given to each other seat.
	/// </summary>
	public class RoomDataSync
	{
		public Guid userid;
		public string username = string.Empty;
		public int usericon;
		public int background;
		public bool autobot;
		public List<int> equip = new List<int>();
		public Dictionary<Guid, byte> score = new Dictionary<Guid, byte>();
	}
}
