/*
 * Sends a scout to a user, with the user id and an optional comment, and reads the guild_invited
 * array back as GuildMember entries in mGuildInvited. The constructor captures the arguments,
 * SendContent writes them when the request is built, and CallbackNetworkContent parses the reply
 * in one pass.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
/// <summary>
/// ギルドスカウトメッセージ
/// </summary>
public class MessageProposeGuildScouts : MessageBase
{
	// 引数で渡されたデータ
    private int m_userId;       // ユーザID
    /// <summary>
    /// When null, the comment key is left out of the request entirely.
    /// </summary>
    private string m_comment;      // メッセージ

    // 返ってきたデータ
    public List<GuildMember> mGuildInvited = null;
			
    /// <summary>
    /// ギルドスカウトを送る
    /// </summary>
    public MessageProposeGuildScouts(ResponseCallback callback, int userId, string comment)
        : base(MessageType.GUILD_PROPOSE_GUILD_SCOUTS, callback)
    {
        m_userId = userId;
        m_comment = comment;
    }

    protected override bool SendContent(ref string url, ref IDictionary data)
    {
        url = CreateEventUrl(HostAddress);
        data = CreateData();
        // NULL GUARD
        if(data != null)
        {
            data.Add("user_id", m_userId);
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

            List<object> guild_invited;
            // The key must be present for success. A null array is accepted and leaves
            // mGuildInvited null, while an empty one gives an empty list.
            if (!MessageBase.TryGetValue(data, "guild_invited", out guild_invited))
            {
                break;
            }

            if (guild_invited != null)
            {
                mGuildInvited = new List<GuildMember>();
                for (int i = 0; i < guild_invited.Count; ++i)
                {
                    IDictionary data_guild_invited = guild_invited[i] as IDictionary;
                    GuildMember data_guild_invited2;
                    if (!JsonHelper.FromJson(data_guild_invited, out data_guild_invited2))
                    {
                        // A single bad element fails the whole reply and keeps the elements
                        // already added.
                        return false;
                    }
                    mGuildInvited.Add(data_guild_invited2);
                }
            }
            return true;

        } while (false);
        return false;
    }
}

}  // namespace Network
