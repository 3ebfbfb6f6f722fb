/*
 * Saves the scout conditions for the player's provisional guild membership and stores the
 * GuildScoutUser returned by the server. Every condition is optional: null IDs and a null message
 * leave their keys out of the request.
 */
using System.Collections;

namespace Network
{
	// ユーザーの仮所属ギルドスカウト条件設定
	// POST "/user/guild_scout_condition_setting"
	public class MessageGuildScoutConditionSetting : MessageBase
	{
		private int? m_nationalityId;
		private int? m_guildStanceId;
		private int? m_languageId;
		private string m_message;
		public GuildScoutUser mGuildScoutUser;	

		public MessageGuildScoutConditionSetting(
			MessageCallback.Callback callback,
			int? nationality_id,
			int? guild_stance_id,
			int? language_id,
			string message
			)
			: base(
			ProtocolDef.URL_GUILD_SCOUT_CONDITION_SETTING,
			callback
			)
		{
			m_nationalityId = nationality_id;
			m_guildStanceId = guild_stance_id;
			m_languageId = language_id;
			m_message = message;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = UriSSL;
			data = CreateSendDataDictionary();
			if( null != data )
			{
				if( m_nationalityId.HasValue )
				{
					data.Add("nationality_id", m_nationalityId.Value);
				}
				if( m_guildStanceId.HasValue )
				{
					data.Add("guild_stance_id", m_guildStanceId.Value);
				}
				if( m_languageId.HasValue )
				{
					data.Add("language_id", m_languageId.Value);
				}
				// An empty string is not null and is still sent; only null omits the message key.
				if( m_message != null )
				{
					data.Add("message", m_message);
				}
			}

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if ( ! success )
				return false;

			// guild_scout_user is the only part of the response that is read; it becomes the whole
			// result of a successful call.
			if( !JsonHelper.FromJson(data, out mGuildScoutUser, "guild_scout_user") )
			{
				return false;
			}

			return true;
		}
	};
} // namespace Network
