/*
 * Requests one page of cheering history. On success it stores the server's current page, page
 * count, page size and the history entries. The page number given to the constructor is sent as
 * page, while the reply's now_page is read back separately into mNowPage.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetCheeringHistories : Message
	{
		private int m_page;

		public int mNowPage;

		public int mMaxPage;

		public int mCountPerPage;

		public List<CheeringHistory> mCheeringHistories;

		public MessageGetCheeringHistories(MessageCallback _callback, int page)
			: base(ApiType.GetCheeringHistories, _callback, null)
		{
			m_page = page;
		}

		protected override bool SendContent(ref string _url, ref IDictionary _data)
		{
			_url = getApiBaseURL(base.api_path_);
			_data = getDefaultRequestData();
			if (_data != null)
			{
				_data.Add("page", m_page);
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
			if (!readBasicData(data, "cheering_histories", out outArray))
			{
				return false;
			}
			// When the array is null, mCheeringHistories keeps its prior value, which is null on a
			// new message, and each entry must parse or the callback fails.
			if (outArray != null)
			{
				mCheeringHistories = new List<CheeringHistory>();
				for (int i = 0; i < outArray.Count; i++)
				{
					IDictionary dictionary = outArray[i] as IDictionary;
					CheeringHistory result;
					if (!JsonHelper.FromJson(dictionary, out result))
					{
						return false;
					}
					mCheeringHistories.Add(result);
				}
			}
			return true;
		}
	}
}
