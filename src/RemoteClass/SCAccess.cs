using System;

namespace RemoteClass
{
	/// <summary>
	/// A friend or requester who is online now.
	/// </summary>
	public class SCAccess
	{
		public Guid userID;
	}
}
