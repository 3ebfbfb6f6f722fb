using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Awakens a footballer with the chosen items ([item id, count] pairs); the answer holds the
	/// footballer after it and the user's items.
	/// </summary>
	public class MessageAwakening : MessageBase
	{
		private int m_userFootballerId;
		private int[][] m_useItemStacks;

		public OwnedFootballerData m_OwnedFootballer;
		public List<UserItemStack> m_UserItemStacks;

		public MessageAwakening(CallbackDelegate callback, int userFootballerId, int[][] useItemStacks)
			: base(Api.awakening, callback)
		{
			m_userFootballerId = userFootballerId;
			m_useItemStacks = useItemStacks;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = UriSSL;
			data = CreateSendDataDictionary();
			data.Add("user_footballer_id", m_userFootballerId);
			data.Add("use_item_stacks", m_useItemStacks);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			if (!JsonHelper.FromJson(data, out m_OwnedFootballer, "user_footballer"))
			{
				return false;
			}
			return JsonList.Read(data, "user_item_stacks", out m_UserItemStacks);
		}
	}
}
