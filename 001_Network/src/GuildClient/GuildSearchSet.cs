/*
 * Holds the search conditions for guild search or scout search. SetMode picks the mode, resets
 * both search types and empties the input field. The getters hand the type, the free word and the
 * nationality, language, stance and hometown ids to the caller that builds the request. The Text
 * getters turn ids into display names through master data.
 */
namespace GuildClient
{
	using UnityEngine;
	using UnityEngine.UI;
	using Network;

	//--------------------------------------------------------------
	/// <summary>
	/// ギルド検索・スカウト検索の条件設定ウィンドウ（条件の種類と値を持つ。入力欄はフリーワード、クラブレベル、ユーザーID）
	/// </summary>
	public class GuildSearchSet : MonoBehaviour
	{
		//--------------------------------------------------------------
		public enum MODE
		{
			GUILD,		// ギルド検索
			SCOUT,		// スカウト検索
		}

		public InputField	eInputField;

		private MODE m_mode;
		private MessageGetGuildCandidates.SEARCH_TYPE		m_guild_search_type;
		private MessageGetGuildScoutCandidates.SEARCH_TYPE	m_scout_search_type;
		private int m_nationality_id;
		private int m_language_id;
		private int m_stance_id;
		private int m_hometown_id;

		//--------------------------------------------------------------
		public void SetMode(MODE mode)
		{
			m_mode = mode;
			// ギルド検索はフリーワード、スカウト検索はユーザーIDから始める
			m_guild_search_type = MessageGetGuildCandidates.SEARCH_TYPE.WORD;
			m_scout_search_type = MessageGetGuildScoutCandidates.SEARCH_TYPE.USER_ID;
			// The input field is optional. Likewise, GetFreeWord returns an empty string when the
			// field is missing.
			if (eInputField != null)
			{
				eInputField.text = string.Empty;
			}
		}

		public MessageGetGuildCandidates.SEARCH_TYPE GetGuildSearchType()		{ return m_guild_search_type; }
		public MessageGetGuildScoutCandidates.SEARCH_TYPE GetScoutSearchType()	{ return m_scout_search_type; }
		public int GetNationality()	{ return m_nationality_id; }
		public int GetLanguage()	{ return m_language_id; }
		public int GetStance()		{ return m_stance_id; }
		public int GetHometown()	{ return m_hometown_id; }
		public string GetFreeWord()	{ return eInputField != null ? eInputField.text : string.Empty; }

		public string GetNationalityText()
		{
			// An id with no master entry gives an empty string rather than null.
			NationalityData data = NationalityDataManager.Get(m_nationality_id);
			return data != null ? data.name : string.Empty;
		}

		public string GetLanguageText()
		{
			// The language name comes from UnionUtility, not from a master data lookup.
			return UnionUtility.GetUnionLanguageName(m_language_id);
		}

		public string GetStanceText()
		{
			GuildStanceData data = GuildStanceDataManager.Get(m_stance_id);
			return data != null ? data.text : string.Empty;
		}
	}
}
