namespace RemoteClass
{
	/// <summary>
	/// A user's currencies as the server holds them.
	/// </summary>
	public class UserAssets
	{
		public int gold;
		public int powder;
		public byte ticket;
	}
}
