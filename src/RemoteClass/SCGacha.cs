namespace RemoteClass
{
	/// <summary>
	/// One item won on a scratch card. An item already owned is not added again; price is what it
	/// is worth instead.
	/// </summary>
	public class SCGacha
	{
		public int itemindex;
		public bool have;
		public short price;
	}
}
