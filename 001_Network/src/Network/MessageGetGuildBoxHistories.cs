/*
 * Loads one page of guild box history, split into sent and received entries. SendContent sends the
 * page number and an optional type. CallbackNetworkContent first reads three paging numbers
 * (current page, last page and entries per page), then converts the send list and the receive
 * list. It stops at the first value or element that fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetGuildBoxHistories : A.ap
	{
		private int m_page;
		private System.Nullable<int> m_type;

		public int mNowPage;

		public int mMaxPage;

		public int mCountPerPage;

		public List<GuildBoxSendHistory> mGuildBoxSendHistories;
		public List<GuildBoxReceiveHistory> mGuildBoxReceiveHistories;

		public MessageGetGuildBoxHistories(A.ap.Callback callback, int page, Nullable<int> type)
		  : base((A.ao)130, callback, null, null, false, default(System.Nullable<int>))
		{
			m_page = page;
			m_type = type;
		}

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            if (data != null)
            {
                // page goes out whenever a header dictionary exists; type is added only when the
                // caller gave one.
                data.Add((object)"page", (object)m_page);
                if (m_type.HasValue)
                    data.Add((object)"type", (object)m_type.Value);
            }
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            // The || chain reads now_page, max_page and count_per_page in that order and stops at
            // the first that fails, so later paging fields keep their old values.
            if (!success || !A.ap.GetData(data, (object)"now_page", out this.mNowPage) || (!A.ap.GetData(data, (object)"max_page", out this.mMaxPage) || !A.ap.GetData(data, (object)"count_per_page", out this.mCountPerPage)))
                return false;
            List<object> sendList = null;
            // The list is created before the read, so a null list in the reply leaves an empty
            // list rather than null.
            this.mGuildBoxSendHistories = new List<GuildBoxSendHistory>();
            if (!A.ap.GetData(data, (object)"guild_box_send_histories", out sendList))
                return false;
            if (sendList != null)
            {
                for (int index = 0; index < sendList.Count; ++index)
                {
                    GuildBoxSendHistory sendHistory;
                    if (!JsonHelper.FromJson<GuildBoxSendHistory>(sendList[index] as IDictionary, out sendHistory, null))
                        return false;
                    this.mGuildBoxSendHistories.Add(sendHistory);
                }
            }
            List<object> receiveList = null;
            // Same rule as the send list: a null receive list yields an empty list, and a failure
            // here leaves the send histories already filled.
            this.mGuildBoxReceiveHistories = new List<GuildBoxReceiveHistory>();
            if (!A.ap.GetData(data, (object)"guild_box_receive_histories", out receiveList))
                return false;
            if (receiveList != null)
            {
                for (int index = 0; index < receiveList.Count; ++index)
                {
                    GuildBoxReceiveHistory receiveHistory;
                    if (!JsonHelper.FromJson<GuildBoxReceiveHistory>(receiveList[index] as IDictionary, out receiveHistory, null))
                        return false;
                    this.mGuildBoxReceiveHistories.Add(receiveHistory);
                }
            }
            return true;
        }
    }
}
