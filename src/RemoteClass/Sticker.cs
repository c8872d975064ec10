namespace RemoteClass
{
	/// <summary>
	/// A sticker placed on the dress room: its instance, its sticker table index and its position.
	/// </summary>
	public class Sticker
	{
		public int instance;
		public int index;
		public float x;
		public float y;
	}
}
