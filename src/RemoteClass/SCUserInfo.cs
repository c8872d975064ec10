using System.Collections.Generic;

namespace RemoteClass
{
	/// <summary>
	/// Everything the server keeps for a user, sent after login: profile, currencies, owned items,
	/// icons and stickers, and the friends.
	/// </summary>
	public class SCUserInfo
	{
		public UserDataSync userinfo = new UserDataSync();
		public UserAssets userassets = new UserAssets();
		public List<UserItem> useritem = new List<UserItem>();
		public List<int> usericon = new List<int>();
		public List<int> usersticker = new List<int>();
		public List<UserDataSync> friendinfo = new List<UserDataSync>();
	}
}
