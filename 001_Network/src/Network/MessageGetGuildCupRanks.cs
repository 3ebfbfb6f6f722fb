/*
 * Fetches the guild rankings for one cup schedule. The schedule id given to the constructor is
 * both sent as "guild_cup_schedule_id" and kept as a public read-only property, and
 * CallbackNetworkContent converts the "guild_rankings" list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetGuildCupRanks : A.ap
	{
		/// <summary>
		/// Set once by the constructor, so it identifies which schedule mGuildRankings belongs to.
		/// </summary>
		public int mGuildCupScheduleId { get; private set; }

		public List<GuildRanking> mGuildRankings { get; private set; }

		public MessageGetGuildCupRanks(A.ap.Callback callback, int guildCupScheduleId)
		  : base((A.ao)81, callback, null, null, false, default(System.Nullable<int>))
		{
			mGuildCupScheduleId = guildCupScheduleId;
		}

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            if (data != null)
                data.Add("guild_cup_schedule_id", (object)mGuildCupScheduleId);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
                return false;
            List<object> list = null;
            if (!A.ap.GetData(data, (object)"guild_rankings", out list))
                return false;
            // A null list leaves mGuildRankings unset; any element that fails to convert returns
            // false.
            if (list != null)
            {
                this.mGuildRankings = new List<GuildRanking>();
                for (int index = 0; index < list.Count; ++index)
                {
                    IDictionary entry = list[index] as IDictionary;
                    GuildRanking ranking;
                    if (!JsonHelper.FromJson<GuildRanking>(entry, out ranking, null))
                        return false;
                    this.mGuildRankings.Add(ranking);
                }
            }
            return true;
        }
    }
}
