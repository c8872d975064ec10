namespace RemoteClass
{
	/// <summary>
	/// The daily rank reward. A count of 0 means there is nothing to collect.
	/// </summary>
	public class UserReward
	{
		public int rewardcount;
	}
}
