/*
 * Fetches one page of guild notices with the total notice count. SendContent adds guild id, limit
 * and offset only when each has a value. CallbackNetworkContent converts the "guild_notice" list
 * and then requires "total_count".
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetGuildNotices : A.ap
	{
		private System.Nullable<int> m_guildId;
		private System.Nullable<int> m_limit;
		private System.Nullable<int> m_offset;

		public List<GuildNotice> mGuildNotice;

		public int mTotalCount;

		public MessageGetGuildNotices(A.ap.Callback callback, Nullable<int> guild_id, Nullable<int> limit, Nullable<int> offset)
		  : base((A.ao)132, callback, null, null, false, default(System.Nullable<int>))
		{
			m_guildId = guild_id;
			m_limit = limit;
			m_offset = offset;
		}

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            if (data != null)
            {
                // Each parameter is independent; for example offset 10 with the other two null
                // sends only "offset".
                if (m_guildId.HasValue)
                    data.Add("guild_id", m_guildId.Value);
                if (m_limit.HasValue)
                    data.Add("limit", m_limit.Value);
                if (m_offset.HasValue)
                    data.Add("offset", m_offset.Value);
            }
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
                return false;
            List<object> list = null;
            if (!A.ap.GetData(data, (object)"guild_notice", out list))
                return false;
            // A null list keeps the previous mGuildNotice rather than clearing it.
            if (list != null)
            {
                this.mGuildNotice = new List<GuildNotice>();
                for (int index = 0; index < list.Count; ++index)
                {
                    GuildNotice notice;
                    if (!JsonHelper.FromJson<GuildNotice>(list[index] as IDictionary, out notice, null))
                        return false;
                    this.mGuildNotice.Add(notice);
                }
            }
            // total_count is still required when the list is null, and it is read after the list,
            // so a failure here leaves the new notices in place.
            if (!A.ap.GetData(data, (object)"total_count", out this.mTotalCount))
                return false;
            return true;
        }
    }
}
