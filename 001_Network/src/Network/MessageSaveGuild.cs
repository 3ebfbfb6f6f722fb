/*
 * Sends guild settings under MessageType.SAVE_GUILD, leaving out each field the caller passes as
 * null. For example, a call that sets only guildComment sends just guild_comment on top of the
 * basic content. The constructor stores the arguments, SendContent writes only those that are
 * present, and CallbackNetworkContent looks at nothing but the success flag.
 */
using System.Collections;
using A;
using Network;

namespace Network
{
    public class MessageSaveGuild : ap
    {
        FieldGuildUniformItems m_fieldGuildUniformItems;
        KeeperGuildUniformItems m_keeperGuildUniformItems;
        /// <summary>
        /// These ids are nullable so that null can mean the key is left out of the request.
        /// </summary>
        int? m_guildNationalityId;
        int? m_guildLanguageId ;
        int? m_guildEmblemGuildItemId ;
        int? m_guildStanceId;
        string m_guildComment;
        int? m_masterUserId;
        int? m_subMaster1UserId;
        int? m_subMaster2UserId;

        public MessageSaveGuild(Callback callback
            , FieldGuildUniformItems fieldUniformItems
            , KeeperGuildUniformItems keeperUniformItems
            , int? guildNationalityId
            , int? guildLanguageId
            , int? guildEmblemGuildItemId
            , int? guildStanceId
            , string guildComment
            , int? masterUserId
            , int? subMaster1UserId
            , int? subMaster2UserId
            )
            :base (MessageType.SAVE_GUILD, callback)
        {
            m_fieldGuildUniformItems = fieldUniformItems;
            m_keeperGuildUniformItems = keeperUniformItems;
            m_guildNationalityId = guildNationalityId;
            m_guildLanguageId = guildLanguageId;
            m_guildEmblemGuildItemId = guildEmblemGuildItemId;
            m_guildStanceId = guildStanceId;
            m_guildComment = guildComment;
            m_masterUserId = masterUserId;
            m_subMaster1UserId = subMaster1UserId;
            m_subMaster2UserId = subMaster2UserId;
        }

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = BuildUrl(ApiPath);
            data = GetBasicContentData();

            if (data != null)
            {
                // フィールドユニフォーム
                if (m_fieldGuildUniformItems != null)
                {
                    // Uniform item objects are serialized to a JSON string with JsonHelper.ToJson
                    // before being added, while the id fields go in as plain values.
                    data.Add("field_guild_uniform_items", JsonHelper.ToJson(m_fieldGuildUniformItems ));
                }

                // ゴールキーバーユニフォーム
                if (m_keeperGuildUniformItems != null)
                {
                    data.Add("keeper_guild_uniform_items", JsonHelper.ToJson(m_keeperGuildUniformItems));
                }
                if (m_guildNationalityId.HasValue)
                {
                    // The int? itself is added rather than .Value; because HasValue is true,
                    // boxing it yields a boxed int equal to .Value.
                    data.Add("nationality_id", m_guildNationalityId);
                }

                if (m_guildLanguageId.HasValue)
                {
                    data.Add("language_id", m_guildLanguageId);
                }

                if (m_guildEmblemGuildItemId.HasValue)
                {
                    data.Add("guild_emblem_guild_item_id", m_guildEmblemGuildItemId);
                }

                if (m_guildStanceId.HasValue)
                {
                    data.Add("guild_stance_id", m_guildStanceId);
                }

                // Being a reference type, the comment is checked against null rather than with
                // HasValue.
                if (m_guildComment != null)
                {
                    data.Add("guild_comment", m_guildComment);
                }
                // 親分
                if (m_masterUserId.HasValue)
                {
                    data.Add("master_user_id", m_masterUserId);
                }

                // 子分１
                if (m_subMaster1UserId.HasValue)
                {
                    data.Add("sub_master1_user_id", m_subMaster1UserId);
                }

                // 子分２
                if (m_subMaster2UserId.HasValue)
                {
                    data.Add("sub_master2_user_id", m_subMaster2UserId);
                }
            }
            return true;
        }
        /// <summary>
        /// Nothing is read from the reply; only the success flag matters.
        /// </summary>
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
                return false ;
            return true;
        }
    }
}
