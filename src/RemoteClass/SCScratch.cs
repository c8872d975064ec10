namespace RemoteClass
{
	/// <summary>
	/// A scratch card: the three icons shown and the prize rank (1 and 2 gold, 3 and above items).
	/// </summary>
	public class SCScratch
	{
		public byte r1;
		public byte r2;
		public byte r3;
		public byte rank;
	}
}
