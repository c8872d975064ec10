namespace RemoteClass
{
	/// <summary>
	/// A server notice. The client reads none of its contents.
	/// </summary>
	public class SCAlarm
	{
	}
}
