/*
 * Sends a user id as user_id and treats any successful reply as complete, reading nothing from its
 * body.
 */
using System.Collections;


namespace Network
{
/// <summary>
/// フレンド紹介ボタンの表示メッセージ
/// </summary>
public class MessageProposeFriendships : MessageBase
{
    // 引数で渡されたデータ
    private int m_userId;       // 友だち登録検索ユーザーのID


    public MessageProposeFriendships(ResponseCallback _callback, int _userid)
        : base(MessageType.DEVELOPMENT_PROPOSE_FRIENDSHIPS, _callback)
    {
        m_userId = _userid;
    }


    /// <summary>
    /// 送信データセット.
    /// </summary>
    protected override bool SendContent(ref string _url, ref IDictionary _data)
    {
        _url = CreateEventUrl(HostAddress);
        _data = CreateData();
        // If CreateData returns null, nothing is added, but true is still returned with the url
        // set.
        if (_data != null)
        {
            _data.Add("user_id", m_userId);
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
            // The result mirrors the transport flag: success gives true, failure gives false.
            if (!success)
            {
                break;
            }
            // OK 終了
            return true;

        } while (false);
        return false;
    }

}

}  // namespace Network
