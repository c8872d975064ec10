namespace RemoteClass
{
	/// <summary>
	/// An owned item with the menu and part it is listed under.
	/// </summary>
	public class UserItem
	{
		public int itemindex;
		public byte itemmenu;
		public byte itempart;
	}
}
