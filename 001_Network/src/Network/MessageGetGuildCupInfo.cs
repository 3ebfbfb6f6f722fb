/*
 * Loads the current guild cup state: the guild, the user's and the guild's current results, the
 * latest finished result, past finished results, past schedule ids and the current schedule id.
 * SendContent sends only the header data. CallbackNetworkContent also parses the reply when the
 * request failed with one of two guild status codes, so the screen can still show partial data.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetGuildCupInfo : A.ap
	{
		public Guild mGuild;

		public UserGuildCupResult mCurrentUserGuildCupResult;

		public GuildCupResult mCurrentGuildCupResult;

		public FinishedGuildCupResult mFinishedGuildCupResult;

		public List<FinishedGuildCupResult> mFinishedGuildCupResults;

		public List<int> mPastGuildCupScheduleIds;

		public System.Nullable<int> mCurrentGuildCupScheduleId;

		public MessageGetGuildCupInfo(A.ap.Callback _callback)
		  : base((A.ao)72, _callback, null, null, false, default(System.Nullable<int>))
		{
		}

        protected override bool SendContent(ref string _url, ref IDictionary _data)
        {
            _url = GetURL(HOST_NAME);
            _data = GetHeaderData();
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            // Parsing goes ahead on success, or on failure with GUILD_NOT_BELONG or
            // GUILD_CUP_NOT_JOIN; for example a failure with GUILD_NOT_BELONG is parsed, while a
            // failure with any other code returns false.
            if (!success && statusCode != StatusCode.GUILD_NOT_BELONG && statusCode != StatusCode.GUILD_CUP_NOT_JOIN)
                return false;
            if (!JsonHelper.FromJson<Guild>(data, out mGuild, "guild"))
                return false;
            if (!JsonHelper.FromJson<UserGuildCupResult>(data, out mCurrentUserGuildCupResult, "current_user_guild_cup_result"))
                return false;
            if (!JsonHelper.FromJson<GuildCupResult>(data, out mCurrentGuildCupResult, "current_guild_cup_result"))
                return false;
            if (!JsonHelper.FromJson<FinishedGuildCupResult>(data, out mFinishedGuildCupResult, "finished_guild_cup_result"))
                return false;
            List<object> list = null;
            if (!A.ap.GetData(data, (object)"finished_guild_cup_results", out list))
                return false;
            // Unlike the other lists in these messages, a null list sets the field to null rather
            // than keeping an old value; the loop guard then skips conversion.
            mFinishedGuildCupResults = list == null ? null : new List<FinishedGuildCupResult>();
            for (int i = 0; list != null && i < list.Count; ++i)
            {
                FinishedGuildCupResult result;
                if (!JsonHelper.FromJson<FinishedGuildCupResult>(list[i] as IDictionary, out result, null))
                    return false;
                mFinishedGuildCupResults.Add(result);
            }
            list = null;
            if (!A.ap.GetData(data, (object)"past_guild_cup_schedule_ids", out list))
                return false;
            // Each id is passed through Convert.ToInt32, so a reply of [3, 5] becomes {3, 5}; a
            // null list gives null.
            mPastGuildCupScheduleIds = list == null ? null : list.ConvertAll(id => System.Convert.ToInt32(id));
            if (!A.ap.GetData(data, (object)"current_guild_cup_schedule_id", out this.mCurrentGuildCupScheduleId))
                return false;
            return true;
        }
    }
}
