/*
 * Fetches the items in the guild box together with their total count and the count of boxes still
 * processing. SendContent adds limit, filter type and offset only when each has a value.
 * CallbackNetworkContent builds the item list locally, publishes it, then reads the two counts;
 * any failure returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetGuildBoxItems : A.ap
	{
		private System.Nullable<int> m_limit;
		private System.Nullable<int> m_filterType;
		private System.Nullable<int> m_offset;

		public List<GuildBox> mItems;

		public int mTotalCount;

		public int mProcessingGuildBoxCount;

		public MessageGetGuildBoxItems(A.ap.Callback callback, Nullable<int> limit, Nullable<int> filterType, Nullable<int> offset)
		  : base((A.ao)128, callback, null, null, false, default(System.Nullable<int>))
		{
			m_limit = limit;
			m_filterType = filterType;
			m_offset = offset;
		}

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            if (data != null)
            {
                // Each of the three parameters is optional on its own; for example limit 20 and
                // offset null sends only "limit".
                if (m_limit.HasValue)
                    data.Add("limit", (object)this.m_limit);
                if (m_filterType.HasValue)
                    data.Add("filter_type", (object)this.m_filterType);
                if (m_offset.HasValue)
                    data.Add("offset", (object)this.m_offset);
            }
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
                return false;
            List<object> list = null;
            // Items are gathered in a local list and copied to the field only after every element
            // converts, so a bad element leaves mItems untouched.
            List<GuildBox> mItems = new List<GuildBox>();
            if (!A.ap.GetData(data, (object)"items", out list))
                return false;
            if (list != null)
            {
                foreach (var item in list)
                {
                    IDictionary entry = item as IDictionary;
                    // An element that is not a dictionary fails the whole parse.
                    if (entry == null)
                        return false;
                    GuildBox guildBox;
                    if (!JsonHelper.FromJson<GuildBox>(entry, out guildBox, null))
                        return false;
                    mItems.Add(guildBox);
                }
            }
            // mItems is set before the counts are read, so a missing total_count still leaves the
            // new items in place while returning false.
            this.mItems = mItems;
            int totalCount = 0;
            if (!A.ap.GetData(data, (object)"total_count", out totalCount))
                return false;
            this.mTotalCount = totalCount;
            if (!A.ap.GetData(data, (object)"processing_guild_box_count", out this.mProcessingGuildBoxCount))
                return false;
            return true;
        }
    }
}
