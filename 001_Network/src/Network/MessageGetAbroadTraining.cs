using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Loads the user's study-abroad slots and the abroad tickets he holds; with a version list,
	/// also the master versions to update.
	/// </summary>
	public class MessageGetAbroadTraining : MessageBase
	{
		public List<UserAbroad> mUserAbroads;
		public List<UserItemStack> mUserItemStacks;
		public List<Versions> mVersionsList;

		public MessageGetAbroadTraining(Delegate callback, List<string> versionList)
			: base(Api.aJSON_GAB, callback, null, versionList)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = UriSSL;
			data = CreateSendDataDictionary();
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			return JsonList.Read(data, "user_abroads", out mUserAbroads)
				&& JsonList.Read(data, "user_item_stacks", out mUserItemStacks)
				&& JsonList.Read(data, "versions", out mVersionsList);
		}
	}
}
