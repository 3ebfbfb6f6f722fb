/*
 * Requests one page of the user's exchange history and stores the current page, page count, page
 * size and the history entries from the reply. The requested page goes out as page, and the
 * reply's now_page lands in mNowPage.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetExchangeHistories : Message
	{
		private int m_page;

		public int mNowPage;

		public int mMaxPage;

		public int mCountPerPage;

		public List<UserExchangeHistory> mUserExchangeHistories;

		public MessageGetExchangeHistories(MessageCallback callback, int page)
			: base(ApiType.GetExchangeHistories, callback, null)
		{
			m_page = page;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = getApiBaseURL(base.api_path_);
			data = getDefaultRequestData();
			if (data != null)
			{
				data.Add("page", m_page);
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			if (!readBasicData(data, "now_page", out mNowPage))
			{
				return false;
			}
			if (!readBasicData(data, "max_page", out mMaxPage))
			{
				return false;
			}
			if (!readBasicData(data, "count_per_page", out mCountPerPage))
			{
				return false;
			}
			List<object> outArray = null;
			if (!readBasicData(data, "user_exchange_histories", out outArray))
			{
				return false;
			}
			// A null array leaves mUserExchangeHistories as it was, null on a fresh message,
			// rather than making it empty. One entry that fails to parse fails the whole callback,
			// and entries added before it stay in the new list.
			if (outArray != null)
			{
				mUserExchangeHistories = new List<UserExchangeHistory>();
				for (int i = 0; i < outArray.Count; i++)
				{
					IDictionary dictionary = outArray[i] as IDictionary;
					UserExchangeHistory result;
					if (!JsonHelper.FromJson(dictionary, out result))
					{
						return false;
					}
					mUserExchangeHistories.Add(result);
				}
			}
			return true;
		}
	}
}
