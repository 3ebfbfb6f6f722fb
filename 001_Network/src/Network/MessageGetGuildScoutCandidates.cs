/*
 * Searches for users a guild could scout. The caller chooses a search type and an optional value,
 * count and own nationality, and CallbackNetworkContent converts the "guild_scout_candidates"
 * list. TEXT_KEY gives the display text key for each search type.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetGuildScoutCandidates : A.ap
	{
		// 検索の種類（"type" で送る）
		public enum SEARCH_TYPE
		{
			/// <summary>
			/// The enum and TEXT_KEY each hold six entries in the same order, so a value can index
			/// the array; HOMETOWN is 2, which selects "MSG_COMMON_T_HOMETOWN".
			/// </summary>
			USER_ID,
			CLUB_LEVEL,
			HOMETOWN,
			NATIONALITY,
			LANGUAGE,
			STANCE,
		}

		// 検索の種類の表示名（SEARCH_TYPE の順）
		public static readonly string[] TEXT_KEY =
		{
			"MSG_COMMON_T_USERID",
			"MSG_COMMON_T_CLUBLEVEL",
			"MSG_COMMON_T_HOMETOWN",
			"MSG_COMMON_T_COUNTRYOFCITIZENSHIP",
			"MSG_COMMON_T_GUILDLANGUAGESPACETITLE1",
			"MSG_COMMON_T_GUILDSTANCESPACETITLE1",
		};

		private System.Nullable<int> m_cnt;
		private int m_type;
		private string m_value;
		private System.Nullable<int> m_ownNationality;

		public List<GuildScoutUser> mGuildScoutCandidates { get; private set; }

		public MessageGetGuildScoutCandidates(A.ap.Callback callback, Nullable<int> cnt, int type, string value, Nullable<int> own_nationality)
		  : base((A.ao)120, callback, null, null, false, default(System.Nullable<int>))
		{
			m_cnt = cnt;
			m_type = type;
			m_value = value;
			m_ownNationality = own_nationality;
		}

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            if (data != null)
            {
                if (m_cnt.HasValue)
                    data.Add("cnt", (object)m_cnt);
                data.Add("type", (object)m_type);
                // value is left out when null, so a search type can be sent without any value.
                if (m_value != null)
                    data.Add("value", (object)m_value);
                if (m_ownNationality.HasValue)
                    data.Add("own_nationality", (object)m_ownNationality.Value);
            }
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
                return false;
            List<object> list = null;
            if (!A.ap.GetData(data, (object)"guild_scout_candidates", out list))
                return false;
            if (list != null)
            {
                // A null list leaves the property as it was; otherwise it is rebuilt, and the
                // first element that fails returns false.
                this.mGuildScoutCandidates = new List<GuildScoutUser>();
                for (int index = 0; index < list.Count; ++index)
                {
                    GuildScoutUser scoutUser;
                    if (!JsonHelper.FromJson<GuildScoutUser>(list[index] as IDictionary, out scoutUser, null))
                        return false;
                    this.mGuildScoutCandidates.Add(scoutUser);
                }
            }
            return true;
        }
    }
}
