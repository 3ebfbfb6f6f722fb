/*
 * Sends a guild join request carrying a guild id and an optional comment, then parses the
 * guild_statuses array of the reply into mGuildStatuses. The constructor keeps the arguments until
 * SendContent builds the payload. CallbackNetworkContent requires the key to be present and
 * converts each element in order.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
/// <summary>
/// ギルド入団申請メッセージ
/// </summary>
public class MessageProposeGuildJoins : MessageBase
{
	// 引数で渡されたデータ
    private int m_guildId;      // ギルドID
    /// <summary>
    /// A null comment is left out of the request instead of being sent as a null value.
    /// </summary>
    private string m_comment;   // 申請メッセージ

    // 返ってきたデータ
    public List<GuildStatus> mGuildStatuses = null;

    /// <summary>
    /// ギルド入団申請を送る
    /// </summary>
    public MessageProposeGuildJoins(ResponseCallback callback, int guildId, string comment)
        : base(MessageType.GUILD_PROPOSE_GUILD_JOINS, callback)
    {
        m_guildId = guildId;
        m_comment = comment;
    }

    protected override bool SendContent(ref string url, ref IDictionary data)
    {
        url = CreateEventUrl(HostAddress);
        data = CreateData();
        // NULL GUARD
        if(data != null)
        {
            data.Add("guild_id", m_guildId);
            if (m_comment != null)
            {
                data.Add("comment", m_comment);
            }
        }
        return true;
    }

    /// <summary>
    /// 返信データ検査.
    /// </summary>
    protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
    {
        do
        {
            if (!success)
            {
                break;
            }

            List<object> guild_statuses;
            // A missing guild_statuses key rejects the reply. A present null value still counts as
            // success and leaves mGuildStatuses null.
            if (!MessageBase.TryGetValue(data, "guild_statuses", out guild_statuses))
            {
                break;
            }

            if (guild_statuses != null)
            {
                mGuildStatuses = new List<GuildStatus>();
                for (int i = 0; i < guild_statuses.Count; ++i)
                {
                    IDictionary data_guild_statuses = guild_statuses[i] as IDictionary;
                    GuildStatus data_guild_statuses2;
                    if (!JsonHelper.FromJson(data_guild_statuses, out data_guild_statuses2))
                    {
                        // Conversion failure of any element returns false immediately, leaving a
                        // partly filled list.
                        return false;
                    }
                    mGuildStatuses.Add(data_guild_statuses2);
                }
            }
            return true;

        } while (false);
        return false;
    }
}

}  // namespace Network
