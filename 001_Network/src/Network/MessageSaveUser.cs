/*
 * Builds the SaveUser request, which sends only the profile fields that were supplied, and parses
 * four lists from the reply. The full constructor takes every field. The short one sets only
 * tutorial and game status and nulls the rest, so SendContent leaves those keys out. Reply lists
 * are read in the order items, awards, teams, footballers, and the first failure returns false
 * with the earlier lists already stored.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageSaveUser : A.ap
	{
		string m_clubName;
		string m_shortClubName;
		/// <summary>
		/// Nullable so that "not given" can be told apart from 0: null leaves the key out, while 0
		/// is sent.
		/// </summary>
		int? m_emblemItemId;
		int? m_hometownId;
		int? m_nationalityId;
		int? m_clubPhraseId;
		int? m_nicknameId;
		int? m_tutorialStatus;
		long? m_gameStatus;
		/// <summary>
		/// The uniform sets are sent as JSON strings produced by JsonHelper.ToJson, not as nested
		/// dictionaries.
		/// </summary>
		UniformItemSet m_fieldUniformItems;
		UniformItemSet m_keeperUniformItems;
		int? m_assistantItemId;
		int? m_languageId;
		/// <summary>
		/// Public results, assigned only when the reply contains the matching list; otherwise they
		/// keep their earlier value.
		/// </summary>
		public List<GetItem> mGetItems;
		public List<AwardItem> mGetAwards;
		public List<TeamData> mUserTeams;
		public List<OwnedFootballerData> mUserFootballers;
		
		public MessageSaveUser(A.ap.Callback callback, string clubName, string shortClubName,
			int? emblemItemId, int? hometownId, int? nationalityId,
			int? clubPhraseId, int? nicknameId,
			int? tutorialStatus, long? gameStatus,
			UniformItemSet fieldUniformItems, UniformItemSet keeperUniformItems, int? assistantItemId, int? language_id)
			: base(A.ao.SaveUser, callback)
		{
			m_clubName = clubName;
			m_shortClubName = shortClubName;
			m_emblemItemId = emblemItemId;
			m_hometownId = hometownId;
			m_nationalityId = nationalityId;
			m_clubPhraseId = clubPhraseId;
			m_nicknameId = nicknameId;
			m_tutorialStatus = tutorialStatus;
			m_gameStatus = gameStatus;
			m_fieldUniformItems = fieldUniformItems;
			m_keeperUniformItems = keeperUniformItems;
			m_assistantItemId = assistantItemId;
			m_languageId = language_id;
		}
		
		/// <summary>
		/// Updates only progress flags: with every other field null, the request carries at most
		/// v260_tutorial_status and game_status.
		/// </summary>
		public MessageSaveUser(A.ap.Callback callback,
			int? tutorialStatus, long? gameStatus)
			: base(A.ao.SaveUser, callback)
		{
			m_clubName = null;
			m_shortClubName = null;
			m_emblemItemId = null;
			m_hometownId = null;
			m_nationalityId = null;
			m_clubPhraseId = null;
			m_nicknameId = null;
			m_tutorialStatus = tutorialStatus;
			m_gameStatus = gameStatus;
			m_fieldUniformItems = null;
			m_keeperUniformItems = null;
			m_assistantItemId = null;
			m_languageId = null;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL(HOST_NAME);
			data = GetHeaderData();
			// When GetHeaderData() returns null, no fields are added but the request is still reported as
			// sent.
			if (null != data)
			{
				if (null != m_clubName)
					data.Add("club_name", m_clubName);
				if (null != m_shortClubName)
					data.Add("short_club_name", m_shortClubName);
				if (m_emblemItemId.HasValue)
					data.Add("emblem_item_id", m_emblemItemId.Value);
				if (m_hometownId.HasValue)
					data.Add("hometown_id", m_hometownId.Value);
				if (m_nationalityId.HasValue)
					data.Add("nationality_id", m_nationalityId.Value);
				if (m_clubPhraseId.HasValue)
					data.Add("club_phrase_id", m_clubPhraseId.Value);
				if (m_nicknameId.HasValue)
					data.Add("nickname_id", m_nicknameId.Value);
				if (m_tutorialStatus.HasValue)
					data.Add("v260_tutorial_status", m_tutorialStatus.Value);
				if (m_gameStatus.HasValue)
					data.Add("game_status", m_gameStatus.Value);
				if (null != m_fieldUniformItems)
					data.Add("field_uniform_items", JsonHelper.ToJson(m_fieldUniformItems));
				if (null != m_keeperUniformItems)
					data.Add("keeper_uniform_items", JsonHelper.ToJson(m_keeperUniformItems));
				if (m_assistantItemId.HasValue)
					data.Add("assistant_item_id", m_assistantItemId.Value);
				// A language id of -1 is left out of the request; any other value, such as 0, is
				// sent as language_id.
				if (m_languageId.HasValue) {
					if (m_languageId.Value != -1 || m_languageId == null) {
						data.Add("language_id", m_languageId.Value);
					}
				}
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			// 获取的道具
			{
				List<object> _values = null;
				// A missing get_items list is not an error, and mGetItems is then left unassigned.
				if (!A.ap.GetData(data, "get_items", out _values))
				{
					return false;
				}
				if (null != _values)
				{
					mGetItems = new List<GetItem>();
					for (int i = 0; i < _values.Count; i++)
					{
						// A non-dictionary element becomes null. A failing element returns false
						// at once, so awards, teams and footballers are not parsed.
						IDictionary item = _values[i] as IDictionary;
						GetItem value;
						if (!JsonHelper.FromJson<GetItem>(item, out value))
						{
							return false;
						}
				
						mGetItems.Add(value);
					}
				}
			}
			// 获取的对象
			{
				List<object> _values = null;
				if (!A.ap.GetData(data, "get_awards", out _values))
				{
					return false;
				}
				if (null != _values)
				{
					mGetAwards = new List<AwardItem>();
					for (int i = 0; i < _values.Count; i++)
					{
						IDictionary item = _values[i] as IDictionary;
						AwardItem value;
						if (!JsonHelper.FromJson<AwardItem>(item, out value))
						{
							return false;
						}
				
						mGetAwards.Add(value);
					}
				}
			}
			// 俱乐部
			{
				List<object> _values = null;
				if (!A.ap.GetData(data, "user_teams", out _values))
				{
					return false;
				}
				if (null != _values)
				{
					mUserTeams = new List<TeamData>();
					for (int i = 0; i < _values.Count; i++)
					{
						IDictionary item = _values[i] as IDictionary;
						TeamData value;
						if (!JsonHelper.FromJson<TeamData>(item, out value))
						{
							return false;
						}
				
						mUserTeams.Add(value);
					}
				}
			}
			// 会员选手
			{
				List<object> _values = null;
				// Footballers are read here with GetData and per-element FromJson, not with
				// TryGetUserFootballers as MessageSaveUserFootballer does.
				if (!A.ap.GetData(data, "user_footballers", out _values))
				{
					return false;
				}
				if (null != _values)
				{
					mUserFootballers = new List<OwnedFootballerData>();
					for (int i = 0; i < _values.Count; i++)
					{
						IDictionary item = _values[i] as IDictionary;
						OwnedFootballerData value;
						if (!JsonHelper.FromJson<OwnedFootballerData>(item, out value))
						{
							return false;
						}
				
						mUserFootballers.Add(value);
					}
				}
			}
			return true;
		}
	}
}
