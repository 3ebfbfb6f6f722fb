/*
 * Requests the user's box items with an optional limit, filter type and offset, then parses the
 * item list and three counts. Each nullable argument becomes a request key only when it has a
 * value, so a null argument is simply left out of the request.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetUserBoxItems : EntryMessageBase
	{
		private int?					m_limit;
		private int?					m_filterType;
		private int?					m_offset;
		public List<UserBox>			mItems;
		public int						mUserClubhouseCnt;
		public int						mTotalCount;
		public int						mFootballerCount;

		public MessageGetUserBoxItems(CallbackDelegate callback, int? limit, int? filter_type, int? offset) :
			base(CommandDefine.GET_USER_BOX_ITEMS, callback)
		{
			m_limit			= limit;
			m_filterType	= filter_type;
			m_offset		= offset;
		}

		protected override bool		SendContent( ref string url, ref IDictionary data)
		{
			url		= ParamURL;
			data	= ParamData;

			if(data != null)
			{
				if (m_limit.HasValue)
				{
					data.Add("limit", m_limit.Value);
				}
				if (m_filterType.HasValue)
				{
					data.Add("filter_type", m_filterType.Value);
				}
				if (m_offset.HasValue)
				{
					data.Add("offset", m_offset.Value);
				}
			}
			return true;
		}

		protected override bool		CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;
			// The list is replaced before parsing, so if GetList yields null, mItems ends up empty
			// rather than null or stale.
			mItems = new List<UserBox>();
			List<object> objs = null;
			if (GetList(data, "items", out objs) == false) return false;
			if (objs != null)
			{
				for (int i = 0; i < objs.Count; i++)
				{
					IDictionary dataIn = objs[i] as IDictionary;
					// A non-dictionary entry rejects the whole reply, and so does an entry that
					// fails to parse.
					if (dataIn == null) return false;
					UserBox userBox;
					if (JsonHelper.FromJson(dataIn, out userBox) == false) return false;
					mItems.Add(userBox);
				}
			}
			// The counts are read after the list, so a failure here still leaves the parsed items
			// in mItems.
			if (GetData(data, "user_clubhouse_cnt", out mUserClubhouseCnt) == false) return false;
			if (GetData(data, "total_count", out mTotalCount) == false) return false;
			if (GetData(data, "footballer_count", out mFootballerCount) == false) return false;
			return true;
		}
	}
}
