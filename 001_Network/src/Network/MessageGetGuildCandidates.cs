/*
 * Searches for guilds the user could join. The caller picks a search type and a value, and
 * SendContent sends them with an optional count, search flag and own nationality.
 * CallbackNetworkContent converts the "guild_join_candidates" list and publishes it only once
 * every element has converted.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetGuildCandidates : A.ap
	{
		// 検索の種類（"type" で送る）
		public enum SEARCH_TYPE
		{
			/// <summary>
			/// Declared values run from 0 to 3 in this order; the constructor itself takes the type
			/// as a plain int.
			/// </summary>
			WORD,
			NATIONALITY,
			LANGUAGE,
			STANCE,
		}

		private System.Nullable<int> m_cnt;
		private int m_type;
		private string m_value;
		private System.Nullable<int> m_searchFlg;
		private System.Nullable<int> m_ownNationality;

		public List<Guild> mGuildJoinCandidates { get; private set; }

		/// <summary>
		/// own_nationality defaults to null, in which case SendContent leaves it out.
		/// </summary>
		public MessageGetGuildCandidates(A.ap.Callback callback, Nullable<int> cnt, int type, string value, Nullable<int> searchFlg, Nullable<int> own_nationality = null)
		  : base((A.ao)111, callback, null, null, false, default(System.Nullable<int>))
		{
			m_cnt = cnt;
			m_type = type;
			m_value = value;
			m_searchFlg = searchFlg;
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
                // type and value are sent every time, even when value is null; cnt, search_flg and
                // own_nationality only when they have a value.
                data.Add("type", (object)m_type);
                data.Add("value", (object)m_value);
                if (m_searchFlg.HasValue)
                    data.Add("search_flg", (object)m_searchFlg.Value);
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
            if (!A.ap.GetData(data, (object)"guild_join_candidates", out list))
                return false;
            // A null list in the reply publishes an empty list; a non-dictionary or unconvertible
            // element returns false before the property is touched.
            List<Guild> guilds = new List<Guild>();
            if (list != null)
            {
                foreach (var item in list)
                {
                    IDictionary entry = item as IDictionary;
                    if (entry == null)
                        return false;
                    Guild guild;
                    if (!JsonHelper.FromJson<Guild>(entry, out guild, null))
                        return false;
                    guilds.Add(guild);
                }
            }
            this.mGuildJoinCandidates = guilds;
            return true;
        }
    }
}
