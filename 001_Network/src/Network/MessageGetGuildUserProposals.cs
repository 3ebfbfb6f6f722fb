/*
 * Fetches the guild statuses tied to the user's proposals for a given type, together with the
 * user's scout record. SendContent sends the type, and CallbackNetworkContent reads the
 * "guild_statuses" list and then the "guild_scout_user" object.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetGuildUserProposals : A.ap
	{
		private int m_type;

		public List<GuildStatus> mGuildStatuses;

		public GuildScoutUser mGuildScoutUser;

		public MessageGetGuildUserProposals(A.ap.Callback callback, int type)
		  : base((A.ao)117, callback, null, null, false, default(System.Nullable<int>))
		{
			m_type = type;
		}

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            // type is the only parameter sent beyond the header data.
            if (data != null)
                data.Add("type", (object)this.m_type);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
                return false;
            List<object> list = null;
            if (!A.ap.GetData(data, (object)"guild_statuses", out list))
                return false;
            if (list != null)
            {
                this.mGuildStatuses = new List<GuildStatus>();
                for (int index = 0; index < list.Count; ++index)
                {
                    GuildStatus status;
                    if (!JsonHelper.FromJson<GuildStatus>(list[index] as IDictionary, out status, null))
                        return false;
                    this.mGuildStatuses.Add(status);
                }
            }
            // Read after the list, so a failure here still leaves mGuildStatuses filled from this
            // reply.
            if (!JsonHelper.FromJson<GuildScoutUser>(data, out mGuildScoutUser, "guild_scout_user"))
                return false;
            return true;
        }
    }
}
