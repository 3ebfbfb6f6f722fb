/*
 * Fetches the people the user can chat with: friends and guild members. CallbackNetworkContent
 * parses the friends array, then the guild_members array, and returns false on the first entry
 * that fails.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetChatMember : Message
	{
		public List<Friend> mFriends { get; private set; }

		public List<GuildMember> mGuildMembers { get; private set; }

		public MessageGetChatMember(MessageCallback callback)
			: base(ApiType.GetChatMember, callback, null)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = getApiBaseURL(base.api_path_);
			data = getDefaultRequestData();
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			List<object> outArray = null;
			if (!readBasicData(data, "friends", out outArray))
			{
				return false;
			}
			if (outArray != null)
			{
				mFriends = new List<Friend>();
				for (int i = 0; i < outArray.Count; i++)
				{
					IDictionary dictionary = outArray[i] as IDictionary;
					Friend result;
					if (!JsonHelper.FromJson(dictionary, out result))
					{
						return false;
					}
					mFriends.Add(result);
				}
			}
			if (!readBasicData(data, "guild_members", out List<object> outArray2))
			{
				return false;
			}
			// mFriends stays as it was when its array is null. mGuildMembers instead gets a fresh
			// list that is assigned even when empty, and only after every entry has parsed.
			List<GuildMember> list = new List<GuildMember>();
			if (outArray2 != null)
			{
				foreach (object item in outArray2)
				{
					// Entries that are not dictionaries fail the callback here.
					IDictionary dictionary2 = item as IDictionary;
					if (dictionary2 == null)
					{
						return false;
					}
					GuildMember result2;
					if (!JsonHelper.FromJson(dictionary2, out result2))
					{
						return false;
					}
					list.Add(result2);
				}
			}
			mGuildMembers = list;
			return true;
		}
	}
}
