/*
 * Requests one page of the user's box history, optionally narrowed to one type. It reads back the
 * paging values, the page's entries and two totals. Keys are read in a fixed order and the first
 * missing one stops parsing, while fields read earlier keep their new values.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetUserBoxHistories : EntryMessageBase
	{
		private int														m_page;
		/// <summary>
		/// Null means no "type" key is sent at all.
		/// </summary>
		private int?													m_type;
		public int														mNowPage;
		public int														mMaxPage;
		public int														mCountPerPage;
		public List<UserBoxHistory>										mUserBoxHistories;
		public int														mTotalCount;
		public int														mFootballerCount;

		public MessageGetUserBoxHistories(CallbackDelegate callback, int page, int? type) : base(CommandDefine.GET_USER_BOX_HISTORIES, callback)
		{
			m_page			= page;
			m_type			= type;
		}

		protected override bool		SendContent( ref string url, ref IDictionary data)
		{
			url		= ParamURL;
			data	= ParamData;

			if(data != null)
			{
				data.Add("page", m_page);

				if (m_type.HasValue) data.Add("type", m_type.Value);
			}
			return true;
		}

		protected override bool		CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;
			if (GetData(data, "now_page", out mNowPage) == false) return false;
			if (GetData(data, "max_page", out mMaxPage) == false) return false;
			if (GetData(data, "count_per_page", out mCountPerPage) == false) return false;
			List<object> objs = null;
			if (GetList(data, "user_box_histories", out objs) == false) return false;
			if (objs != null)
			{
				// The list is rebuilt only when the reply carries one; otherwise the field keeps
				// whatever it held before.
				mUserBoxHistories = new List<UserBoxHistory>();
				for (int i = 0; i < objs.Count; i++)
				{
					IDictionary dataIn = objs[i] as IDictionary;
					UserBoxHistory userBoxHistory;
					// One bad entry rejects the whole reply, and the partly filled list stays in
					// the field.
					if (JsonHelper.FromJson(dataIn, out userBoxHistory) == false) return false;
					mUserBoxHistories.Add(userBoxHistory);
				}
			}
			if (GetData(data, "total_count", out mTotalCount) == false) return false;
			if (GetData(data, "footballer_count", out mFootballerCount) == false) return false;
			return true;
		}
	}
}
