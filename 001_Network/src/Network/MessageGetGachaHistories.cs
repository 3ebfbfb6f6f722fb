/*
 * Requests one page of gacha history and exposes the page numbers, page size and entries through
 * read-only properties. The three integers are read into locals and copied to the properties one
 * by one, so a failed read leaves later properties untouched.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetGachaHistories : Message
	{
		private int m_page;

		public int mNowPage { get; private set; }

		public int mMaxPage { get; private set; }

		public int mCountPerPage { get; private set; }

		public List<GachaHistory> mGachaHistories { get; private set; }

		public MessageGetGachaHistories(MessageCallback callback, int page)
			: base(ApiType.GetGachaHistories, callback, null)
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
			if (!readBasicData(data, "now_page", out int outResult))
			{
				return false;
			}
			mNowPage = outResult;
			if (!readBasicData(data, "max_page", out int outResult2))
			{
				return false;
			}
			mMaxPage = outResult2;
			if (!readBasicData(data, "count_per_page", out int outResult3))
			{
				return false;
			}
			mCountPerPage = outResult3;
			if (!readBasicData(data, "gacha_histories", out List<object> outArray))
			{
				return false;
			}
			// Starts as null, so a null array sets mGachaHistories to null rather than to an empty
			// list. Non-dictionary entries and entries that fail to parse fail the callback
			// without replacing the previous list.
			List<GachaHistory> list = null;
			if (outArray != null)
			{
				list = new List<GachaHistory>();
				foreach (object item in outArray)
				{
					IDictionary dictionary = item as IDictionary;
					if (dictionary == null)
					{
						return false;
					}
					GachaHistory result;
					if (!JsonHelper.FromJson(dictionary, out result))
					{
						return false;
					}
					list.Add(result);
				}
			}
			mGachaHistories = list;
			return true;
		}
	}
}
