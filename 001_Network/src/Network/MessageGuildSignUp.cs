/*
 * Sends a request to found a guild with its name, uniforms, nationality, language, emblem, stance,
 * comment and chat room number. The constructor only stores these values and SendContent writes
 * them into the request. The response handler checks success alone, so nothing from the reply is
 * kept.
 */
using System.Collections;

namespace Network
{
	// ギルド設立リクエスト
	// POST "/user/guild_signup"
	public class MessageGuildSignUp : MessageBase
	{
		private string                      m_guildName;
		private FieldGuildUniformItems		m_fieldGuildUniformItems;
		private KeeperGuildUniformItems		m_keeperGuildUniformItems;
		private int							m_nationalityId;
		private int							m_languageId;
		private int							m_guildEmblemGuildItemId;
		private int							m_guildStanceId;
		private string						m_guildComment;
		private string						m_guildChatRoomNo;

		public MessageGuildSignUp(
			MessageCallback.Callback callback,
			string guildName,
			FieldGuildUniformItems fieldUniform,
			KeeperGuildUniformItems keeperUniform,
			int nationalityId,
			int languageId,
			int guildEmblemGuildItemId,
			int guildStanceId,
			string guildComment,
			string guildChatRoomNo
			)
			: base(
			ProtocolDef.URL_GUILD_SIGNUP,
			callback
			)
		{
			m_guildName							= guildName;
			m_fieldGuildUniformItems			= fieldUniform;
			m_keeperGuildUniformItems			= keeperUniform;
			m_nationalityId						= nationalityId;
			m_languageId						= languageId;
			m_guildEmblemGuildItemId			= guildEmblemGuildItemId;
			m_guildStanceId						= guildStanceId;
			m_guildComment						= guildComment;
			m_guildChatRoomNo					= guildChatRoomNo;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = UriSSL;
			data = CreateSendDataDictionary();
			if( null != data )
			{
				data.Add("guild_name", m_guildName);
				// Both uniform sets pass through JsonHelper.ToJson before being added, so the
				// request carries their serialized form rather than the objects themselves.
				data.Add("field_guild_uniform_items", JsonHelper.ToJson(m_fieldGuildUniformItems));
				data.Add("keeper_guild_uniform_items", JsonHelper.ToJson(m_keeperGuildUniformItems));
				data.Add("nationality_id", m_nationalityId);
				data.Add("language_id", m_languageId);
				data.Add("guild_emblem_guild_item_id", m_guildEmblemGuildItemId);
				data.Add("guild_stance_id", m_guildStanceId);
				// guild_comment is left out when null, whereas guild_chat_room_no is added even
				// when it is null.
				if( m_guildComment != null )
				{
					data.Add("guild_comment", m_guildComment);
				}
				data.Add("guild_chat_room_no", m_guildChatRoomNo);
			}

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// A successful response needs no further parsing; its body is ignored.
			if ( ! success )
				return false;

			return true;
		}
	};
} // namespace Network
