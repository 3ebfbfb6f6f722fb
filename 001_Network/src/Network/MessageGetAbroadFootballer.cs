using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Brings a footballer back from the study-abroad slot; the answer holds him after the
	/// training, the slots and tickets left and the campaign's experience coefficient.
	/// </summary>
	public class MessageGetAbroadFootballer : MessageBase
	{
		private int m_abroadSlot;

		public OwnedFootballerData mUserFootballer;
		public List<UserAbroad> mUserAbroads;
		public List<UserItemStack> mUserItemStacks;
		public int mFootballerExpCampaignCoefficient;

		public MessageGetAbroadFootballer(Delegate callback, int abroadSlot)
			: base(Api.aJSON_GAF, callback)
		{
			m_abroadSlot = abroadSlot;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = UriSSL;
			data = CreateSendDataDictionary();
			data.Add("abroad_slot", m_abroadSlot);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			return JsonHelper.FromJson(data, out mUserFootballer, "user_footballer")
				&& TryGetValue(data, "footballer_exp_campaign_coefficient", out mFootballerExpCampaignCoefficient)
				&& JsonList.Read(data, "user_abroads", out mUserAbroads)
				&& JsonList.Read(data, "user_item_stacks", out mUserItemStacks);
		}
	}
}
