/*
 * Fetches one guild's result for a cup schedule. SendContent sends the schedule id and, if given,
 * a guild id, and CallbackNetworkContent reads "guild_cup_result" into mGuildCupResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetGuildCupResults : A.ap
	{
		private System.Nullable<int> m_guildId;
		private int m_guildCupScheduleId;

		public GuildCupResult mGuildCupResult;

		public MessageGetGuildCupResults(A.ap.Callback callback, Nullable<int> guildId, int guildCupScheduleId)
		  : base((A.ao)82, callback, null, null, false, default(System.Nullable<int>))
		{
			m_guildId = guildId;
			m_guildCupScheduleId = guildCupScheduleId;
		}

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            if (data != null)
            {
                // With guildId null only guild_cup_schedule_id is added; with guildId 7 both keys
                // are sent.
                if (m_guildId.HasValue)
                    data.Add("guild_id", (object)m_guildId.Value);
                data.Add("guild_cup_schedule_id", (object)m_guildCupScheduleId);
            }
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
                return false;
            if (!JsonHelper.FromJson<GuildCupResult>(data, out mGuildCupResult, "guild_cup_result"))
                return false;
            return true;
        }
    }
}
