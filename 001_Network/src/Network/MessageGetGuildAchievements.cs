/*
 * Fetches a guild's achievements and the status of each as two lists. SendContent sends an
 * optional guild id, and CallbackNetworkContent reads the "guild_get_achievements" list and then
 * the "guild_achievement_statuses" list, converting each element with JsonHelper. Any failed read
 * or element conversion makes the whole parse return false.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetGuildAchievements : A.ap
	{
		private System.Nullable<int> m_guildId;

		public List<GuildGetAchievement> mGuildGetAchievements;
		public List<GuildAchievementStatus> mGuildAchievementStatuses;

		public MessageGetGuildAchievements(A.ap.Callback callback, System.Nullable<int> guild_id)
		  : base((A.ao)131, callback, null, null, false, default(System.Nullable<int>))
		{
			m_guildId = guild_id;
		}

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            // With no guild id only the header data is sent.
            if (data != null && m_guildId.HasValue)
                data.Add("guild_id", (object)m_guildId.Value);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
                return false;
            List<object> list = null;
            if (!A.ap.GetData(data, (object)"guild_get_achievements", out list))
                return false;
            // A null list from the reply leaves mGuildGetAchievements unchanged instead of
            // clearing it.
            if (list != null)
            {
                this.mGuildGetAchievements = new List<GuildGetAchievement>();
                for (int index = 0; index < list.Count; ++index)
                {
                    GuildGetAchievement achievement;
                    // One element that fails to convert aborts the whole parse, not just that
                    // entry.
                    if (!JsonHelper.FromJson<GuildGetAchievement>(list[index] as IDictionary, out achievement, null))
                        return false;
                    this.mGuildGetAchievements.Add(achievement);
                }
            }
            list = null;
            // The second list is read only after the first is fully built, so a failure here still
            // leaves mGuildGetAchievements filled from this reply.
            if (!A.ap.GetData(data, (object)"guild_achievement_statuses", out list))
                return false;
            if (list != null)
            {
                this.mGuildAchievementStatuses = new List<GuildAchievementStatus>();
                for (int index = 0; index < list.Count; ++index)
                {
                    GuildAchievementStatus status;
                    if (!JsonHelper.FromJson<GuildAchievementStatus>(list[index] as IDictionary, out status, null))
                        return false;
                    this.mGuildAchievementStatuses.Add(status);
                }
            }
            return true;
        }
    }
}
