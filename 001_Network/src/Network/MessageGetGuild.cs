/*
 * Loads a guild with its notices, an invitation count, the current guild cup schedule id and
 * result, and a total count. guild_id is sent only when a value is given. The reply is read in a
 * fixed order starting with guild. The callback returns false at the first read that fails,
 * leaving later fields as they were.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetGuild : A.ag
	{
		private int? m_guildId;

		public Guild mGuild;

		public List<GuildNotice> mGuildNotice;

		public int mTotalCount;

		public GuildCupResult mCurrentGuildCupResult;

		public int? mCurrentGuildCupScheduleId;

		public int mGuildInvitingCount;

		/// <summary>
		/// The api type is cast to A.af for the base constructor, and the callback has type
		/// A.ag.Callback instead of MessageCallback.
		/// </summary>
		public MessageGetGuild(A.ag.Callback callback, int? guildId, List<string> version_list = null)
			: base((A.af)ApiType.GetGuild, callback, null, version_list)
		{
			m_guildId = guildId;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = getApiBaseURL(base.api_path_);
			data = getDefaultRequestData();
			if (data != null && m_guildId.HasValue)
			{
				data.Add("guild_id", m_guildId);
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			if (!JsonHelper.FromJson(data, out Guild outResult, "guild"))
			{
				return false;
			}
			mGuild = outResult;
			if (!readBasicData(data, "guild_inviting_count", out mGuildInvitingCount))
			{
				return false;
			}
			// Held as int?, so the reply can carry no schedule id.
			if (!readBasicData(data, "current_guild_cup_schedule_id", out mCurrentGuildCupScheduleId))
			{
				return false;
			}
			if (!JsonHelper.FromJson(data, out mCurrentGuildCupResult, "current_guild_cup_result"))
			{
				return false;
			}
			List<object> outArray = null;
			if (!readBasicData(data, "guild_notices", out outArray))
			{
				return false;
			}
			if (outArray != null)
			{
				mGuildNotice = new List<GuildNotice>();
				for (int i = 0; i < outArray.Count; i++)
				{
					IDictionary dictionary = outArray[i] as IDictionary;
					GuildNotice result;
					if (!JsonHelper.FromJson(dictionary, out result))
					{
						return false;
					}
					mGuildNotice.Add(result);
				}
			}
			if (!readBasicData(data, "total_count", out mTotalCount))
			{
				return false;
			}
			return true;
		}
	}
}
